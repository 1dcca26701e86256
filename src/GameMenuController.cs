/*
 * Runs the in-level menus: level title, coin display, first-time tutorial, paid hints,
 * end-of-level reward, rewarded video and the back key. Coins live in the PlayerPrefs key
 * UmbraCoin; each change reads it, updates it, saves and refreshes both coin texts. It asks
 * GameController to pause, resume or end play, and pages hints through that controller's
 * HintsContainer. Panels open by playing named Animator states, and the Animator integers tutorial
 * and state carry menu position between calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

/**
 * MenuController handle menu string
 * It also handle GUI button clicks
 */
public class GameMenuController : MenuController {
    public TextAsset _tutorialFile;
    public Text _hintsText;
    public Text _coinsText;
    public Text _coinsResizerText;
    public Text _levelText;
    public Text _endLevelCoinText;
    public GameObject _videoAdsButton;
    public Text      _videoPopupText;

    private GameController _gameController;
    private Animator _animator;
    private TutorialAsset _tutorial;
    private Text      _tutorialText;
    private int       _hintsUsed;
    private int       _hintsShown;
    private int       _curentChapter;
    private int       _curentLevel;
    private Action    _backKeyCallback;
    /// <summary>
    /// BackKeyAnimationPlay plays the Animator state named by this label; it is empty when no back
    /// action is set.
    /// </summary>
    private string    _backKeyAction = string.Empty;

    /// <summary>
    /// Static, so it counts level starts across scene loads for ShowRatePopup.
    /// </summary>
    public static int __sceneCount = 0;

	// Use this for initialization
	void Start () {
        Init();
        GetCurrentLevelValue();
        // Scene Level0209 shows as 2 Level 9.
        _levelText.text = _curentChapter + " Level " + _curentLevel;

        int _crystal = PlayerPrefs.GetInt("UmbraCoin");
        _coinsResizerText.text = _crystal.ToString();
        _coinsText.text        = _crystal.ToString();

        _gameController        = GameObject.Find(GameValue.gameController).GetComponent<GameController>();
        _animator              = GetComponent<Animator>();
        _hintsUsed             = 0;
        _hintsShown            = 0;
		
		string _tutorialNameKey = "Tutorial" + gameObject.scene.name;
        // The tutorial runs only when this level has a tutorial file and its PlayerPrefs key was
        // never written. GUI_TutorialNext writes that key after the last line, so the tutorial
        // appears once per level.
        if (_tutorialFile && !PlayerPrefs.HasKey(_tutorialNameKey)) {
            _tutorial         = JsonUtility.FromJson<TutorialAsset>(_tutorialFile.text);
            _tutorialText     = GameObject.Find("TutorialText").GetComponent<Text>();
            _tutorialText.text= _tutorial.lines[0].text;
            _animator.Play("Tutorial.Show");
        }

        ++__sceneCount;
	}

    private void Update() {
        UpdateBackKeyAction();

        
        // button TAP sound
        if(Input.GetButtonDown("Fire1")) {
            if(_tapAudioSource != null) {
                _tapAudioSource.Play();
            }
        }
    }

    public void GUI_BackToMainMenu() {
        MainMenuController.SetLastState(gameObject.scene.name);
        LoadScene(GameValue.menuMainMenu);
    }
    
    public void GUI_Retry() {
        LoadScene(gameObject.scene.name);
    }
    
    public void GUI_SwitchCamera() {
    }
    
    public void GUI_LoadNextLevel() {
        // Relies on levels being consecutive in the build list; past the last scene it goes back
        // to the main menu.
        int _nextBuildIndex = gameObject.scene.buildIndex + 1;
        if(_nextBuildIndex < SceneManager.sceneCountInBuildSettings) {
            LoadScene(_nextBuildIndex);
        } else {
            GUI_BackToMainMenu();
        }
    }

    public void LoadLevel() {
    }
    
    public void GUI_GamePause() {
        _gameController.SetState((int)GameValue.GAME_STATE.GAME_STATE_PAUSE);
    }
    
    public void GUI_GameResume() {
        _gameController.SetState((int)GameValue.GAME_STATE.GAME_STATE_PLAY);
    }

    public void GUI_TutorialNext() {
        // The Animator integer tutorial holds the index of the line on screen, and it is written
        // back on both branches.
        int _currentTutorial = _animator.GetInteger("tutorial") + 1;
        if (_currentTutorial < _tutorial.lines.Count) {
            _tutorialText.text = _tutorial.lines[_currentTutorial].text;
            SetBackKeyTutorialInternal();
        } else {
            _animator.Play("Tutorial.Hide");
			string _tutorialNameKey = "Tutorial" + gameObject.scene.name;
			PlayerPrefs.SetInt(_tutorialNameKey, 0);
			PlayerPrefs.Save();
        }
        _animator.SetInteger("tutorial", _currentTutorial);
    }
    
