/*
 * Drives a single playback. StartPlay stops any previous controller, stores the parameters,
 * activates the soft or hard controller, wires its callbacks, shows the screen and sets
 * _startPlay. The next Update then hands the controller to ControlPanel and reports Started.
 * Player events and control-panel actions meet in ChangeStatus, which forwards to
 * ChangeStatusCallback, and in Quit, which records position, stops, reports End and calls
 * QuitCallback. A hard-player error retries the same media with the soft player, while a soft
 * error reports Failed.
 */
using System.Collections;
using UnityEngine;
using EvrotixSDK;

namespace ralrarex.localvideo
{
    public class LocalPanoVideoPlayerWindow : OperatableWindow
    {
        public System.Action<bool,bool> QuitCallback { get; set; }
        public System.Action<VideoPlayerControlStatus> ChangeStatusCallback { get; set; }
        public bool IsSoftPlay { get; protected set; }
        public LocalPanoHardMediaController HardMediaController;
        public LocalPanoSoftMediaController SoftMediaController;
        public LocalPanoPlayerControlPanel ControlPanel;
        public LocalPanoPlayerTelvafenInput TelvafenInput;
        public LocalPanoPlayerHeadControlInput HeadControlInput;

        private int _maxVolume;
        private int _currentVolume;

        private string _playUrl;
        private string _title;
        private string _quality;
        private bool _is3D;

        private int _startTime;
        private bool _startPlay;
        private VideoPlayerControlStatus _status;

        private bool _bottomPanelFocused;
        protected override void Awake()
        {
            base.Awake();
            ControlPanel.BackCallback = OnBackCallback;
            ControlPanel.PauseCallback = OnPauseCallback;
            ControlPanel.ContinueCallback = OnContinueCallback;
            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenInputConnectionChanged;
            // LocalPanoScreen.Instance must exist when this Awake runs, because bottom-panel
            // selections are routed here.
            LocalPanoScreen.Instance.ShowControlPanelCallback = OnBottomPanelShowControlPanelCallback;
            LocalPanoScreen.Instance.QuitCallback = OnBottomPanelQuitCallback;
            ControlPanel.InfoPanel.BasicInfoHide = BasicInfoHide;
        }

        void Update()
        {
            if (_startPlay)
            {
                // Playback is handed to ControlPanel one frame after StartPlay. The flag is
                // cleared afterwards, so this runs once per StartPlay.
                ControlPanel.Play((IsSoftPlay ? SoftMediaController : (IMediaController)HardMediaController), _title, _is3D, _playUrl, _startTime);
                ChangeStatus(VideoPlayerControlStatus.Started);
                _startPlay = false;
            }
        }

        void OnEnable()
        {
            // DelayInit waits 0.1 s, then sets the crosshair depth and pushes its head 8000 units
            // forward. OnDisable restores a depth scale of 6.8 and 1.
            StartCoroutine(DelayInit());
            CenterCross.Instance.Show(false);
            ControlPanel.InfoPanel.Reset();
            LocalVideoQuitMessage.Instance.ShowMessage(false);
            SceneInitializer.Instance.EnableBatteryAndTempWarn = false;
        }

        IEnumerator DelayInit()
        {
            yield return new WaitForSeconds(0.1f);
            CenterCross.Instance.SetDepthScale(18, 5.4f, true);
            CenterCross.Instance.GetHead().transform.localPosition = new Vector3(0, 0, 8000);
        }

