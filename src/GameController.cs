/*
 * Turns pointer input into block dragging, double-tap rotation and camera orbiting, and records
 * level completion. In Start, GameController finds the touch grid, the camera rigs and the hints
 * container. It then builds a StateManager with play, pause and end states and ticks it every
 * Update. StateGamePlay reads the controller's private fields and writes the held block into
 * _blockSelected. StateGameEnd parses the scene name to update PlayerPrefs progress, achievements
 * and the leaderboard. A SetState call only takes effect on the next Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class GameController : MonoBehaviour {
	private Block _blockSelected;
    private GameObject _gridTouch;
    private StateManager _stateManager;
	private GameMenuController _gameMenuController;
    private GameObject _cameraYaw;
    private GameObject _cameraPitch;
    private HintsContainer _hintsContainer;
    public class StateGamePlay : State {
        private GameController _controller;

        /// <summary>
        /// Holds one of two things: during a block drag, the hit point minus the block position;
        /// during a camera drag, the screen point where the drag began.
        /// </summary>
        private Vector3 _touchPoint;
        private Vector3 _blockInitialPosition;
        private Block _blockLastSelected;
        /// <summary>
        /// Seconds left in which a second release on the same block counts as a double tap; it
        /// counts down every frame.
        /// </summary>
        private float _timerDoubleTap;
        private float _timerHold;
        private Quaternion _initialCameraYawRotation;
        private Quaternion _initialCameraPitchRotation;
        /// <summary>
        /// True until a camera drag leaves the dead zone, and set back to true on each release.
        /// </summary>
        private bool _deadZoneLock;

        private Joystick _joystick;        

        public StateGamePlay(MonoBehaviour targetObject) {
            _controller = (GameController)targetObject;
        }
        
        public override void OnEnter() {
            // Runs on every entry, including a resume from pause, so a pause resets the tap timer
            // and re-locks the dead zone.
            _timerDoubleTap = 0f;
            _timerHold = 0f;
            _deadZoneLock = true;
            _joystick = new Joystick();
            _joystick.Setup();
        }
        
        public override void OnThink() {
            UpdateInputMode1();
        }
        
        public override void OnExit() {
            // Leaving play, whether to pause or to end, drops any held block so it does not stay
            // selected.
            if (_controller._blockSelected) {
                _controller._blockSelected.SetSelected(false);
            }
            _controller._blockSelected = null;
        }
        
        /// <summary>
        /// A press picks a block or starts a camera drag, a hold moves whichever was picked, and a
        /// release finishes it. These branches are exclusive, so the frame of the press never moves
        /// anything.
        /// </summary>
        private void UpdateInputMode1() {
            if (_timerDoubleTap > 0f) {
                _timerDoubleTap -= Time.deltaTime;
            }

            if (Input.GetButtonDown("Fire1")) {
                Ray _ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                RaycastHit _hit;
                // Only layer 8 colliders can be picked; GetComponentInParent lets a child collider
                // select its Block.
                int _layerMask = 1 << 8;
                Block _block = null;                
                if (Physics.Raycast (_ray, out _hit, Mathf.Infinity, _layerMask)) {
                    _block = _hit.collider.gameObject.GetComponentInParent<Block>();
                }
                if (_block) {
                    _controller._blockSelected = _block;
                
                    Vector3 _posToMove        = _hit.point;
                    Vector3 _posGridTouch     = _controller._gridTouch.transform.position;
                    _controller._gridTouch.transform.position = new Vector3(_posGridTouch.x, _posToMove.y, _posGridTouch.z);
                    
                    // The grip offset is subtracted while dragging, so the block keeps the spot
                    // where it was touched instead of snapping its origin under the pointer.
                    _touchPoint               = _posToMove - _controller._blockSelected.gameObject.transform.position;
                    _controller._blockSelected.SetSelected(true);
                }
                else {
                    UpdateCameraOnTouchDown();
                }
            } else if (Input.GetButtonUp("Fire1")) {
                if (_controller._blockSelected) {
                    _controller._blockSelected.SetSelected(false);
                    UpdateBlockOnTouchUp();
                } else {
                    UpdateCameraOnTouchUp();
                }
                _controller._blockSelected = null;
            } else if (Input.GetButton("Fire1")) {
                if (_controller._blockSelected) {
                    Ray _ray = Camera.main.ScreenPointToRay (Input.mousePosition);
                    RaycastHit _hit;
                    // The first ray, against layer 10, gives the pointer's world point. After the
                    // grip offset is removed, a second ray is cast straight down from that x and z
                    // onto layer 9.
                    int _layerMask = 1 << 10;
                    if (Physics.Raycast (_ray, out _hit, Mathf.Infinity, _layerMask)) {
                        Vector3 _posToMove        = _hit.point - _touchPoint;
                        _ray.origin               = new Vector3(_posToMove.x, _hit.point.y, _posToMove.z);
                        _ray.direction            = new Vector3(0, -1, 0);
                        _layerMask                = 1 << 9;                    
                        if (Physics.Raycast (_ray, out _hit, Mathf.Infinity, _layerMask)) {
                            // The hit is moved into the layer-9 collider's local space and scaled
                            // by its local scale, with local y becoming grid z. Ceil then minus
                            // 0.5 snaps to a cell centre: 2.3 gives 3 then 2.5, and -0.4 gives 0
                            // then -0.5.
                            Vector3 _posHit           = _hit.collider.gameObject.transform.InverseTransformPoint(_hit.point);
                            Vector3 _posHitGrid       = new Vector3(_posHit.x * _hit.collider.gameObject.transform.localScale.x, 0, _posHit.y * _hit.collider.gameObject.transform.localScale.y);
                            _posHitGrid.x             = Mathf.Ceil(_posHitGrid.x);
                            _posHitGrid.z             = Mathf.Ceil(_posHitGrid.z);
                            _posHitGrid.x            -= 0.5f;
                            _posHitGrid.z            -= 0.5f;
                            // Each axis is clamped to one unit: a block at x 0.5 aiming at x 3.5
                            // gets 3, clamped to 1, so a fast drag still moves one cell per frame.
                            Vector3 _diffPos          = _posHitGrid - _controller._blockSelected.gameObject.transform.localPosition;
                            _diffPos                  = new Vector3(Mathf.Clamp(_diffPos.x,-1,1), Mathf.Clamp(_diffPos.y,-1,1), Mathf.Clamp(_diffPos.z,-1,1));
                            // Moves only when the sizes of the X and Z steps differ, which skips
                            // no movement (0,0) and every diagonal such as (1,1) or (1,-1).
                            if (!Mathf.Approximately(Mathf.Abs(_diffPos.x), Mathf.Abs(_diffPos.z))) {
                                _controller._blockSelected.DragTo(_diffPos, false);
                            }
                        }
                    }
                } else {
                    UpdateCameraOnTouchMove();
                }
            }
        }
        
        private void UpdateBlockOnTouchUp() {
            // A release on the same block as the previous release, while that release's timer
            // still runs, rotates the block once and disarms the timer, so a third tap starts a
            // new pair. Any other release arms the timer for GameValue.timerDoubleTap seconds.
            if (_blockLastSelected == _controller._blockSelected && _timerDoubleTap > 0f) {
                _blockLastSelected.Rotate(1, false);
                _timerDoubleTap = 0f;
                _blockLastSelected = _controller._blockSelected;
            } else {
                _timerDoubleTap = GameValue.timerDoubleTap;
                _blockLastSelected = _controller._blockSelected;
            }
        }
        
        /// <summary>
        /// Rotations are snapshotted here so later moves rotate from this start instead of
        /// accumulating.
        /// </summary>
        private void UpdateCameraOnTouchDown() {
            _initialCameraYawRotation = _controller._cameraYaw.transform.localRotation;
            _initialCameraPitchRotation = _controller._cameraPitch.transform.localRotation;
            _touchPoint = Input.mousePosition;
        }
        
        private void UpdateCameraOnTouchMove() {
            // The larger axis of the move is taken as a fraction of the shorter screen side: on
            // 1080 by 1920, a 60 pixel move gives 0.056, past 0.05. Re-snapshotting at that moment
            // stops the camera from jumping by the distance already dragged.
            if (_deadZoneLock) {
                Vector3 _direction = Input.mousePosition - _touchPoint;
                float _screenLength = Mathf.Min(Screen.width, Screen.height);
                float _maxAbs = Mathf.Max(Mathf.Abs(_direction.x), Mathf.Abs(_direction.y));
                float _realAbs = _maxAbs / _screenLength;
                if (_realAbs > GameValue.cameraDeadZone) {
                    UpdateCameraOnTouchDown();
                    _deadZoneLock = false;
                }
            } else {
                Vector3 _direction = Input.mousePosition - _touchPoint;
                
                // The camera turns 0.2 degrees per pixel; horizontal movement drives yaw and
                // negated vertical movement drives pitch.
                Vector3 _newYawEuler = (_initialCameraYawRotation * Quaternion.Euler(0f, _direction.x * 0.2f, 0f)).eulerAngles;
                Vector3 _newPitchEuler = (_initialCameraPitchRotation * Quaternion.Euler(- _direction.y * 0.2f, 0, 0)).eulerAngles;
                
                float _newRotationY = _newYawEuler.y;
                float _newRotationX = _newPitchEuler.x;
                // eulerAngles run from 0 to 360. At a limit the angle is pinned, and the start
                // rotation and that axis of the touch point are rebased to now. Reversing the drag
                // therefore leaves the limit at once instead of first undoing the overshoot.
                if (_newYawEuler.y < GameValue.cameraYawMin) {
                    _newRotationY = GameValue.cameraYawMin;
                    _initialCameraYawRotation = _controller._cameraYaw.transform.localRotation;
                    _touchPoint = new Vector2(Input.mousePosition.x, _touchPoint.y);
                } else if (_newYawEuler.y > GameValue.cameraYawMax) {
                    _newRotationY = GameValue.cameraYawMax;
                    _initialCameraYawRotation = _controller._cameraYaw.transform.localRotation;
                    _touchPoint = new Vector2(Input.mousePosition.x, _touchPoint.y);
                }
                
                if (_newPitchEuler.x < GameValue.cameraPitchMin) {
                    _newRotationX = GameValue.cameraPitchMin;
                    _initialCameraPitchRotation = _controller._cameraPitch.transform.localRotation;
                    _touchPoint = new Vector2(_touchPoint.x, Input.mousePosition.y);
                } else if (_newPitchEuler.x > GameValue.cameraPitchMax) {
                    _newRotationX = GameValue.cameraPitchMax;
                    _initialCameraPitchRotation = _controller._cameraPitch.transform.localRotation;
                    _touchPoint = new Vector2(_touchPoint.x, Input.mousePosition.y);
                }
                _controller._cameraYaw.transform.localRotation   = Quaternion.Euler(new Vector3(_newYawEuler.x, _newRotationY, _newYawEuler.z));
                _controller._cameraPitch.transform.localRotation = Quaternion.Euler(new Vector3(_newRotationX, _newPitchEuler.y, _newPitchEuler.z));
            }
        }
        
        private void UpdateCameraOnTouchUp() {
            _deadZoneLock = true;
        }
    }
    
    /// <summary>
    /// All the work happens in OnEnter; OnThink is the base no-op, so play input stays off until
    /// another state is set.
    /// </summary>
    public class StateGameEnd : State {
        private GameController _controller;
        public StateGameEnd(MonoBehaviour targetObject) {
            _controller = (GameController)targetObject;
        }
        
        public override void OnEnter() {
            string _sceneName = _controller.gameObject.scene.name;
            // Expects names like Level0209: the digits give 209, so the level is 209 % 100 = 9 and
            // the chapter is (209 - 9) / 100 = 2.
            int _sceneNumber = int.Parse(_sceneName.Replace("Level",string.Empty));
            
            int _currentLevel = _sceneNumber % 100;
            int _chapter = (_sceneNumber - _currentLevel) / 100;
            int _nextLevel = _currentLevel + 1;
            int _nextChapter = _chapter;
            // Finishing level 0209 unlocks achievementChapter[2] and makes the next level 0301.
            if (_nextLevel > GameValue.levelNumberInChapter) {
                PlayGamesManager.Instance.UnlockAchievement(GameValue.achievementChapter[_chapter]);
                _nextLevel = 1;
                _nextChapter = _chapter + 1;
            }
            // GameMenuController.GameEnd reads this key to pick its reward. GameEnd has already
            // run, because the state change it requests only applies on the next Update.
            PlayerPrefs.SetInt(_sceneName, 1);
            // This chapter key is rewritten with 0 on every finish, even when the chapter does not
            // change.
            PlayerPrefs.SetInt(string.Format("Chapter{0:D2}", _nextChapter), 0);
            string _nextLevelKey = string.Format("Level{0:D2}{1:D2}", _nextChapter, _nextLevel);
            // The count rises and is posted only when the next level's key is new, so a replay
            // adds nothing.
            if(!PlayerPrefs.HasKey(_nextLevelKey)) {
                PlayerPrefs.SetInt(_nextLevelKey, 0);
                int _totalLevelCompleted = PlayerPrefs.GetInt("LevelCompleted");
                ++_totalLevelCompleted;
                PlayerPrefs.SetInt("LevelCompleted", _totalLevelCompleted);
                PlayGamesManager.Instance.PostLeaderboard(GPGSIds.leaderboard_most_completed_levels, _totalLevelCompleted);
            }
            PlayerPrefs.Save();

            PlayGamesManager.Instance.UnlockAchievement(GPGSIds.achievement_beginner);
        }
    }
    
    // Use this for initialization
    void Start () {
		// Objects are looked up by the names in GameValue, so the scene must contain objects with
		// exactly those names.
		_gridTouch         = GameObject.Find(GameValue.gridTouch);
        _gameMenuController= GameObject.Find(GameValue.gameMenuController).GetComponent<GameMenuController>();
        _cameraYaw         = GameObject.Find(GameValue.cameraYaw);
        _cameraPitch       = GameObject.Find(GameValue.cameraPitch);
        _hintsContainer    = GetComponentInChildren<HintsContainer>();

        // Pause is a plain State, so no input is read while paused. Play is only requested here
        // and is entered on the first Update.
        _stateManager      = new StateManager();
        _stateManager.RegisterState((int)GameValue.GAME_STATE.GAME_STATE_PLAY, new GameController.StateGamePlay(this));
        _stateManager.RegisterState((int)GameValue.GAME_STATE.GAME_STATE_PAUSE, new State());
        _stateManager.RegisterState((int)GameValue.GAME_STATE.GAME_STATE_END, new GameController.StateGameEnd(this));
        _stateManager.SetState((int)GameValue.GAME_STATE.GAME_STATE_PLAY);
    }
	
	// Update is called once per frame
	void Update () {
		_stateManager.OnThink();
    }
    
    public void SetState(int state) {
        _stateManager.SetState(state);
    }
    
    public HintsContainer GetHintsContainer() {
        return _hintsContainer;
    }
}
