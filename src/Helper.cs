/*
 * Seeds first-run save data: if no UmbraCoin key exists, it writes starting coins, unlocks chapter
 * 1 and level 0101, and saves.
 */
using UnityEngine;

public class Helper {
    public static void InitSaveData() {
        if (!PlayerPrefs.HasKey("UmbraCoin")) {
            PlayerPrefs.SetInt("UmbraCoin", 888888888);
            PlayerPrefs.SetInt("Chapter01", 0);
            PlayerPrefs.SetInt("Level0101", 0);
            PlayerPrefs.SetInt("CinematicPlay", 0);
            PlayerPrefs.SetInt("LevelCompleted", 0);
            PlayerPrefs.Save();
        }
    }
}
