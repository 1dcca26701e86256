using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs through the example's scenes, the stand-in's frame step and input; each test starts
/// from fresh save data on Level0101.
/// </summary>
public class LevelTests {
    /// <summary>
    /// Crystal count that fresh save data starts with once a scene has loaded, matching what
    /// CoreTests sees MenuController.Init seed.
    /// </summary>
    private const int Seeded = 888888888;
    private static PlayGamesPlatform Games => PlayGamesPlatform.Instance;
    private static Block A => Scenes.blocks[0];
    private static Block B => Scenes.blocks[1];
    private static GameMenuController Menu => Object.FindObjectsOfType<GameMenuController>()[0];
    private static Animator Animator => Menu.GetComponent<Animator>();
    private static float Yaw => GameObject.Find(GameValue.cameraYaw).transform.localRotation.eulerAngles.y;

    /// <summary>
    /// Statics survive from one test to the next, so every one is reset here, before Scenes.Setup
    /// and the load that seeds save data.
    /// </summary>
    public LevelTests() {
        PlayerPrefs.DeleteAll();
        GameMenuController.__sceneCount = 0;
        GameManager.currentScene = GameManager.previousScene = 0;
        Advertisement.nextResult = null;
        UnityPurchasing.catalogue = null;
        Application.installMode = ApplicationInstallMode.Store;
        Games.steps.Clear();
        Games.unlocked.Clear();
        Games.bestScores.Clear();
        Input.fire1 = Input.escape = false;
        Scenes.Setup();
        Load("Level0101");
    }

    /// <summary>
    /// Every frame advances 0.02 s, so 20 frames are 0.4 s of game time.
    /// </summary>
    private static void Frame() { Engine.Frame(0.02f); }

    private static void Load(string sceneName) {
        Click(() => SceneManager.LoadScene(sceneName));
    }

    /// <summary>Runs the frame that a click's scene load ends in, then the new scene's first.</summary>
    private static void Click(System.Action click) {
        click();
        Frame();
        Frame();
    }

    /// <summary>
    /// Aims half a cell above the block's position, shifted cellsX cells along world x, then
    /// projects that point through the main camera.
    /// </summary>
    private static Vector3 ScreenOf(Block block, float cellsX = 0f) {
        return Camera.main.WorldToScreenPoint(block.transform.position + new Vector3(cellsX, 0.5f, 0f));
    }

    /// <summary>
    /// Leaves fire1 held, so each further Press is one more frame of the same drag.
    /// </summary>
    private static void Press(Vector3 screenPoint) {
        Input.mousePosition = screenPoint;
        Input.fire1 = true;
        Frame();
    }

    private static void Release() {
        Input.fire1 = false;
        Frame();
    }

    private static void Tap(Block block) {
        Press(ScreenOf(block));
        Release();
    }

    [Fact]
    public void FastDragMovesBlockOneCellAFrameToCellCentresAndReleaseDeselects() {
        // The drag target is three cells from x -0.5, at 2.5, but A advances one cell a frame: 0.5
        // in the press frame, then 1.5 and 2.5. The third extra frame finds A already at 2.5.
        Press(ScreenOf(A));
        Assert.True(A._highlight.activeSelf);
        Press(ScreenOf(A, 3f));
        Assert.Equal(new Vector3(0.5f, 0f, -0.5f), A.transform.localPosition);
        Frame();
        Frame();
        Frame();
        Assert.Equal(new Vector3(2.5f, 0f, -0.5f), A.transform.localPosition);
        Release();
        Assert.False(A._highlight.activeSelf);
    }

    [Fact]
    public void PressOffBlocksOrbitsCameraOnlyPastDeadZone() {
        // The press misses every block, so it steers the camera. A 20-pixel move stays inside the
        // dead zone and leaves yaw at its starting 180.
        Press(new Vector3(600f, 100f, 0f));
        Press(new Vector3(620f, 100f, 0f));
        Assert.Equal(180f, Yaw, 2);
        Press(new Vector3(700f, 100f, 0f));
        // Moving out to 700 and back to 600 leaves yaw at 160, not 180, and A stays unselected and
        // unmoved at -0.5.
        Press(new Vector3(600f, 100f, 0f));
        Assert.Equal(160f, Yaw, 2);
        Assert.False(A._highlight.activeSelf);
        Assert.Equal(new Vector3(-0.5f, 0f, -0.5f), A.transform.localPosition);
    }

