/*
 * Keeps the current and previous scene build indices; SetNextScene moves current into previous
 * first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class GameManager {
    public static int currentScene = 0;
    public static int previousScene = 0;
    public static void SetNextScene(int sceneBuildIndex) {
        previousScene = currentScene;
        currentScene = sceneBuildIndex;
    }
}
