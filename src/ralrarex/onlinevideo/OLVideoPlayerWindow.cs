/*
 * Runs a video player window. One of four control panels is picked by whether Bluetooth input is
 * connected and whether LiveMode is on, and button input is routed to that panel. StartPlay stores
 * the play parameters, readies a media controller chosen by decode type, and hands it to the
 * panel. Controller events (start, end, error, seek, info) and panel events (pause, continue,
 * back, lock, menu, review) move a shared status through ChangeStatus and are passed on through
 * the public actions. Each status change calls the static ChangeSceneLight hook, which starts a
 * fade of the background material that Update advances frame by frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace ralrarex.onlinevideo
{
    public class OLVideoPlayerWindow : OperatableWindow
    {
        /// <summary>
        /// Length in seconds of one background fade. UpdateSceneBrightness adds deltaTime divided
        /// by this to a 0..1 fraction, and TheaterSwitchDelay waits this long for the fade to black
        /// to finish.
        /// </summary>
        private const float SwitchDruration = 1.3f;

        private int _maxVolume;
        private int _currentVolume;

        public OLPlayerControlPanelBase HeadControlPanel;
        public OLPlayerControlPanelBase TelvafenControlPanel;

        public OLPlayerControlPanelBase LiveHeadControlPanel;
        public OLPlayerControlPanelBase LiveTelvafenControlPanel;

        /// <summary>
        /// Chooses the live panels in ControlPanel and UpdateControlPanel, and makes OnPlayError
        /// ignore error code -38.
        /// </summary>
        [HideInInspector]
        public bool LiveMode = false;
        public GameObject HardMediaPrefab;
        public GameObject SoftMediaPrefab;

        private GameObject MediaObject;
        public IMediaController _MediaController;

        public MeshRenderer BackgroundRenderer;
        public Texture2D[] m_TheatreTextures;

        public bool IsSoftPlay
        {
            get;
            private set;
        }

        /// <summary>
        /// Evaluated on every access from _IsBlueToothContent and LiveMode, so changing either
        /// redirects all later calls. For example, Bluetooth connected with LiveMode off gives
        /// TelvafenControlPanel.
        /// </summary>
        public OLPlayerControlPanelBase ControlPanel
        {
            get
            {
                if (!_IsBlueToothContent)
                {
                    if (LiveMode)
                    {
                        return LiveHeadControlPanel;
                    }
                    else
                    {
                        return HeadControlPanel;
                    }
                }
                else
                {
                    if (LiveMode)
                    {
                        return LiveTelvafenControlPanel;
                    }
                    else
                    {
                        return TelvafenControlPanel;
                    }
                }
            }
        }

        public bool IsAnimatingBackground
        {
            get;
            private set;
        }

        public System.Action<bool> MenuCallback
        {
            get;
            set;
        }

        public System.Action<bool> BackCallback
        {
            get;
            set;
        }

        public System.Action PauseCallback
        {
            get;
            set;
        }

        public System.Action ContinueCallback
        {
            get;
            set;
        }

        public System.Action<bool> LockCallback
        {
            get;
            set;
        }
		public System.Action ReviewCallback
		{
			get;
			set;
		}

        public System.Action<int, object> VideoInfoCallback
        {
            get;
            set;
        }

        public System.Action<int, int> VideoErrorCallback
        {
            get;
            set;
        }

        public System.Action VideoEndCallback
        {
            get;
            set;
        }

        public System.Action VideoStartCallback
        {
            get;
            set;
        }

        public System.Action VideoSeekEndCallback
        {
            get;
            set;
        }

        public System.Action<OLVideoPlayStatus> ChangeStatusCallback
        {
            get;
            set;
        }

        /// <summary>
        /// Static, and Awake sets it to this instance's OnChangeSceneLight, so the most recently
        /// awakened window receives the calls.
        /// </summary>
        public static System.Action<int> ChangeSceneLight { get; set; }


        public enum BrightnessType
        {
            None,
            White,
            Gray,
            Black
        }

        private Color m_Begincolor = Color.white;
        private Color m_EndColor = Color.black;
        public CenterCross HeadController;

        /// <summary>
        /// Gives all four panels the same handlers, so whichever panel ControlPanel returns reports
        /// back to this window. UpdateControlPanel reads PTInputManager directly, because
        /// _IsBlueToothContent is only set after it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            HeadControlPanel.MenuCallback = OnMenuCallback;
            HeadControlPanel.BackCallback = OnBackCallback;
            HeadControlPanel.PauseCallback = OnPauseCallback;
            HeadControlPanel.ContinueCallback = OnContinueCallback;
            HeadControlPanel.LockCallback = OnLockCallback;
			HeadControlPanel.ReviewCallback = OnReviewCallback;

			LiveHeadControlPanel.MenuCallback = OnMenuCallback;
            LiveHeadControlPanel.BackCallback = OnBackCallback;
            LiveHeadControlPanel.PauseCallback = OnPauseCallback;
            LiveHeadControlPanel.ContinueCallback = OnContinueCallback;
            LiveHeadControlPanel.LockCallback = OnLockCallback;
			LiveHeadControlPanel.ReviewCallback = OnReviewCallback;

			TelvafenControlPanel.MenuCallback = OnMenuCallback;
            TelvafenControlPanel.BackCallback = OnBackCallback;
            TelvafenControlPanel.PauseCallback = OnPauseCallback;
            TelvafenControlPanel.ContinueCallback = OnContinueCallback;
            TelvafenControlPanel.LockCallback = OnLockCallback;
			TelvafenControlPanel.ReviewCallback = OnReviewCallback;

			LiveTelvafenControlPanel.MenuCallback = OnMenuCallback;
            LiveTelvafenControlPanel.BackCallback = OnBackCallback;
            LiveTelvafenControlPanel.PauseCallback = OnPauseCallback;
            LiveTelvafenControlPanel.ContinueCallback = OnContinueCallback;
            LiveTelvafenControlPanel.LockCallback = OnLockCallback;
			LiveTelvafenControlPanel.ReviewCallback = OnReviewCallback;

            ChangeSceneLight = OnChangeSceneLight;

            UpdateControlPanel();

            _IsBlueToothContent = PTInputManager.isConnectBlueTooth;

            // Theatre lock changes reported by SceneInitializer arrive in OnLockView.
            SceneInitializer.Instance.LockViewCallback = OnLockView;
        }

        /// <summary>
        /// For any pair of flags exactly one of the four panels is shown. The two false arguments
        /// are the paused and mute state that OnTelvafenInputConnectionChanged carries over.
        /// </summary>
        public void UpdateControlPanel()
        {
            TelvafenControlPanel.Show(PTInputManager.isConnectBlueTooth && !LiveMode, false, false);
            HeadControlPanel.Show(!PTInputManager.isConnectBlueTooth && !LiveMode, false, false);
            LiveTelvafenControlPanel.Show(PTInputManager.isConnectBlueTooth && LiveMode, false, false);
            LiveHeadControlPanel.Show(!PTInputManager.isConnectBlueTooth && LiveMode, false, false);
        }

        private bool m_SettingsWindowFlag = false;
        /// <summary>
        /// Flag 0 clears and flag 1 sets the settings-window state; any other value, such as the -1
        /// from ChangeStatus, keeps it. The target is Gray only while
        /// OnlineVideoPlayerWindow.Status is Playing and no settings window is flagged; otherwise
        /// it is White.
        /// </summary>
        private void OnChangeSceneLight(int flag = -1)
        {
            switch (flag)
            {
                case 0:
                    m_SettingsWindowFlag = false;
                    break;
                case 1:
                    m_SettingsWindowFlag = true;
                    break;
            }
            BrightnessType type = BrightnessType.White;
            bool isPlaying = OnlineVideoPlayerWindow.Status == OLVideoPlayStatus.Playing;
            if (isPlaying && !m_SettingsWindowFlag)
                type = BrightnessType.Gray;
            ChangeTheaterColer(type);
        }

        IEnumerator DelayInit()
        {
            // Yields one frame, so the depth scale is set a frame after OnEnable.
            yield return 0;
            HeadController.SetDepthScale(17.9f, 5.4f, false);
        }

        void OnEnable()
        {
            _IsBlueToothContent = PTInputManager.isConnectBlueTooth;

            // Stores the lock state opposite to TrackRotation; OnLockView compares later reports
            // against it.
            _TempLockView = !PlayerData.TrackRotation;
            ChangeTheaterTexture();
            StartCoroutine(DelayInit());
        }

        /// <summary>
        /// Shows the head controller again when no Bluetooth input is connected, and sets the depth
        /// scale to 6.8 and 1.0 in place of the 17.9 and 5.4 that DelayInit applied.
        /// </summary>
        void OnDisable()
        {
            if (!PTInputManager.isConnectBlueTooth)
            {
                DebugHelper.Log("Show HeadCtrl");
                HeadController.Show(true);
            }
            HeadController.SetDepthScale(6.8f, 1.0f, true);
        }

        void Update()
        {
            UpdateSceneBrightness();

        }

        void OnDestroy()
        {
        }

        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                // Default status checks mean pausing only happens from Playing, and continuing
                // only from Paused.
                Pause();
            }
            else
            {
                Continue();
            }
        }

        private float _theaterModeLerpPercentage = 0f;

        private bool _isDark = false;

        /// <summary>
        /// For example, a deltaTime of 0.013 adds 0.01 per frame, so a fade takes about 100 frames.
        /// Color.Lerp clamps, so overshooting past 1 lands on the end colour. Each completed fade
        /// flips _isDark whatever colour it ended on, and DelayQuit reads that flag.
        /// </summary>
        private void UpdateSceneBrightness()
        {
            if (IsAnimatingBackground)
            {
                _theaterModeLerpPercentage += Time.deltaTime / SwitchDruration;
                BackgroundRenderer.material.color = Color.Lerp(m_Begincolor, m_EndColor, _theaterModeLerpPercentage);
                if (_theaterModeLerpPercentage >= 1.0f)
                {
                    _theaterModeLerpPercentage = 0f;
                    _isDark = !_isDark;
                    IsAnimatingBackground = false;
                }
            }
        }

        private BrightnessType m_LastBrightnessType;
        IEnumerator SwitchSceneBrightness(BrightnessType type, float waitTime)
        {
            // The type is recorded before the wait, so a repeat request for the same type during
            // the wait is dropped.
            if (m_LastBrightnessType == type)
                yield break;
            m_LastBrightnessType = type;
            yield return new WaitForSeconds(waitTime);
            m_Begincolor = BackgroundRenderer.material.color;
            IsAnimatingBackground = true;
            switch (type)
            {
                case BrightnessType.White:
                    m_EndColor = Color.white;
                    break;
                case BrightnessType.Gray:
                    m_EndColor = PlayColor;
                    break;
                case BrightnessType.Black:
                    m_EndColor = Color.black;
                    break;
                default:
                    IsAnimatingBackground = false;
                    break;
            }
        }

        /// <summary>
        /// Gray target used while playing: RGB 76 of 255 on each channel, fully opaque.
        /// </summary>
        private static Color32 PlayColor = new Color32(76, 76, 76, 255);
        private static Color32 BlackColor = Color.black;

        public void SetPlayMode(bool is3dMode)
        {
            // Forwards only when a controller exists; after Quit or StopPlayer the mode is not
            // applied.
            if (_MediaController != null)
            {
                _MediaController.SetPlayMode(is3dMode);
            }
        }

		public void TrunVideoScreen()
		{
			_MediaController.TrunVideoScreen();
		}

        public BrightnessType m_BrightnessType;
        private bool _TempLockView;
        void OnLockView(bool block)
        {
            // Acts only while the window is active in the hierarchy and the lock state differs
            // from the last one seen, so a repeated report starts no second switch.
            if (gameObject.activeInHierarchy && block != _TempLockView)
            {
                OnTheaterModeChange();
                _TempLockView = block;
            }
        }
        public void OnTheaterModeChange()
        {
            StartCoroutine(TheaterSwitchDelay());
        }

        /// <summary>
        /// Fades to black and waits the full fade length before swapping the texture, so the swap
        /// happens on a dark background; after 0.2 s more it fades back to white.
        /// </summary>
        IEnumerator TheaterSwitchDelay()
        {
            ChangeTheaterColer(BrightnessType.Black);
            yield return new WaitForSeconds(SwitchDruration);
            ChangeTheaterTexture();
            yield return new WaitForSeconds(0.2f);
            ChangeTheaterColer(BrightnessType.White);
        }

        public void ChangeTheaterTexture()
        {
            // With TrackRotation off the None texture is used. An out-of-range index falls back to
            // 0; for example, index 7 with 5 textures uses texture 0. At least one texture must be
            // assigned.
            OLTheaterModeType index = OLPlayerData.TheaterMode;
            if (!PlayerData.TrackRotation)
            {
                index = OLTheaterModeType.None;
            }
            int iIndex = (int)index;
            if (iIndex < 0 || iIndex >= m_TheatreTextures.Length)
                iIndex = 0;
            BackgroundRenderer.material.mainTexture = m_TheatreTextures[iIndex];
        }

        /// <summary>
        /// Returns early for the current type, so a running fade toward it is not restarted.
        /// Starting from the material's current colour lets an interrupted fade continue from where
        /// it is. BrightnessType.None records the type but stops animation.
        /// </summary>
        public void ChangeTheaterColer(BrightnessType type)
        {
            if (m_LastBrightnessType == type)
                return;
            m_LastBrightnessType = type;
            m_Begincolor = BackgroundRenderer.material.color;
            IsAnimatingBackground = true;
            switch (type)
            {
                case BrightnessType.White:
                    m_EndColor = Color.white;
                    break;
                case BrightnessType.Gray:
                    m_EndColor = PlayColor;
                    break;
                case BrightnessType.Black:
                    m_EndColor = Color.black;
                    break;
                default:
                    IsAnimatingBackground = false;
                    break;
            }
        }

        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);

            // Acts only when the connection state differs from the stored one. Paused and mute are
            // read before the flag changes, so they come from the panel that was active. That
            // state is shown on the new panel, and CopyToOther is called on the newly active panel
            // with the hidden panel of the same mode.
            if (_IsBlueToothContent != connected)
            {
                bool paused = ControlPanel.Paused;
                bool mute = ControlPanel.Mute;
                TelvafenControlPanel.Show(connected && !LiveMode, paused, mute);
                HeadControlPanel.Show(!connected && !LiveMode, paused, mute);
                LiveTelvafenControlPanel.Show(connected && LiveMode, paused, mute);
                LiveHeadControlPanel.Show(!connected && LiveMode, paused, mute);
                if (connected)
                {
                    if (LiveMode)
                    {
                        LiveTelvafenControlPanel.CopyToOther(LiveHeadControlPanel);
                    }
                    else
                    {
                        TelvafenControlPanel.CopyToOther(HeadControlPanel);
                    }
                }
                else
                {
                    if (LiveMode)
                    {
                        LiveHeadControlPanel.CopyToOther(LiveTelvafenControlPanel);
                    }
                    else
                    {
                        HeadControlPanel.CopyToOther(TelvafenControlPanel);
                    }
                }
                // Updated last, so ControlPanel keeps returning the old panel until the new one is
                // shown and copied.
                _IsBlueToothContent = connected;
            }
        }

        /// <summary>
        /// Stores the status, notifies listeners, then re-evaluates the background brightness, so
        /// every status change can start a fade.
        /// </summary>
        private void ChangeStatus(OLVideoPlayStatus status)
        {
            _status = status;
            if (ChangeStatusCallback != null)
            {
                ChangeStatusCallback(status);
            }
            if (ChangeSceneLight != null)
            {
                ChangeSceneLight(-1);
            }
        }

        bool _IsBlueToothContent;

        OLVideoPlayStatus _status = OLVideoPlayStatus.None;
        string _playUrl;
        string _title;
        string _quality;
        int _is3D;
        int _startTime;

        /// <summary>
        /// Write-only; GetCurrentPosition returns this value while no controller exists.
        /// </summary>
        public int CurrentSeekPos { set { _CurrentSeekPos = value; } }

        /// <summary>
        /// Passing false skips the status check and always forwards to the panel.
        /// </summary>
        public void Pause(bool checkStatu = true)
        {
            if (!checkStatu || _status == OLVideoPlayStatus.Playing)
            {
                ControlPanel.Pause();
            }
        }

        public void Continue(bool checkStatu = true)
        {
            if (!checkStatu || _status == OLVideoPlayStatus.Paused)
            {
                ControlPanel.Continue();
            }
        }

        public virtual void Back()
        {
            ControlPanel.Back();
        }

        public void Quit(bool isEnd)
        {
            DebugHelper.Log("stop video");
            // Position and duration are saved before the controller is dropped, so
            // GetCurrentPosition and GetDuration keep returning them afterwards.
            _CurrentSeekPos = GetCurrentPosition();
            _Duration = GetDuration();
            if (_MediaController != null)
            {
                _MediaController.Stop();
                _MediaController.gameObject.SetActive(false);
                _MediaController = null;
            }
            ChangeStatus(OLVideoPlayStatus.None);
            // Coroutines need an active GameObject, so an inactive window calls BackCallback at
            // once.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(DelayQuit(isEnd));
            }
            else
            {
                if (BackCallback != null)
                {
                    BackCallback(isEnd);
                }
            }
        }

        IEnumerator DelayQuit(bool isEnd)
        {
            yield return 0;
            // In a theatre mode with the background dark, it first fades to white and waits 2.5 s,
            // longer than one 1.3 s fade, before reporting back.
            if (OLPlayerData.TheaterMode != OLTheaterModeType.None && _isDark)
            {
                ChangeTheaterColer(BrightnessType.White);
                yield return new WaitForSeconds(2.5f);
            }
            if (BackCallback != null)
            {
                BackCallback(isEnd);
            }
        }

        void OnLockCallback(bool isLock)
        {
            if (LockCallback != null)
            {
                LockCallback(isLock);
            }
        }

		void OnReviewCallback()
		{
			if (ReviewCallback != null) {
				ReviewCallback ();
			}
		}

        void OnContinueCallback()
        {
            ChangeStatus(OLVideoPlayStatus.Playing);
            if (ContinueCallback != null)
            {
                ContinueCallback();
            }
        }

        void OnPauseCallback()
        {
            ChangeStatus(OLVideoPlayStatus.Paused);
            if (PauseCallback != null)
            {
                PauseCallback();
            }
        }

        void OnBackCallback()
        {
            // The panel is told play has ended before Quit, and Quit(false) marks this as a user
            // exit rather than the end of the video.
            ControlPanel.OnPlayEnd();
            Quit(false);
        }

        void OnMenuCallback(bool isShowingMenu)
        {
            if (MenuCallback != null)
            {
                MenuCallback(isShowingMenu);
            }
        }

        /// <summary>
        /// These button overrides forward to whichever panel ControlPanel returns at the moment of
        /// the press.
        /// </summary>
        public override void OnOkButtonClick()
        {
            ControlPanel.OnOkButtonClick();
        }

        public override void OnMenuButtonClick()
        {
            ControlPanel.OnMenuButtonClick();
        }

        public override void OnBackButtonClick()
        {
            ControlPanel.OnBackButtonClick();
        }

        public override void OnUpButtonClick()
        {
            ControlPanel.OnUpButtonClick();
        }

        public override void OnDownButtonClick()
        {
            ControlPanel.OnDownButtonClick();
        }

        public override void OnLeftButtonClick()
        {
            ControlPanel.OnLeftButtonClick();
        }

        public override void OnRightButtonClick()
        {
            ControlPanel.OnRightButtonClick();
        }

        public override void OnLeftButtonUp()
        {
            ControlPanel.OnLeftButtonUpClick();
        }

        public override void OnRightButtonUp()
        {
            ControlPanel.OnRightButtonUpClick();
        }

        public override void OnUpButtonPressUp()
        {
            ControlPanel.OnUpButtonPressUp();
        }

        public override void OnDownButtonPressUp()
        {
            ControlPanel.OnDownButtonPressUp();
        }

        public override void OnOkButtonPressUp()
        {
            ControlPanel.OnOkButtonPressUp();
        }

        public void StartPlay(string title, string quality, string strUrl, int is3D, int startTime, bool isSoft, int decodeType)
        {
            // The start time is kept as the seek position so GetCurrentPosition has a value before
            // the controller reports one.
            _CurrentSeekPos = startTime;
            Debug.LogWarning(" >>>StartPlay " + strUrl + " startTime " + startTime + " is3D " + is3D + " isSoft " + isSoft);
            // Sets _IsBlueToothContent from the HeadControl setting, not from the live Bluetooth
            // state, and carries paused and mute across if that changes the panel.
            OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
            if (_MediaController != null)
            {
                _MediaController.Stop();
            }
            IsSoftPlay = isSoft;
            _playUrl = strUrl;
            _is3D = is3D;
            _title = title;
            _quality = quality;
            // The title, quality, URL, 3D flag and start time are stored so OnPlayError can
            // restart the same video.
            _startTime = startTime;
            InitMediaController(decodeType);
            if (is3D > 0 && _MediaController != null)
            {
                // Only is3D equal to 1 turns on texture scaling; 2 turns it off, and 0 leaves it
                // untouched.
                _MediaController.Scale3DTexture = (is3D == 1) ? true : false;
            }
            UpdateControlPanel();
            ControlPanel.Play(_MediaController, title, quality, (is3D > 0), strUrl, startTime);
            // The status reaches Start and then Playing only when the controller reports a start
            // through CallOnPlayStart.
            ChangeStatus(OLVideoPlayStatus.Preparing);
        }

        public List<IMediaController> listMediaController;
        private void InitMediaController(int decodeType)
        {
            // Reuses the current controller when its decode type matches; otherwise it hides that
            // controller and takes the component at listMediaController[decodeType], so decodeType
            // must be a valid index.
            if (_MediaController == null || (_MediaController != null && !_MediaController.GetDecodeType().Equals(decodeType)))
            {
                if (_MediaController != null)
                {
                    _MediaController.gameObject.SetActive(false);
                }
                _MediaController = listMediaController[decodeType].GetComponent<IMediaController>();
            }
            DebugHelper.Log("_MediaController " + _MediaController.GetType());
            _MediaController.gameObject.SetActive(true);
            // The callbacks are registered on every call, so a reused controller is rebound to
            // this window too.
            _MediaController.SetOnStartCallBack(CallOnPlayStart);
            _MediaController.SetOnEndCallBack(OnPlayEnd);
            _MediaController.SetErrorCallBack(OnPlayError);
            _MediaController.SetOnSeekComplateCallBack(OnSeekComplate);
            // Only decode type 0 is marked as having a seek callback.
            ControlPanel.HaveSeekCallBack = (decodeType == 0) ? true : false;
            _MediaController.SetInfoCallBack(OnInfoCallBack);
        }

        /// <summary>
        /// Picks the child "Player/SoftMedia" or "Player/HardMedia", replacing the controller when
        /// none exists or the soft flag differs from IsSoftPlay.
        /// </summary>
        private void InitMediaController(bool isSoft)
        {
            DebugHelper.Log(">>> InitMediaControl soft:" + isSoft + " cur null " + (_MediaController == null));
            if (IsSoftPlay != isSoft || _MediaController == null)
            {
                if (_MediaController != null)
                {
                    _MediaController.gameObject.SetActive(false);
                }
                if (isSoft)
                {
                    _MediaController = transform.Find("Player/SoftMedia").gameObject.GetComponent<IMediaController>();
                }
                else
                {
                    _MediaController = transform.Find("Player/HardMedia").gameObject.GetComponent<IMediaController>();
                }
            }
            _MediaController.gameObject.SetActive(true);
            _MediaController.SetOnStartCallBack(CallOnPlayStart);
            _MediaController.SetOnEndCallBack(OnPlayEnd);
            _MediaController.SetErrorCallBack(OnPlayError);
            _MediaController.SetOnSeekComplateCallBack(OnSeekComplate);
            ControlPanel.HaveSeekCallBack = (isSoft) ? true : false;
            _MediaController.SetInfoCallBack(OnInfoCallBack);
        }

        private int _CurrentSeekPos;

        public int GetCurrentPosition()
        {
            if (_MediaController == null)
                return _CurrentSeekPos;
            return _MediaController.GetSeekPosition();
        }

        private int _Duration;
        public int GetDuration()
        {
            if (_MediaController == null)
                return _Duration;
            return _MediaController.GetDuration();
        }

        private void CallOnPlayStart()
        {
            // Queues OnPlayStart on the Unity main thread through Loom, so the panel and callbacks
            // run there.
            Loom.QueueOnMainThread(() =>
            {
                OnPlayStart();
            });
        }

        // in unity main thread
        private void OnPlayStart()
        {
            ControlPanel.OnPlayStart();
            // Raising Start and then Playing gives listeners both states and re-evaluates the
            // brightness twice.
            ChangeStatus(OLVideoPlayStatus.Start);
            ChangeStatus(OLVideoPlayStatus.Playing);
            if (VideoStartCallback != null)
            {
                VideoStartCallback();
            }
        }

        private void OnPlayEnd()
        {
            Debug.LogWarning("OnPlayEnd");
            ChangeStatus(OLVideoPlayStatus.End);
            ControlPanel.OnPlayEnd();
            if (VideoEndCallback != null)
            {
                VideoEndCallback();
            }
        }

        bool IsPlaying()
        {
            // Paused counts as playing here; OnPlayError uses this to tell a failed start from a
            // failure during playback.
            if (_status == OLVideoPlayStatus.Paused || _status == OLVideoPlayStatus.Playing || _status == OLVideoPlayStatus.Start)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the status to None before stopping. Unlike Quit, it keeps no position or duration
        /// and does not deactivate the controller's object.
        /// </summary>
        public void StopPlayer()
        {
            if (_MediaController != null)
            {
                ChangeStatus(OLVideoPlayStatus.None);
                _MediaController.Stop();
                _MediaController = null;
            }
        }

        private void OnPlayError(int i, int k)
        {
            Debug.LogWarning("OnPlayError " + i);
            // Error -38 is dropped in LiveMode before anything is queued.
            if (LiveMode && i == -38)
            {
                return;
            }
            Loom.QueueOnMainThread(() =>
            {
                // A hardware-decoded video that fails before playback starts is restarted with
                // soft decoding and decode type 0 from the stored parameters. Because IsSoftPlay
                // is then true, a second error reports Failed.
                if (!IsSoftPlay && !IsPlaying())
                {
                    _MediaController.gameObject.SetActive(false);
                    _MediaController.Stop();
                    _MediaController = null;
                    StartPlay(_title, _quality, _playUrl, _is3D, _startTime, true, 0);
                }
                else
                {
                    ChangeStatus(OLVideoPlayStatus.Failed);
                    // in unity main thread
                    if (VideoErrorCallback != null)
                    {
                        VideoErrorCallback(i, k);
                    }
                }
            });
        }

        private void OnSeekComplate()
        {
            // Checks TelvafenControlPanel in particular, whichever panel is active, and resumes it
            // after a seek unless its progress is still being changed.
            if (!TelvafenControlPanel.IsChangingProgress)
            {
                if (TelvafenControlPanel.Paused)
                {
                    TelvafenControlPanel.Continue();
                }
            }
            ControlPanel.SeekComplate();
            if (VideoSeekEndCallback != null)
            {
                VideoSeekEndCallback();
            }
        }

        private void OnInfoCallBack(int i, object obj)
        {
            // Forwards the controller's info code and payload unchanged.
            if (VideoInfoCallback != null)
            {
                VideoInfoCallback(i, obj);
            }
        }
    }
}
