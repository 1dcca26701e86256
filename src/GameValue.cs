/**
 * Class to store Constant class
 */
public class GameValue {
    /// <summary>
    /// Names passed to GameObject.Find and to scene loading; the gridTouch, gameController,
    /// gameMenuController and camera names must match scene objects exactly.
    /// </summary>
    public static string menuGameplay = "MenuGameplay";
	public static string menuPause = "MenuPause";
	public static string menuEndLevel = "MenuEndLevel";
	public static string gridTouch = "GridTouch";
    public static string gridPlane = "GridPlane";
    public static string sceneScaler = "Scaler";
    public static string gameController = "GameController";
    public static string gameMenuController = "GameMenuController";
    public static string cameraYaw = "CameraYaw";
    public static string cameraPitch = "CameraPitch";
    public static string cameraRoll = "CameraRoll";
    
    public static string menuMainMenu = "MainMenu";
    public static string menuLoading = "Loading";
    
    public static string notificationMessage = "Come back amulet bearer, we need you";
    public static string shareMessage = "This is awesome game !!!";
    public static string videoAdsFinishMessage = "Thanks for watching, you get 250 crystals";
    public static string videoAdsFailMessage = "Please watch till the end to get the cystal";
    public static string buySuccessMessage = "Thank you\nPlease take your $$$ crystal";
    public static string buyFailMessage = "Purchase failed";
    
    /// <summary>
    /// These values are the StateManager indices; GameController registers play, pause and end, but
    /// not idle.
    /// </summary>
    public enum GAME_STATE {
        GAME_STATE_IDLE = 0,
        GAME_STATE_PLAY,
        GAME_STATE_PAUSE,
        GAME_STATE_END
    };

    /// <summary>
    /// Seconds allowed between two releases on the same block for them to rotate it.
    /// </summary>
    public static float timerDoubleTap              = 0.4f;
    public static float timerHold                   = 0.4f;

    /// <summary>
    /// Camera limits in degrees, compared with eulerAngles in the 0 to 360 range.
    /// </summary>
    public static float cameraYawMin                = 90.0f;
    public static float cameraYawMax                = 270.0f;
    public static float cameraPitchMin              = 15.0f;
    public static float cameraPitchMax              = 75.0f;
    /// <summary>
    /// Fraction of the shorter screen side that a drag must pass before the camera turns.
    /// </summary>
    public static float cameraDeadZone              = 0.05f;
    /// <summary>
    /// Levels per chapter; finishing level 9 rolls over to level 1 of the next chapter.
    /// </summary>
    public static int   levelNumberInChapter        = 9;

    public static int   hintsCoinPrice              = 125;
    public static int   chapterUnlockCoinPrice      = 3000;
    public static int   adsCoinPrize                = 250;

    /// <summary>
    /// Indexed by chapter number, so chapter n reads entry n when its last level is finished.
    /// </summary>
    public static string[] achievementChapter = new string[] {
        "zero chapter no achievement",
        "ACHIEVEMENT_CHAPTER_01_ID",
        "ACHIEVEMENT_CHAPTER_02_ID",
        "ACHIEVEMENT_CHAPTER_03_ID",
        "ACHIEVEMENT_CHAPTER_04_ID",
        "ACHIEVEMENT_CHAPTER_05_ID",
        "ACHIEVEMENT_CHAPTER_06_ID",
        "ACHIEVEMENT_CHAPTER_07_ID",
        "ACHIEVEMENT_CHAPTER_08_ID",
        "ACHIEVEMENT_CHAPTER_09_ID",
        "ACHIEVEMENT_CHAPTER_10_ID"
    };
}