    [Fact]
    public void CameraYawStopsAt90And270() {
        Press(new Vector3(600f, 100f, 0f));
        // Dragging left to 100 and then right to 1500 reaches each limit, and yaw is held at
        // cameraYawMin and cameraYawMax.
        for (float x = 700f; x >= 100f; x -= 100f) Press(new Vector3(x, 100f, 0f));
        Assert.Equal(GameValue.cameraYawMin, Yaw, 2);
        for (float x = 200f; x <= 1500f; x += 100f) Press(new Vector3(x, 100f, 0f));
        Assert.Equal(GameValue.cameraYawMax, Yaw, 2);
    }

    [Fact]
    public void DoubleTapTurnsBlockAQuarter() {
        // Two taps a few frames apart count as a double tap and turn A 90 degrees about y.
        Tap(A);
        Tap(A);
        Assert.Equal(90f, A.transform.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void TapsFurtherApartThanTimerDontTurn() {
        Tap(A);
        // Twenty frames put 0.4 s between the taps, enough that the second tap doesn't turn A.
        for (int i = 0; i < 20; i++) Frame();
        Tap(A);
        Assert.Equal(0f, A.transform.localRotation.eulerAngles.y, 2);
    }

    [Fact]
    public void PauseDeselectsAndInputMovesNothingUntilResume() {
        Press(ScreenOf(A));
        // The pause takes effect in the next frame, which also drops the selection made by the
        // press before it.
        Menu.GUI_GamePause();
        Frame();
        Assert.False(A._highlight.activeSelf);
        Press(ScreenOf(A, 2f));
        Release();
        Press(ScreenOf(A));
        Press(ScreenOf(A, 2f));
        // Neither drag made while paused moves A from -0.5.
        Assert.Equal(new Vector3(-0.5f, 0f, -0.5f), A.transform.localPosition);
        Release();
        Menu.GUI_GameResume();
        Frame();
        Press(ScreenOf(A));
        Press(ScreenOf(A, 1f));
        // After resume, a one-cell drag works again and moves A from -0.5 to 0.5.
        Assert.Equal(new Vector3(0.5f, 0f, -0.5f), A.transform.localPosition);
    }

    [Fact]
    public void FirstClearPays100SavesOpensNextLevelAndPostsCompletion() {
        // GUI_CheatLevel completes the level in the next frame. A first clear pays 100, marks
        // Level0101 done with 1, creates Level0102, raises LevelCompleted to 1, posts 1 to the
        // leaderboard and unlocks the beginner achievement.
        Menu.GUI_CheatLevel();
        Frame();
        Assert.Equal(Seeded + 100, PlayerPrefs.GetInt("UmbraCoin"));
        Assert.Equal("+100", Menu._endLevelCoinText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Level0101"));
        Assert.True(PlayerPrefs.HasKey("Level0102"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.Equal(1, Games.bestScores[GPGSIds.leaderboard_most_completed_levels]);
        Assert.Contains(GPGSIds.achievement_beginner, Games.unlocked);
    }

    [Fact]
    public void ReplayPays50AndDoesntCountCompletionAgain() {
        // Save data is set as if Level0101 were already cleared once. Replaying it pays 50, keeps
        // LevelCompleted at 1 and reports no score.
        PlayerPrefs.SetInt("Level0101", 1);
        PlayerPrefs.SetInt("Level0102", 0);
        PlayerPrefs.SetInt("LevelCompleted", 1);
        Menu.GUI_CheatLevel();
        Frame();
        Assert.Equal(Seeded + 50, PlayerPrefs.GetInt("UmbraCoin"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelCompleted"));
        Assert.Empty(Games.bestScores);
    }

    [Fact]
    public void LastLevelOfChapterOpensNextChapterAndUnlocksItsAchievement() {
        // Clearing Level0109, the last level of chapter one, creates Chapter02 and Level0201 and
        // unlocks the achievement at achievementChapter[1].
        Load("Level0109");
        Menu.GUI_CheatLevel();
        Frame();
        Assert.True(PlayerPrefs.HasKey("Chapter02"));
        Assert.True(PlayerPrefs.HasKey("Level0201"));
        Assert.Contains(GameValue.achievementChapter[1], Games.unlocked);
    }

    [Fact]
    public void CheatGameEndOnlyInDeveloperBuild() {
        // In a store build CheatGameEnd changes nothing. Only a developer build pays the clear's
        // 100.
        Menu.CheatGameEnd();
        Assert.Equal(Seeded, PlayerPrefs.GetInt("UmbraCoin"));
        Application.installMode = ApplicationInstallMode.DeveloperBuild;
        Menu.CheatGameEnd();
        Assert.Equal(Seeded + 100, PlayerPrefs.GetInt("UmbraCoin"));
    }

    [Fact]
    public void BuyingHintTakes125ShowsFirstHintAndHideAllRestores() {
        Transform hints = GameObject.Find("Hints").transform;
        // Before any hint is bought, ShowHints opens the buy popup. After a purchase it plays
        // HintsShow instead.
        Menu.GUI_ShowHints();
        Assert.Equal("HintsPopup.PopupShow", Animator.played);
        Menu.GUI_ConfirmBuyHints();
        Assert.Equal(Seeded - GameValue.hintsCoinPrice, PlayerPrefs.GetInt("UmbraCoin"));
        // "1/2" reads as hint one of the level's two hints. Buying hides the blocks and shows only
        // the first child of Hints.
        Assert.Equal("1/2", Menu._hintsText.text);
        Assert.False(A.gameObject.activeSelf);
        Assert.True(hints.GetChild(0).gameObject.activeSelf);
        Assert.False(hints.GetChild(1).gameObject.activeSelf);
        // HideAllHints brings both blocks back and hides the hint objects.
        Menu.GUI_HideAllHints();
        Assert.True(A.gameObject.activeSelf && B.gameObject.activeSelf);
        Assert.False(hints.GetChild(0).gameObject.activeSelf);
        Menu.GUI_ShowHints();
        Assert.Equal("Base Layer.HintsShow", Animator.played);
        Menu.GUI_CancelBuyHints();
        Assert.Equal("HintsPopup.PopupHide", Animator.played);
    }

    [Fact]
    public void TooFewCrystalsShowsNoCoinPopupAndTakesNothing() {
        // A balance below the hint price opens the no-coin popup and leaves coins and blocks
        // untouched.
        PlayerPrefs.SetInt("UmbraCoin", 124);
        Menu.GUI_ConfirmBuyHints();
        Assert.Equal("HintsPopup.NoCoinShow", Animator.played);
        Assert.Equal(124, PlayerPrefs.GetInt("UmbraCoin"));
        Assert.True(A.gameObject.activeSelf);
    }

    [Fact]
    public void NextPastBoughtCountShowsBuyPopupAndPreviousStepsBack() {
        Menu.GUI_ConfirmBuyHints();
        // With only one hint bought, Next doesn't advance: it opens the buy popup and the text
        // stays "1/2".
        Menu.GUI_NextHints();
        Assert.Equal("HintsPopup.PopupShow", Animator.played);
        Assert.Equal("1/2", Menu._hintsText.text);
        Menu.GUI_ConfirmBuyHints();
        Assert.Equal("2/2", Menu._hintsText.text);
        // Stepping back to the first hint also hides the second hint object.
        Menu.GUI_PrevHints();
        Assert.Equal("1/2", Menu._hintsText.text);
        Assert.False(GameObject.Find("Hints").transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TutorialShowsLineByLineThenHidesAndIsRemembered() {
        Text tutorialText = GameObject.Find("TutorialText").GetComponent<Text>();
        // Fresh save data makes Level0101 open its tutorial, and each GUI_TutorialNext moves one
        // line on. After the second line it hides.
        Assert.Equal("Tutorial.Show", Animator.played);
        Assert.Equal("Drag a block to move it cell by cell.", tutorialText.text);
        Menu.GUI_TutorialNext();
        Assert.Equal("Double tap a block to turn it.", tutorialText.text);
        Menu.GUI_TutorialNext();
        Assert.Equal("Tutorial.Hide", Animator.played);
        // On reload the seen tutorial is remembered and the new scene's Animator plays nothing, so
        // played is null.
        Load("Level0101");
        Assert.Null(Animator.played);
    }

    [Fact]
    public void FinishedAdGives250AndThanks() {
        // With a finished ad the callback runs at once inside ShowRewardedAd: it adds
        // adsCoinPrize, shows the finish message and hides the ad button.
        Advertisement.nextResult = ShowResult.Finished;
        Menu.ShowRewardedAd();
        Assert.Equal(Seeded + GameValue.adsCoinPrize, PlayerPrefs.GetInt("UmbraCoin"));
        Assert.Equal(GameValue.videoAdsFinishMessage, Menu._videoPopupText.text);
        Assert.False(Menu._videoAdsButton.activeSelf);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void SkippedOrFailedAdGivesNothing(ShowResult result) {
        // Both a skipped and a failed ad show the fail message and leave coins at the seeded
        // value.
        Advertisement.nextResult = result;
        Menu.ShowRewardedAd();
        Assert.Equal(Seeded, PlayerPrefs.GetInt("UmbraCoin"));
        Assert.Equal(GameValue.videoAdsFailMessage, Menu._videoPopupText.text);
    }

    [Fact]
    public void CheckAdsHidesButtonOnlyWhenNoAdIsReady() {
        // The ad button follows Advertisement.IsReady, which here is true only while nextResult is
        // set.
        Advertisement.nextResult = ShowResult.Finished;
        Menu.CheckAds();
        Assert.True(Menu._videoAdsButton.activeSelf);
        Advertisement.nextResult = null;
        Menu.CheckAds();
        Assert.False(Menu._videoAdsButton.activeSelf);
    }

    [Fact]
    public void EscapeRunsBackActionOncePerPress() {
        // The first escape frame plays the stored action. The second escape leaves the manually
        // played Pause.Resume in place, so the action isn't run again.
        Menu.SetBackKeyAction("Pause.Pause");
        Input.escape = true;
        Frame();
        Assert.Equal("Pause.Pause", Animator.played);
        Animator.Play("Pause.Resume");
        Input.escape = true;
        Frame();
        Assert.Equal("Pause.Resume", Animator.played);
    }

    [Fact]
    public void EscapeDuringTutorialStepsItThroughToHide() {
        // With the Animator's state set to 1 and the tutorial back action set, each escape acts
        // like GUI_TutorialNext: the first shows the second line and the second hides the
        // tutorial.
        Animator.SetInteger("state", 1);
        Menu.SetBackKeyActionTutorial();
        Input.escape = true;
        Frame();
        Assert.Equal("Double tap a block to turn it.", GameObject.Find("TutorialText").GetComponent<Text>().text);
        Input.escape = true;
        Frame();
        Assert.Equal("Tutorial.Hide", Animator.played);
    }

    [Fact]
    public void RetryAndNextLevelLoadByBuildIndexAndGameManagerFollows() {
        // Retry reloads Level0101, which is build index 2. Next loads index 3, Level0102, and
        // GameManager records 2 as the previous scene.
        Click(Menu.GUI_Retry);
        Assert.Equal(2, GameManager.currentScene);
        Click(Menu.GUI_LoadNextLevel);
        Assert.Equal("Level0102", SceneManager.GetActiveScene().name);
        Assert.Equal(3, GameManager.currentScene);
        Assert.Equal(2, GameManager.previousScene);
    }

    [Fact]
    public void NextLevelAfterLastSceneGoesToMainMenuKeepingLastState() {
        // Level0201 is the last level scene, so Next goes to MainMenu, and lastState keeps the
        // name of the level left behind.
        Load("Level0201");
        Click(Menu.GUI_LoadNextLevel);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal("Level0201", MainMenuController.lastState);
    }

    [Fact]
    public void RatePopupOnFifthSceneThenNotAgain() {
        // The constructor's load makes the scene count 1, and three retries bring it to 4, too few
        // for the popup. The fourth retry reaches 5 and the popup shows.
        for (int i = 0; i < 3; i++) Click(Menu.GUI_Retry);
        Menu.ShowRatePopup();
        Assert.NotEqual("RatePopup.Show", Animator.played);
        Click(Menu.GUI_Retry);
        Menu.ShowRatePopup();
        Assert.Equal("RatePopup.Show", Animator.played);
        Animator.Play("RatePopup.Hide");
        // Once shown, the popup isn't played again, so the manually played Hide stays.
        Menu.ShowRatePopup();
        Assert.Equal("RatePopup.Hide", Animator.played);
    }

    [Fact]
    public void RatePopupOnLevel9BeforeFifthScene() {
        // Level0109 shows the popup on only the second scene load.
        Load("Level0109");
        Menu.ShowRatePopup();
        Assert.Equal("RatePopup.Show", Animator.played);
    }

    [Fact]
    public void EachPressPlaysTapSound() {
        // The tap's press and the press off the blocks each play the sound once, and the release
        // plays none, so the count is 2.
        Tap(A);
        Press(new Vector3(10f, 10f, 0f));
        Assert.Equal(2, Menu.GetComponent<AudioSource>().plays);
    }

    [Fact]
    public void IapButtonsHiddenWhileNoStoreAnswers() {
        // With no catalogue, Initialize fails, and every IAP button keeps its description and buy
        // button hidden.
        Load("MainMenu");
        foreach (IAPButton button in Object.FindObjectsOfType<IAPButton>()) {
            Assert.False(button._iapLongDesc.enabled);
            Assert.False(button._iapBuyButton.activeSelf);
        }
    }

    [Fact]
    public void IapButtonShowsCurrencyAndPriceOfAReadyProduct() {
        // Only crystals_small is in the catalogue. The first button shows its currency code, a
        // space, then the price. The second button's product is missing, so it stays hidden.
        UnityPurchasing.catalogue = new Dictionary<string, ProductMetadata> {
            ["crystals_small"] = new ProductMetadata { isoCurrencyCode = "EUR", localizedPrice = 0.99m }
        };
        Load("MainMenu");
        IAPButton[] buttons = Object.FindObjectsOfType<IAPButton>();
        Assert.Equal("EUR 0.99", buttons[0]._iapLongDesc.text);
        Assert.True(buttons[0]._iapBuyButton.activeSelf);
        Assert.False(buttons[1]._iapBuyButton.activeSelf);
    }

    [Fact]
    public void BlockEnteringTriggerLosesShadowAndLeavingRestoresIt() {
        // B is dragged onto A's trigger box. After the frame's trigger pass, B casts no shadow and
        // A keeps B under its instance id.
        InvisibleTrigger trigger = A.GetComponentInChildren<InvisibleTrigger>();
        B.DragTo(new Vector3(-2f, 0f, 0f), false);
        Frame();
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, B.GetComponent<Renderer>().shadowCastingMode);
        Assert.True(trigger.IsTriggeredAny());
        Assert.Same(B, A._disabledShadowBlock[B.GetInstanceID()]);
        // Moving B away sends the exit event, which turns B's shadow back on and leaves A's
        // trigger untriggered.
        B.DragTo(new Vector3(1f, 0f, 0f), false);
        Frame();
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, B.GetComponent<Renderer>().shadowCastingMode);
        Assert.False(trigger.IsTriggeredAny());
    }

    [Fact]
    public void TriggerTurned90LeavesShadowOn() {
        // With A turned a quarter, B's move to (-1, 0, -1) puts nothing in A's shadow list, and B
        // keeps its shadow.
        A.Rotate(1, false);
        Frame();
        B.DragTo(new Vector3(-1f, 0f, -1f), false);
        Frame();
        Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.On, B.GetComponent<Renderer>().shadowCastingMode);
        Assert.Empty(A._disabledShadowBlock);
    }
}
