/*
 * Hosts local video playback: it picks a media controller by decode type, starts it with the given
 * URL and start time, and passes controller events (start, end, error, seek complete, info) to the
 * active control panel and to the public callbacks. Two control panels exist, one for head control
 * and one for the Telvafen input; ControlPanel chooses by PlayerData.HeadControl and
 * CurControlPanel by the last connection state handled, and OnTelvafenInputConnectionChanged swaps
 * their visibility and copies state between them. _status changes only through ChangeStatus, which
 * notifies ChangeStatusCallback. Update fades the background material between white and PlayColor,
 * and Quit waits for that fade before invoking BackCallback. A playback error on decode type 1 or
 * 3 restarts the same video with type 0.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ralrarex.localvideo
{
    public class VideoPlayerWindow : OperatableWindow
    {
        /// <summary>
        /// Target colour of the background fade; it is static, so SwitchBackgroundColor's
        /// reassignment is shared by every VideoPlayerWindow.
        /// </summary>
        private static Color32 PlayColor = new Color32(76, 76, 76, 255);
        private static Color32 BlackColor = Color.black;

        public PlayerControlPanelBase HeadControlPanel;
        public PlayerControlPanelBase TelvafenControlPanel;

        public GameObject HardMediaPrefab;
        public GameObject SoftMediaPrefab;

        public bool canChange = true;

        private int _maxVolume;
        private int _currentVolume;
        /// <summary>
        /// Progress of the current fade from 0 to 1; Update adds half of deltaTime per frame, so a
        /// fade lasts about two seconds.
        /// </summary>
        private float _theaterModeLerpPercentage;
        /// <summary>
        /// Which end of the fade the background is at; Update flips it when a fade completes and
        /// StartPlay sets it directly.
        /// </summary>
        private bool _isDark;
        private VideoPlayStatus _status;
        private GameObject MediaObject;

        public IMediaController _MediaController;
        private string _playUrl;
        private string _title;
        private string _quality;
        private bool _is3D;
        private int _startTime;

        public MeshRenderer BackgroundRenderer; 
        public Texture2D TheatreTexture; 
        public Texture2D ForestTexture;
        public CenterCross HeadController;

        /// <summary>
        /// False from a manual decode switch in RestartPlay until OnPlayStart; while false,
        /// RestartPlay ignores further switches.
        /// </summary>
        private Boolean isSuccess = true;
        /// <summary>
        /// Position reported when no controller exists; set from startTime in StartPlay and
        /// captured in Quit before the controller is released.
        /// </summary>
        private int _CurrentSeekPos;
        private int _Duration;
        /// <summary>
        /// The connection state last applied by OnTelvafenInputConnectionChanged; it selects
        /// CurControlPanel.
        /// </summary>
        private bool _IsBlueToothContent;

        /// <summary>
        /// Indexed directly by decode type in InitMediaController, so entry n must be the
        /// controller for type n; using type 3 needs at least four entries.
        /// </summary>
        public List<IMediaController> listMediaController;

        /// <summary>
        /// The decode type passed to the most recent StartPlay.
        /// </summary>
        public int decodeType {
            get; private set;
        }

        public bool IsSoftPlay
        {
            get; private set;
        }

        /// <summary>
        /// Follows the last connection state handled by OnTelvafenInputConnectionChanged.
        /// ControlPanel follows PlayerData.HeadControl, and the two can differ for a moment while a
        /// connection change is in flight.
        /// </summary>
        public PlayerControlPanelBase CurControlPanel
        {
            get { 
                if (_IsBlueToothContent)
                {
                    return TelvafenControlPanel;
                }
                return HeadControlPanel; 
            }
        }
        public PlayerControlPanelBase ControlPanel
        {
            get{
                if (PlayerData.HeadControl)
                {
                    return HeadControlPanel;
                }
                else
                {
                    return TelvafenControlPanel;
                }
            }
        }

        public bool IsAnimatingBackground { get; private set; }
        public bool changeDecode { get; set; }

        private bool isManual = false;
        private int manualDecode = 0;
        public System.Action<bool> MenuCallback { get; set; }
        public System.Action<bool> BackCallback { get; set; }
        public System.Action PauseCallback { get; set; }
        public System.Action ContinueCallback { get; set; }
        public System.Action<bool> LockCallback { get; set; }
        public System.Action ReviewCallback { get; set; }

        public Action<int, object> VideoInfoCallback { get; set; }
        public Action<int, int> VideoErrorCallback { get; set; }
        public System.Action VideoEndCallback { get; set; }
        public System.Action VideoStartCallback { get; set; }
        public System.Action VideoSeekEndCallback { get; set; }

        public Action<VideoPlayStatus> ChangeStatusCallback { get; set; }

        /// <summary>
        /// Both panels get the same handlers, so events reach the window whichever panel is
        /// visible; only the panel matching the current connection is shown.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            
            this.HeadControlPanel.MenuCallback = this.OnMenuCallback;
            this.HeadControlPanel.BackCallback = this.OnBackCallback;
            this.HeadControlPanel.PauseCallback = this.OnPauseCallback;
            this.HeadControlPanel.ContinueCallback = this.OnContinueCallback;
            this.HeadControlPanel.LockCallback = this.OnLockCallback;
            this.HeadControlPanel.ReviewCallback = this.OnReviewCallback;

            this.TelvafenControlPanel.MenuCallback = this.OnMenuCallback;
            this.TelvafenControlPanel.BackCallback = this.OnBackCallback;
            this.TelvafenControlPanel.PauseCallback = this.OnPauseCallback;
            this.TelvafenControlPanel.ContinueCallback = this.OnContinueCallback;
            this.TelvafenControlPanel.LockCallback = this.OnLockCallback;
            this.TelvafenControlPanel.ReviewCallback = this.OnReviewCallback;

            TelvafenControlPanel.Show(PTInputManager.isConnectBlueTooth,false,false);
            HeadControlPanel.Show(!PTInputManager.isConnectBlueTooth,false,false);
            _IsBlueToothContent = PTInputManager.isConnectBlueTooth;

            // Connection changes arrive through OnTelvafenInputConnectionChanged for the lifetime
            // of this object.
            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenInputConnectionChanged;
        }

        /// <summary>
        /// Waits one frame before applying the in-player depth scale; OnDisable restores a
        /// different scale.
        /// </summary>
        IEnumerator DelayInit()
        {
            yield return 0;
            HeadController.SetDepthScale(17.9f, 3.6f, false);
            
        }

        /// <summary>
        /// Without the connection, forces head control, shows the CenterCross and unlocks the view;
        /// with it, applies the stored view lock. Battery and temperature warnings stay off while
        /// the window is enabled.
        /// </summary>
        void OnEnable()
        {
            
            StartCoroutine(DelayInit());
            if(!PTInputManager.isConnectBlueTooth)
            {
                PlayerData.HeadControl = true;
                CenterCross.Instance.Show(true);
                SceneInitializer.Instance.SetViewLock(false, false);
            }
            else
            {
                VideoPlayerSetting.Instance.IsLocked = PlayerData.GetViewLock();
                SceneInitializer.Instance.SetViewLock(PlayerData.GetViewLock(), false);
            }
            SceneInitializer.Instance.EnableBatteryAndTempWarn = false;
        }

        /// <summary>
        /// Undoes OnEnable: restores the view lock for the current input, shows the head
        /// controller, clears IsLocked and re-enables warnings. HeadControlPanel must be a
        /// HeadControlPlayerControlPanel, or the cast yields null and the next access throws.
        /// </summary>
        void OnDisable()
        {
            if(!PTInputManager.isConnectBlueTooth)
            {
                DebugHelper.Log("Show HeadCtrl"+PlayerData.GetViewLock().ToString());
                SceneInitializer.Instance.SetViewLock(false,false);
            }
            else
            {
                SceneInitializer.Instance.SetViewLock(PlayerData.GetViewLock(), false);
            }
            HeadController.Show(true);
            VideoPlayerSetting.Instance.IsLocked = false;
            (HeadControlPanel as HeadControlPlayerControlPanel)._DelayQuit.DelayTime = 0f;
            HeadController.SetDepthScale(6.8f, 1f, true);
            SceneInitializer.Instance.EnableBatteryAndTempWarn = true;
        }

        /// <summary>
        /// Runs one fade at a time. With deltaTime 0.016 the percentage grows by 0.008 a frame and
        /// reaches 1 after about 125 frames. A light background fades from white to PlayColor, a
        /// dark one from PlayColor to white.
        /// </summary>
        void Update()
        {
            if (IsAnimatingBackground)
            {
                _theaterModeLerpPercentage += Time.deltaTime * 0.5f;

                if (!_isDark)
                {
                    BackgroundRenderer.material.color = Color.Lerp(Color.white, PlayColor, _theaterModeLerpPercentage);
                }
                else
                {
                    BackgroundRenderer.material.color = Color.Lerp(PlayColor, Color.white, _theaterModeLerpPercentage);
                }

                if (_theaterModeLerpPercentage >= 1.0f)
                {
                    _theaterModeLerpPercentage = 0.0f;
                    _isDark = !_isDark;

                    IsAnimatingBackground = false;
                }
            }
        }

        void OnDestroy()
        {

        }

        /// <summary>
        /// Pauses on suspend; on resume playback is not continued here, and only the Telvafen
        /// panel, when it is the ControlPanel, gets isContinue set.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if(paused)
            {
                Pause();
            }
            else
            {
                if(ControlPanel is TelvafenPlayerControlPanel)
                {
                    (ControlPanel as TelvafenPlayerControlPanel).isContinue = true;
                }
            }
        }

        /// <summary>
        /// Does nothing when no controller is active.
        /// </summary>
        public void SetPlayMode(bool is3dMode)
        {
            if (_MediaController != null)
                _MediaController.SetPlayMode(is3dMode);
        }

        
        public void TrunVideoScreen()
        {
            _MediaController.TrunVideoScreen();
        }
        
        /// <summary>
        /// Swaps the background texture for the current mode, then starts a fade only when a
        /// theater mode is set while the background is dark, or None is set while it is light.
        /// </summary>
        public void OnTheaterModeChange()
        {
            if (LocalVideoJumpLogic.TheaterMode == TheaterModeType.Default)
            {
                BackgroundRenderer.material.mainTexture = TheatreTexture;
            }
            else if (LocalVideoJumpLogic.TheaterMode == TheaterModeType.Forest)
            {
                BackgroundRenderer.material.mainTexture = ForestTexture;
            }

            if (LocalVideoJumpLogic.TheaterMode != TheaterModeType.None && !_isDark)
            {
                return;
            }

            if (LocalVideoJumpLogic.TheaterMode == TheaterModeType.None && _isDark)
            {
                return;
            }

            SwitchBackgroundColor();
        }
        
        /// <summary>
        /// Skips a fade when dark with mode None or light with mode Forest. PlayColor becomes grey
        /// when inStart is true and black otherwise; it is assigned before the running-fade check,
        /// so a fade already under way also picks up the new colour.
        /// </summary>
        private void SwitchBackgroundColor(bool inStart = false)
        {
            if (_isDark && LocalVideoJumpLogic.TheaterMode == TheaterModeType.None)
            {
                return;
            }

            if (!_isDark && LocalVideoJumpLogic.TheaterMode == TheaterModeType.Forest)
            {
                return;
            }

            if (inStart)
            {
                PlayColor = new Color32(76, 76, 76, 255);
            }
            else
            {
                PlayColor = Color.black;
            }

            if (IsAnimatingBackground)
            {
                return;
            }

            IsAnimatingBackground = true;
        }

        /// <summary>
        /// Ignored while the window is inactive and when the state matches _IsBlueToothContent.
        /// Paused and mute are read from ControlPanel before the swap and passed to both panels,
        /// CopyToOther is called on the newly shown panel, and that panel locks or resets the view
        /// according to VideoPlayerSetting.Instance.IsLocked. Both casts need the concrete panel
        /// types.
        /// </summary>
        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);
            if (!this.gameObject.activeInHierarchy)
                return;
            if (_IsBlueToothContent != connected)
            {
                var paused = this.ControlPanel.Paused;
                var mute = this.ControlPanel.Mute;
                TelvafenControlPanel.Show(connected,paused,mute);
                HeadControlPanel.Show(!connected, paused, mute);
                if(connected)
                {
                    TelvafenControlPanel.CopyToOther(HeadControlPanel);
                    if(VideoPlayerSetting.Instance.IsLocked)
                    {
                        (this.TelvafenControlPanel as TelvafenPlayerControlPanel).LockView();
                    }
                    else
                    {
                        (this.TelvafenControlPanel as TelvafenPlayerControlPanel).ResetView();
                    }
                    
                }
                else
                {
                    HeadControlPanel.CopyToOther(TelvafenControlPanel);
                    if (VideoPlayerSetting.Instance.IsLocked)
                    {
                        (this.HeadControlPanel as HeadControlPlayerControlPanel).LockView();
                    }
                    else
                    {
                        (this.HeadControlPanel as HeadControlPlayerControlPanel).ResetView();
                    }
                }
                _IsBlueToothContent = connected;
            }
        }

        /// <summary>
        /// The only place _status changes; the callback sees each transition, including Start
        /// followed at once by Playing in OnPlayStart.
        /// </summary>
        private void ChangeStatus(VideoPlayStatus status)
        {
            _status = status;
            if(ChangeStatusCallback != null)
            {
                ChangeStatusCallback(status);
            }
        }

        /// <summary>
        /// With checkStatu true it acts only while Playing; pass false to pause regardless of
        /// status. Continue mirrors this, acting only from Paused.
        /// </summary>
        public void Pause(bool checkStatu=true)
        {
            if(checkStatu)
            {
                if (_status == VideoPlayStatus.Playing)
                {
                    this.ControlPanel.Pause();
                }
            }
            else
                this.ControlPanel.Pause();
        }

        public void Continue(bool checkStatu = true)
        {
            if (checkStatu)
            {
                if (_status == VideoPlayStatus.Paused)
                {
                    this.ControlPanel.Continue();
                }
            }
            else
                this.ControlPanel.Continue();
        }

        public virtual void Back()
        {
            this.ControlPanel.Back();
        }

        /// <summary>
        /// Captures the position before releasing the controller, so GetCurrentPosition keeps
        /// returning it afterwards through _CurrentSeekPos.
        /// </summary>
        public void Quit(bool isEnd)
        {
            DebugHelper.Log("stop video");
            canChange = true;
            changeDecode = false;
            isSuccess = true;
            _CurrentSeekPos = GetCurrentPosition();
            if (_MediaController != null)
            {
                _MediaController.Stop();
                _MediaController.gameObject.SetActive(false);
                _MediaController = null;
            }
            ChangeStatus(VideoPlayStatus.None);
            StartCoroutine(DelayQuit(isEnd));
        }
        /// <summary>
        /// Waits a frame; with a theater mode and a dark background it starts the fade back and
        /// waits 2.5 seconds, longer than the two-second fade, before BackCallback runs. isManual
        /// is cleared last.
        /// </summary>
        IEnumerator DelayQuit(bool isEnd)
        {
            yield return 0;
            if (LocalVideoJumpLogic.TheaterMode != TheaterModeType.None && _isDark)
            {
                SwitchBackgroundColor();
                yield return new WaitForSeconds(2.5f);
            }

            if (BackCallback != null)
            {
                BackCallback(isEnd);
            }
            isManual = false;
        }

        void OnLockCallback(bool isLock)
        {
            if(LockCallback != null)
            {
                LockCallback(isLock);
            }
        }

        void OnReviewCallback()
        {
            if(ReviewCallback != null)
            {
                ReviewCallback();
            }
        }

        /// <summary>
        /// The public callback runs before the status change, so ChangeStatusCallback reports
        /// Playing after ContinueCallback has returned.
        /// </summary>
        void OnContinueCallback()
        {
            if (ContinueCallback != null)
            {
                ContinueCallback();
            }

            ChangeStatus(VideoPlayStatus.Playing);
        }

        void OnPauseCallback()
        {
            if (PauseCallback != null)
            {
                PauseCallback();
            }

            ChangeStatus(VideoPlayStatus.Paused);
        }

        /// <summary>
        /// A back request from either panel ends play on ControlPanel and quits with isEnd false.
        /// </summary>
        void OnBackCallback()
        {
            ControlPanel.OnPlayEnd();
            this.Quit(false);
        }

        void OnMenuCallback(bool isShowingMenu)
        {
            if (MenuCallback != null)
            {
                MenuCallback(isShowingMenu);
            }
        }

        #region Bluetooth
        /// <summary>
        /// Every button except Back goes to TelvafenControlPanel whatever the connection state;
        /// Back goes to CurControlPanel.
        /// </summary>
        public override void OnOkButtonClick()
        {
            this.TelvafenControlPanel.OnOkButtonClick();
        }

        public override void OnMenuButtonClick()
        {
            this.TelvafenControlPanel.OnMenuButtonClick();
        }

        public override void OnBackButtonClick()
        {
            this.CurControlPanel.OnBackButtonClick();
        }

        public override void OnUpButtonClick()
        {
            this.TelvafenControlPanel.OnUpButtonClick();
        }

        public override void OnDownButtonClick()
        {
            this.TelvafenControlPanel.OnDownButtonClick();
        }

        public override void OnLeftButtonClick()
        {
            this.TelvafenControlPanel.OnLeftButtonClick();
        }

        public override void OnRightButtonClick()
        {
            this.TelvafenControlPanel.OnRightButtonClick();
        }

        /// <summary>
        /// The window's button-up events map to the panel's ...UpClick and ...PressUp handlers.
        /// </summary>
        public override void OnLeftButtonUp()
        {
            this.TelvafenControlPanel.OnLeftButtonUpClick();
        }

        public override void OnRightButtonUp()
        {
            this.TelvafenControlPanel.OnRightButtonUpClick();
        }

        public override void OnUpButtonPressUp()
        {
            this.TelvafenControlPanel.OnUpButtonPressUp();
        }

        public override void OnDownButtonPressUp()
        {
            this.TelvafenControlPanel.OnDownButtonPressUp();
        }

        public override void OnOkButtonPressUp()
        {
            this.TelvafenControlPanel.OnOkButtonPressUp();
        }

        #endregion

        /// <summary>
        /// Records the start position, marks Preparing and brings the panels in line with
        /// PlayerData.HeadControl. A theater mode starts from a light white background and None
        /// from a dark black one. The old controller is stopped, the one for decodeType is chosen
        /// and the arguments are stored for restarts. Play then begins on ControlPanel, and
        /// disMissSplash is called on the current Android activity. The controller comes from
        /// decodeType alone; isSoft only sets IsSoftPlay.
        /// </summary>
        public void StartPlay(string title,string quality, string strUrl, bool is3D, int startTime,bool isSoft = true,int decodeType = 0)
        {
            _CurrentSeekPos = startTime;
            ChangeStatus(VideoPlayStatus.Preparing);
            DebugHelper.Log(" >>>StartPlay "+ strUrl + " startTime "+ startTime + " isSoft "+ isSoft + " decodeType "+decodeType);
            OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
            
            if (LocalVideoJumpLogic.TheaterMode != TheaterModeType.None)
            {
                _isDark = false;
                BackgroundRenderer.material.color = Color.white;
            }
            else
            {                
                _isDark = true;
                BackgroundRenderer.material.color = Color.black;
            }

            if (LocalVideoJumpLogic.TheaterMode == TheaterModeType.Default)
            {
                BackgroundRenderer.material.mainTexture = TheatreTexture;
            }
            else if(LocalVideoJumpLogic.TheaterMode == TheaterModeType.Forest)
            {
                BackgroundRenderer.material.mainTexture = ForestTexture;
            }
            
            if (_MediaController != null)
            {
                _MediaController.Stop();
            }
            this.InitMediaController(decodeType);
            LocalVideoJumpLogic.PlayerType = decodeType.ToString();
            this.IsSoftPlay = isSoft;
            this.decodeType = decodeType;
            this._playUrl = strUrl;
            this._is3D = is3D;
            this._title = title;
            this._quality = quality;
            this._startTime = startTime;
            this.ControlPanel.Play(_MediaController, title,quality, is3D, strUrl, startTime);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject  jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    DebugHelper.Log("disMissSplash ");
                    jo.Call("disMissSplash");
                }
            }
        }

        private void InitMediaController(bool isSoft)
        {
            DebugHelper.Log(">>> InitMediaControl soft:" + isSoft + " cur null " + (_MediaController == null));
            if (this.IsSoftPlay != isSoft || _MediaController == null)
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
            this.CurControlPanel.HaveSeekCallBack = isSoft;
            _MediaController.SetInfoCallBack(OnInfoCallBack);
        }

        /// <summary>
        /// Keeps the current controller when GetDecodeType equals decodeType; otherwise deactivates
        /// it and takes listMediaController[decodeType]. For example, asking for type 3 while type
        /// 0 plays switches to entry 3. Callbacks are registered again on every call, and
        /// HaveSeekCallBack is true only for type 0.
        /// </summary>
        private void InitMediaController(int decodeType)
        {
            if(_MediaController == null || (_MediaController != null && !_MediaController.GetDecodeType().Equals(decodeType)))
            {
                if (_MediaController != null)
                {
                    _MediaController.gameObject.SetActive(false);
                }
                _MediaController = listMediaController[decodeType].GetComponent<IMediaController>();
            }
            DebugHelper.Log("_MediaController " + _MediaController.GetType());
            _MediaController.gameObject.SetActive(true);
            _MediaController.SetOnStartCallBack(CallOnPlayStart);
            _MediaController.SetOnEndCallBack(OnPlayEnd);
            _MediaController.SetErrorCallBack(OnPlayError);
            _MediaController.SetOnSeekComplateCallBack(OnSeekComplate);
            this.CurControlPanel.HaveSeekCallBack = decodeType == 0 ? true : false;
            _MediaController.SetInfoCallBack(OnInfoCallBack);
        }

        /// <summary>
        /// Without a controller these fall back to the stored values; GetCurrentPosition then
        /// returns the position Quit captured.
        /// </summary>
        public int GetDuration()
        {
            if(_MediaController == null)
            {
                return _Duration;
            }
            else
            {
                return _MediaController.GetDuration();
            }
        }

        public int GetCurrentPosition()
        {
            if (_MediaController == null)
            {
                return _CurrentSeekPos;
            }
            else
            {
                return _MediaController.GetSeekPosition();
            }
        }

        /// <summary>
        /// Defers OnPlayStart to the main thread through Loom before any Unity objects are touched.
        /// </summary>
        private void CallOnPlayStart()
        {
            Loom.QueueOnMainThread(() =>
            {
                OnPlayStart();
            });
        }

        /// <summary>
        /// Starts the fade to dark when a theater mode is set and the background is still light,
        /// re-shows the panels for the current connection as unpaused and unmuted, and sets
        /// isSuccess so RestartPlay accepts switches again.
        /// </summary>
        private void OnPlayStart()
        {
            if (LocalVideoJumpLogic.TheaterMode != TheaterModeType.None && !_isDark)
            {
                SwitchBackgroundColor();
            }

            TelvafenControlPanel.Show(PTInputManager.isConnectBlueTooth, false, false);
            HeadControlPanel.Show(!PTInputManager.isConnectBlueTooth, false, false);
            
            ControlPanel.OnPlayStart();

            ChangeStatus(VideoPlayStatus.Start);

            ChangeStatus(VideoPlayStatus.Playing);
            isSuccess = true;

            if(VideoStartCallback != null)
            {
                VideoStartCallback();
            }
        }
        
        /// <summary>
        /// Clears any subtitle text, marks End and notifies the panel before VideoEndCallback runs.
        /// </summary>
        private void OnPlayEnd()
        {
            if (_MediaController.m_SubTitleText)
            {
                _MediaController.m_SubTitleText.text = string.Empty;
            }
            Debug.LogWarning("OnPlayEnd");
            ChangeStatus(VideoPlayStatus.End);
            ControlPanel.OnPlayEnd();

            if(VideoEndCallback != null)
            {
                VideoEndCallback();
            }

        }

        private bool IsPlaying()
        {
            if(_status == VideoPlayStatus.Paused || _status == VideoPlayStatus.Playing || _status == VideoPlayStatus.Start)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If the error follows a manual switch to type 1 or 3, a two-second tip is shown and
        /// isManual is cleared. A failing controller of type 1 or 3 is dropped and StartPlay
        /// restarts with type 0 from _startTime; for example, a manual switch at position 120
        /// stores 120 there, so the fallback resumes at 120. Other types end in Failed and
        /// VideoErrorCallback(i, k).
        /// </summary>
        private void OnPlayError(int i, int k)
        {
            if (isManual)
            {
                if (manualDecode == 1)
                {
                    UITipBar.Instance.ShowTip("无法硬解播放，切换为软解播放！", 2);
                }
                else if (manualDecode == 3)
                {
                    UITipBar.Instance.ShowTip("无法硬解+播放，切换为软解播放！", 2);
                }
                isManual = false;
            }
            DebugHelper.LogWarning("OnPlayError " + i + "  _status " + _status);
            if (_MediaController == null)
            {
                DebugHelper.LogWarning("_MediaController is null!!");
                return;
            }
            DebugHelper.LogWarning("_MediaController.GetDecodeType()=" + _MediaController.GetDecodeType());
            if (_MediaController.GetDecodeType() == 1)
            {
                _MediaController.gameObject.SetActive(false);
                _MediaController.Stop();
                _MediaController = null;
                StartPlay(_title, _quality, _playUrl, _is3D, _startTime, true, 0);
            }
            else if (_MediaController.GetDecodeType() == 3)
            {
                _MediaController.gameObject.SetActive(false);
                _MediaController.Stop();
                _MediaController = null;
                StartPlay(_title, _quality, _playUrl, _is3D, _startTime, true, 0);
            }
            else
            {
                ChangeStatus(VideoPlayStatus.Failed);
                if(VideoErrorCallback != null)
                {
                    VideoErrorCallback(i, k);
                }
            }

            
        }

        /// <summary>
        /// Maps the menu item to decode type 1, 0 or 3 and returns if that type already plays;
        /// other item types leave manualDecode as it was. It needs an active controller. The
        /// position is taken before the controller is dropped, and isManual tells OnPlayError that
        /// the switch was requested.
        /// </summary>
        public void RestartPlay(LocalVideoSettingToolItemType type)
        {
            if (!isSuccess)
                return;
            switch (type)
            {
                case LocalVideoSettingToolItemType.PlayHard:
                    manualDecode = 1;
                    break;
                case LocalVideoSettingToolItemType.PlaySoft:
                    manualDecode = 0;
                    break;
                case LocalVideoSettingToolItemType.PlayHardPlus:
                    manualDecode = 3;
                    break;
            }
            if (_MediaController.GetDecodeType().Equals(manualDecode))
                return;

            int tmpTime = GetCurrentPosition();
            _MediaController.gameObject.SetActive(false);
            _MediaController.Stop();
            _MediaController = null;
            isManual = true;
            isSuccess = false;
            StartPlay(_title, _quality, _playUrl, _is3D, tmpTime, true, manualDecode);
        }

        private void OnSeekComplate()
        {
            // Resumes the Telvafen panel after a seek if it is paused and no held seek is running,
            // whichever panel is current, then notifies CurControlPanel and VideoSeekEndCallback.
            if (!TelvafenControlPanel.IsChangingProgress && TelvafenControlPanel.Paused)
            {
                TelvafenControlPanel.Continue();
            }

            CurControlPanel.SeekComplate();
            
            if(VideoSeekEndCallback != null)
            {
                VideoSeekEndCallback();
            }
        }

        private void OnInfoCallBack(int i, object obj)
        {            
            if (VideoInfoCallback != null)
            {
                VideoInfoCallback(i, obj);
            }
        }
    }
}