    public void GUI_HideAllHints() {
        _gameController.GetHintsContainer().ShowHintsBlock(0);
    }
    
    public void GUI_CheatLevel() {
        GameEnd();
    }
    
    public void GUI_ShowHints() {
        // With no hint bought yet, this opens the buy popup; otherwise it reopens the panel at the
        // page last viewed.
        if (_hintsUsed > 0) {
            _animator.Play("Base Layer.HintsShow");
            _hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount;
            _gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
        } else {
            _animator.Play("HintsPopup.PopupShow");
        }
    }
    
    public void GUI_ConfirmBuyHints() {
        int _umbraCoin = PlayerPrefs.GetInt("UmbraCoin");
        // A purchase costs GameValue.hintsCoinPrice: 300 coins become 175, and with fewer than 125
        // nothing is spent.
        if (_umbraCoin < GameValue.hintsCoinPrice) {
            _animator.Play("HintsPopup.NoCoinShow");
            return;
        }
        _umbraCoin -= GameValue.hintsCoinPrice;
        PlayerPrefs.SetInt("UmbraCoin", _umbraCoin);
        PlayerPrefs.Save();
        _coinsResizerText.text = _umbraCoin.ToString();
        _coinsText.text        = _umbraCoin.ToString();
        
        // Each purchase unlocks one more hint and jumps to it. The panel animation plays only on
        // the first purchase, when the panel is not yet open.
        if (_hintsUsed == 0) {
            _animator.Play("Base Layer.HintsShow");
        }
        ++_hintsUsed;
        ++_hintsShown;
        _hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount;
        _animator.Play("HintsPopup.PopupHide");
        _gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);

        PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_teacher, 1);
        PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_professor, 1);
        PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_the_teacher, 1);
    }
    
    public void GUI_CancelBuyHints() {
        _animator.Play("HintsPopup.PopupHide");
    }
    
    public void GUI_NextHints() {
        // Pages never pass the hint count, and stepping past the purchased count opens the buy
        // popup and steps back. With 2 bought, pressing next on page 2 tries 3, shows the popup
        // and stays on 2.
        if (_hintsShown < _gameController.GetHintsContainer().transform.childCount) {
            ++_hintsShown;
            if (_hintsShown > _hintsUsed) {
                _animator.Play("HintsPopup.PopupShow");
                --_hintsShown;
            }
        }
        _hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount;
        _gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
    }
    
    public void GUI_PrevHints() {
        // Never goes below page 1.
        if (_hintsShown > 1) {
            --_hintsShown;
        }
        _hintsText.text = _hintsShown + "/" + _gameController.GetHintsContainer().transform.childCount;
        _gameController.GetHintsContainer().ShowHintsBlock(_hintsShown);
    }

    public void GameEnd() {
        _animator.SetInteger("star", 3);
        _animator.Play("Base Layer.EndLevel");
        
        String _levelKeyName = gameObject.scene.name;
        // StateGameEnd sets this key to 1, so a replay pays 50 and a first clear pays 100. That
        // state only runs on the next frame, after the SetState at the end of this method, so this
        // read still sees the old value.
        int _levelCleared = PlayerPrefs.GetInt(_levelKeyName);
        int _rewardCrystal = 0;
        int _umbraCoin = PlayerPrefs.GetInt("UmbraCoin");
        if (_levelCleared > 0) {
            _rewardCrystal += 50;
        } else {
            _rewardCrystal += 100;
        }
        
        // GPGS achievment
        PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_master, _rewardCrystal);
        PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_across_the_realms, _rewardCrystal);
        if(_hintsUsed == 0) {
            PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_independence, 1);
            PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_autodidactic, 1);
            PlayGamesManager.Instance.IncreaseAchievement(GPGSIds.achievement_autonomous, 1);
        }
        
        _umbraCoin += _rewardCrystal;
        PlayerPrefs.SetInt("UmbraCoin", _umbraCoin);
        PlayerPrefs.Save();
        _coinsResizerText.text = _umbraCoin.ToString();
        _coinsText.text        = _umbraCoin.ToString();
        
        // Puts the reward into the XX placeholder of the end text.
        string _temp = _endLevelCoinText.text;
        _temp        = _temp.Replace("XX", _rewardCrystal.ToString());
        _endLevelCoinText.text = _temp;

        _gameController.SetState((int)GameValue.GAME_STATE.GAME_STATE_END);
    }
    
    public void CheckAds() {
        // Hides the video button when no rewarded ad is ready.
        if (!Advertisement.IsReady("rewardedVideo")) {
            _videoAdsButton.SetActive(false);
        }
    }

    public void ShowRewardedAd() {
        if(Advertisement.IsReady("rewardedVideo")) {
            // HandleAdsResult receives the outcome when the ad closes.
            var _options = new ShowOptions { resultCallback = HandleAdsResult };
            Advertisement.Show("rewardedVideo", _options);
        }
    }

    public void ClearBackKeyAction() {
        _backKeyAction = string.Empty;
        _backKeyCallback = null;
    }

    public void SetBackKeyAction(string animationName) {
        _backKeyAction = animationName;
        _backKeyCallback = BackKeyAnimationPlay;
    }

    public void SetBackKeyActionOnHintsPopupHide() {
        int _currentState = _animator.GetInteger("state");
        if (_currentState > 0) {
            SetBackKeyAction("Pause.Pause");
        } else {
            SetBackKeyAction("Pause.Pause");
        }
    }

    public void SetBackKeyActionTutorial() {
        int _currentState = _animator.GetInteger("state");
        if (_currentState > 0) {
            SetBackKeyTutorialInternal();
        } else {
            SetBackKeyAction("Pause.Pause");
        }
    }

    private void SetBackKeyTutorialInternal() {
        _backKeyAction = "tutorial";
        _backKeyCallback = GUI_TutorialNext;
    }

    private void SetBackKeyLevelSelect() {
        _backKeyAction = "level_select";
        _backKeyCallback = BackToLevlSelect;
    }

    public void BackToLevlSelect() {
        MainMenuController.SetLastState(gameObject.scene.name);
        LoadScene(GameValue.menuMainMenu);
        _animator.Play("Fader.ScreenBlackFadeIn");
    }

    private void UpdateBackKeyAction() {
        // Escape runs the stored callback once. The callback is cleared before the call so it can
        // install a new one, as GUI_TutorialNext does through SetBackKeyTutorialInternal; the
        // label is emptied after the call.
        if (Input.GetKeyDown(KeyCode.Escape) && _backKeyCallback != null) {
            Debug.Log(_backKeyAction);
            Action _callback = _backKeyCallback;
            _backKeyCallback = null;
            _callback();
            _backKeyAction = string.Empty;
        }
    }
    
    private void BackKeyAnimationPlay() {
        // Reads _backKeyAction during the callback, before UpdateBackKeyAction empties it.
        _animator.Play(_backKeyAction);
    }
    
    private void HandleAdsResult(ShowResult result) {
        switch (result)
        {
            // Only a finished video pays GameValue.adsCoinPrize and hides the button; a failed or
            // skipped one just shows the fail message.
            case ShowResult.Finished:
                int _umbraCoin = PlayerPrefs.GetInt("UmbraCoin");
                _umbraCoin += GameValue.adsCoinPrize;
                PlayerPrefs.SetInt("UmbraCoin", _umbraCoin);
                PlayerPrefs.Save();
                
                _coinsResizerText.text = _umbraCoin.ToString();
                _coinsText.text        = _umbraCoin.ToString();
                
                _videoAdsButton.SetActive(false);
                _videoPopupText.text = GameValue.videoAdsFinishMessage;
                _animator.Play("VideoPopup.Show");
                break;
            case ShowResult.Failed:
                _videoPopupText.text = GameValue.videoAdsFailMessage;
                _animator.Play("VideoPopup.Show");
                break;
            case ShowResult.Skipped:
                _videoPopupText.text = GameValue.videoAdsFailMessage;
                _animator.Play("VideoPopup.Show");
                break;
        }
    }

    private void GetCurrentLevelValue() {
        string sceneName      = gameObject.scene.name;
        // Parses the name the same way as StateGameEnd: Level0103 gives chapter 1, level 3.
        int sceneNumber       = int.Parse(sceneName.Replace("Level",string.Empty));
        _curentLevel          = sceneNumber % 100;
        _curentChapter        = (sceneNumber - _curentLevel) / 100;
    }

    public void ShowRatePopup() {
        // Asks at the fifth level start, or earlier if level 9 of a chapter comes first. Setting
        // the count to 10 stops both tests from matching again, since the count only grows.
        if (__sceneCount == 5 || (_curentLevel == 9 && __sceneCount <= 5)) {
            PopupView _popupView = GetComponent<PopupView>();
            _popupView.OnRatePopUp();
            __sceneCount = 10;
        }
    }

    public void CheatGameEnd() {
        // Ends the level only in the editor or in a developer build.
        if (Application.isEditor || Application.installMode == ApplicationInstallMode.DeveloperBuild) {
            GameEnd();
        }
    }
}