        void OnDisable()
        {
            CenterCross.Instance.Show(true);
            CenterCross.Instance.SetDepthScale(6.8f, 1, true);
            LocalPanoScreen.Instance.HideScreen();
            SceneInitializer.Instance.EnableBatteryAndTempWarn = true;
        }

        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                // Playback is paused when the app goes to the background. The crosshair is shown
                // under head control whether pausing or resuming.
                ControlPanel.Pause();
            }
            if (PlayerData.HeadControl)
            {
                CenterCross.Instance.Show(true);
            }
        }

        private void BasicInfoHide()
        {
            if (!_bottomPanelFocused)
            {
                CenterCross.Instance.Show(false);
            }
        }

        private void OnBottomPanelQuitCallback()
        {
            ControlPanel.Back();
        }

        private void OnBottomPanelShowControlPanelCallback()
        {
            DebugHelper.Log("ControlPanel.InfoPanel.BasicInfo.activeSelf = " + ControlPanel.InfoPanel.BasicInfo.activeSelf);
            // Toggles the display. If basic info is hidden, the control panel is shown; otherwise
            // basic info is hidden. The panel is repositioned in both cases.
            if (!ControlPanel.InfoPanel.BasicInfo.activeSelf)
            {
                
                ControlPanel.Show(true);
            }else{
                     ControlPanel.InfoPanel.HideBasicInfo();  
            }
            ControlPanel.UpdatePosition();
        }

        public void StartPlay(string title, string quality, string strUrl, bool is3D, int startTime, bool isSoft)
        {
            // Stopping the old controller first matters on restarts such as the soft fallback in
            // OnPlayError, so two players never run at once.
            if (ControlPanel.MediaController != null)
            {
                ControlPanel.MediaController.Stop();
            }
            IsSoftPlay = isSoft;
            _playUrl = strUrl;
            _is3D = is3D;
            _title = title;
            _quality = quality;
            _startTime = startTime;

            // Only the chosen controller's GameObject is left active.
            SoftMediaController.gameObject.SetActive(IsSoftPlay);
            HardMediaController.gameObject.SetActive(!IsSoftPlay);

            if (IsSoftPlay)
            {
                SoftMediaController.SetOnStartCallBack(CallOnPlayStart);
                SoftMediaController.SetOnEndCallBack(OnPlayEnd);
                SoftMediaController.SetErrorCallBack(OnPlayError);
                SoftMediaController.SetOnSeekComplateCallBack(OnSeekComplate);
                SoftMediaController.SetInfoCallBack(OnInfoCallBack);
            }
            else {

                HardMediaController.SetOnStartCallBack(CallOnPlayStart);
                HardMediaController.SetOnEndCallBack(OnPlayEnd);
                HardMediaController.SetErrorCallBack(OnPlayError);
                HardMediaController.SetOnSeekComplateCallBack(OnSeekComplate);
                HardMediaController.SetInfoCallBack(OnInfoCallBack);
            }
            _startPlay = true;

            // ShowScreen also turns on the bottom-panel handling in LocalPanoScreen.Update.
            LocalPanoScreen.Instance.ShowScreen(_is3D);
            using (AndroidJavaClass jc_main = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo_main = jc_main.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                DebugHelper.Log("disMissSplash ");
                // Calls the Android activity's disMissSplash instance method.
                jo_main.Call("disMissSplash");
            }
        }

        public int GetCurrentPosition()
        {
            return ControlPanel.MediaController.GetSeekPosition();
        }

        private void OnBackCallback(bool isToVR)
        {
            // Back quits with isEnd false, so history keeps the current position and does not
            // reset to 0.
            Quit(false,isToVR);
            ControlPanel.OnPlayEnd();
        }

        private void Quit(bool isEnd,bool isToVR=false)
        {
            //记录位置
            LocalPanoVideoPlayer.Instance.position = ControlPanel.GetCurrentPosition();
            ControlPanel.MediaController.Stop();
            LocalPanoVideoPlayer.Instance.isToVR = isToVR;
            // End is reported before QuitCallback, after isToVR is set on the player. So a VR
            // handoff sends only report 8, and a normal end sends 7 and 8.
            ChangeStatus(VideoPlayerControlStatus.End);

            if (QuitCallback != null)
            {
                QuitCallback(isEnd,isToVR);
            }
        }

        private void OnContinueCallback()
        {
           
            // The true flag stops the callback, so resuming after a pause does not send a second
            // type 2 report.
            ChangeStatus(VideoPlayerControlStatus.Playing, true);
        }

        private void OnPauseCallback()
        {
            ChangeStatus(VideoPlayerControlStatus.Paused);
        }

        private void CallOnPlayStart()
        {
            // OnPlayStart is queued onto the main thread through Loom instead of running where the
            // player raised the callback.
            Loom.QueueOnMainThread(OnPlayStart);
        }

        private void OnPlayStart()
        {
            DebugHelper.Log("play start:" + _playUrl);

            ChangeStatus(VideoPlayerControlStatus.Playing);
            ControlPanel.OnPlayStart();
        }

        private void OnPlayEnd()
        {
            DebugHelper.Log("play end:" + _playUrl);

            ControlPanel.OnPlayEnd();
            // A natural end quits with isEnd true, so the saved history playtime is 0.
            Quit(true);
        }

        private void OnPlayError(int i, int k)
        {
            DebugHelper.Log(string.Format("play error:{0}, i:{1}, k:{2}", _playUrl, i, k));

            if (!IsSoftPlay)
            {
                // A hard-player error reruns StartPlay in soft mode with the same start time. The
                // next Update then reports Started again, which makes LocalPanoVideoPlayer re-read
                // IsSoftPlay.
                StartPlay(_title, _quality, _playUrl, _is3D, _startTime, true);
            }
            else
            {
                ChangeStatus(VideoPlayerControlStatus.Failed);
            }
        }

        private void OnSeekComplate()
        {
            // Playback resumes as soon as a seek completes.
            ControlPanel.Continue();
        }

        private void OnInfoCallBack(int i, object obj)
        {

        }

        private void ChangeStatus(VideoPlayerControlStatus status, bool flag = false)
        {
            DebugHelper.Log(string.Format("{2},status changed:{0}----->{1}", _status, status, _playUrl));
            _status = status;
            // When flag is true, only _status is updated and listeners are not told.
            if (!flag && ChangeStatusCallback != null)
            {
                ChangeStatusCallback(status);
            }
        }

        /// <summary>
        /// Remote buttons are forwarded to TelvafenInput. The release handlers below have empty
        /// bodies.
        /// </summary>
        public override void OnOkButtonClick()
        {
            TelvafenInput.OnOkButtonClick();
        }

        public override void OnBackButtonClick()
        {
            TelvafenInput.OnBackButtonClick();
        }

        public override void OnUpButtonClick()
        {
            TelvafenInput.OnUpButtonClick();
        }

        public override void OnDownButtonClick()
        {
            TelvafenInput.OnDownButtonClick();
        }

        public override void OnLeftButtonClick()
        {
            TelvafenInput.OnLeftButtonClick();
        }

        public override void OnRightButtonClick()
        {
            TelvafenInput.OnRightButtonClick();
        }

        public override void OnLeftButtonUp()
        {

        }

        public override void OnRightButtonUp()
        {

        }

        public override void OnUpButtonPressUp()
        {

        }

        public override void OnDownButtonPressUp()
        {

        }

        public override void OnOkButtonPressUp()
        {

        }
    } 
}
