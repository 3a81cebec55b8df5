/*
 * Runs one local panorama playback session as a window. StartLocalPlay records the file, picks
 * soft or hard playback and requests history; the answer comes back through the
 * "LocalHistoryCallback" event, which sets the resume point and starts PlayerWindow.
 * PlayerWindow's status changes lead to ReportLog calls that send analytics. Its quit requests
 * save history and then quit the app, return to the local list or hand off to an Android activity.
 * Remote-control button events are forwarded to PlayerWindow.
 */
using UnityEngine;
using EvrotixSDK;
using LitJson;
namespace ralrarex.localvideo
{
    public class LocalPanoVideoPlayer : WinBase
    {
        /// <summary>
        /// Set in Awake and never cleared, so Instance is null only before Awake runs.
        /// </summary>
        private static LocalPanoVideoPlayer _instance;
        public static LocalPanoVideoPlayer Instance
        {
            get
            {
                return _instance;
            }
        }
        public LocalPanoVideoPlayerWindow PlayerWindow;
        private bool _isSoft;
        private string _name;
        private string _path;
        private bool _is3D;
        private string _size;
        private int _startPoistion;

        private float _playStartTime;
        private string _fromPage;
        private float _movieTime;
        /// <summary>
        /// The subscription handle is kept so OnDestroy can detach it.
        /// </summary>
        private ISubject _subLocalHistoryCallback;

        /**随影带入vr模式
     */
        public bool isToVR = false;
        /**播放位置
         */
        public int position = 0;

        void Awake()
        {
            _instance = this;
            PlayerWindow.QuitCallback = OnQuitCallback;
            PlayerWindow.ChangeStatusCallback = OnControlPanelStatusChanged;
            _subLocalHistoryCallback = EventManager.Instance.Attach("LocalHistoryCallback", LoadHistoryCallback);
        }

        void OnEnable()
        {
            // View lock is forced off while playing. OnDisable turns it back on only if
            // PlayerData's stored preference asks for it.
            SceneInitializer.Instance.SetViewLock(false, false);
            SceneInitializer.Instance.KeepViewLockSetting = true;
        }

        void OnDisable()
        {
            Services.GlobalService.InitSceneBrightness();
            SceneInitializer.Instance.KeepViewLockSetting = false;
            if (PlayerData.GetViewLock())
                SceneInitializer.Instance.SetViewLock(true, false);
        }


        void OnDestroy()
        {
            if (_subLocalHistoryCallback != null)
            {
                _subLocalHistoryCallback.Deatch();
            }
        }

        public void StartLocalPlay(string path,string videoName, bool is3D,string size)
        {

            gameObject.SetActive(true);

            // _fromPage becomes the pagetype of every report except type 8.
            if (LocalVideoJumpLogic.VideoPlayType== VideoPlayType.OutSideLocal||
                LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia
                ) {
                _fromPage = "u_localphone";
            } else {
                _fromPage = "D_localvideo";
            }

            // The soft player is used whenever LocalVideoService says not to use the hard one for
            // this path and size.
            _isSoft = !LocalVideoService.Instance.UseHardMideaPlayer(path,size);


            _path = path;
            // _is3D starts false. LoadHistoryCallback passes it to PlayerWindow, and
            // OnQuitCallback writes it as is3d.
            _is3D = false;
            _name = videoName;
            _size = size;

            // Playback continues in LoadHistoryCallback, which is subscribed in Awake to the
            // "LocalHistoryCallback" event.
            LocalVideoService.Instance.LoadHistory(path);


            // Outside-local launches with a PlayerType other than "-1" skip this type 1 report.
            // The same test also skips the Android start time and the type 2 report.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal && LocalVideoJumpLogic.PlayerType != null && !LocalVideoJumpLogic.PlayerType.Equals("-1"))
            {

            }
            else {
                ReportLog(1);
            }

        }

        /**获取当前时间戳
         * @return 当前时间戳
         */
        public long getTime()
        {
            System.DateTime startTime = new System.DateTime(1970, 1, 1);
            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds since 1970-01-01.
            long timeStampes = (System.DateTime.UtcNow.Ticks - startTime.Ticks) / 10000;
            return timeStampes;
        }


        private void LoadHistoryCallback(params object[] param)
        {
            // Events that arrive while this window is inactive are ignored.
            if (!gameObject.activeSelf)
                return;
            bool hasData = param.Length > 0;
            // No argument, or the literal text "null", means no history, so playback starts at 0.
            // Otherwise the "playtime" field is parsed with int.Parse, which throws if it is not
            // an integer.
            var jsData = hasData ? param[0].ToString() : "null";
            if (jsData == "null") hasData = false;
            int startposition = 0;
            if (hasData)
            {
                JsonData jd = JsonMapper.ToObject(jsData);
                startposition = int.Parse(jd["playtime"].ToString());
            }
            _startPoistion = startposition;
            // Game time in seconds. ReportLog uses it for ltime (type 2) and for utime3 (type 8).
            _playStartTime = Time.time;

            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal && LocalVideoJumpLogic.PlayerType != null && !LocalVideoJumpLogic.PlayerType.Equals("-1"))
            {

            }
            else {
                using (AndroidJavaClass jc_main = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo_main = jc_main.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Stores the start time in milliseconds on the Android side. ReportLog type 7
                    // reads it back through getLocalPlayStartTime.
                    jo_main.CallStatic("setLocalPlayStartTime", new object[] { getTime().ToString() });
                }
            }

            PlayerWindow.StartPlay(_name, string.Empty, _path, _is3D, _startPoistion, _isSoft);
        }

        private void OnControlPanelStatusChanged(VideoPlayerControlStatus status)
        {
            switch (status)
            {
                case VideoPlayerControlStatus.Started:
                    // PlayerWindow restarts in soft mode after a hard-player error and then
                    // reports Started again. Re-reading the mode here keeps the jm report field
                    // accurate.
                    _isSoft = PlayerWindow.IsSoftPlay;
                    break;
                case VideoPlayerControlStatus.Playing:
                    if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal && LocalVideoJumpLogic.PlayerType != null && !LocalVideoJumpLogic.PlayerType.Equals("-1"))
                    {

                    }
                    else
                    {
                        ReportLog(2);
                    }
                    break;
                case VideoPlayerControlStatus.Failed:
                    ReportLog(3);
                    break;
                case VideoPlayerControlStatus.End:
                    // A VR handoff reports only type 8 and clears the flag. A normal end reports
                    // type 7 and then type 8.
                    if (isToVR)
                    {
                        isToVR = false;
                        ReportLog(8);
                    }
                    else
                    {
                        ReportLog(7);
                        ReportLog(8);
                    }
                    break;
            }
        }

        private void OnQuitCallback(bool isEnd = true, bool isToVR = false)
        {
            // When isEnd is true, history saves playtime 0 so the next open starts from the
            // beginning. Otherwise it saves the position set by PlayerWindow; for example, a
            // position of 120000 is written as "playtime":120000.
            this.isToVR = isToVR;
            string history;
            int is3D = (_is3D ? 1 : 0);
            DebugHelper.Log("isEnd=" + isEnd + "PlayerWindow.GetCurrentPosition ()" + position + "");
            if (isEnd)
            {
                history = "{\"path\":\"" + _path + "\", \"name\":\"" + _name + "\", \"is3d\":" + is3D + ", \"playtime\":" + 0 + "}";
            }
            else
            {
                history = "{\"path\":\"" + _path + "\", \"name\":\"" + _name + "\", \"is3d\":" + is3D + ", \"playtime\":" + position + "}";
            }
            LocalVideoService.Instance.SaveHistory(history);

            // Type "1" gives 0, and any other Type gives 1. With 1, the outside launch types
            // collapse to Local. So with Type "2" and OutSideFly, a quit without VR sets the
            // window to local_list instead of quitting the app.
            int intToVr = LocalVideoJumpLogic.Type.Equals("1") ? 0 : 1;
            if (intToVr == 1)
            {
                if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal ||
                    LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia
                    )
                    LocalVideoJumpLogic.VideoPlayType = VideoPlayType.Local;
            }

            // Outside and streaming launches quit the whole app unless they are handing off to VR.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal ||
                 LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia
                )
            {
                if (!isToVR)
                {
                    Services.GlobalService.Quit();
                }
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.Local)
            {
                if (!isToVR)
                    LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.local_list;
            }

            DebugHelper.Log("isToVR=" + isToVR);
            if (isToVR)
            {
                // The handoff reports the jump, launches the Android local-play activity with
                // path, intToVr, name and Localfrom, then quits.
                ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.JUMPTOVRMODE, "pagetype", "D_localplay", "clicktype", "jump", "title", _name);
                using (AndroidJavaClass jc_main = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo_main = jc_main.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo_main.CallStatic("goToLocalPlayActivity", _path, intToVr, 0, _name, "1", 1, LocalVideoJumpLogic.Localfrom);
                    DebugHelper.Log("goToLocalPlayActivity");
                }
                Services.GlobalService.Quit();
            }
        }

        /// <summary>
        /// Builds the key-value list for a VRSDK_LOCAL_PLAY report. Types sent from here are 1
        /// (start request), 2 (playing), 3 (failed), 7 and 8 (end). It does nothing before
        /// StartLocalPlay has set a path.
        /// </summary>
        private void ReportLog(byte type)
        {
            DebugHelper.Log("ReportLog = " + type);
            if (_path == null)
            {
                return;
            }
            System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> reportProperties = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
            if (type == 8)
            {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("pagetype", "D_localplay"));
            }
            else
            {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("pagetype", _fromPage));
            }

            reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("type", type.ToString()));
            if (type == 7)
            {
                //utime3
                string str = "0";
                using (AndroidJavaClass jc_main = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo_main = jc_main.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    str = jo_main.CallStatic<string>("getLocalPlayStartTime");
                }
                // Milliseconds elapsed since the stored start, turned into whole seconds. A start
                // of 1000000 and a now of 1045500 give 45.
                int elapsedSeconds = (int)((getTime() - long.Parse(str.ToString())) / 1000);
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("utime3", elapsedSeconds.ToString()));
            }
            else if (type == 8)
            {
                // Whole seconds of game time since the history callback, truncated.
                int elapsedSeconds = (int)(Time.time - _playStartTime);

                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("utime3", elapsedSeconds.ToString()));
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localmode", "1"));
            }

            reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("title", _name));

            // Text after the last dot, so "clip.mp4" gives "mp4". With no dot, LastIndexOf gives
            // -1, and +1 yields the whole name.
            string format = _name.Substring(_name.LastIndexOf(".", System.StringComparison.Ordinal) + 1);
            reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("local_format", format));

            if (type == 2)
            {
                // Load time in milliseconds. A 1.25 s gap gives 1250.
                int loadTime = (int)((Time.time - _playStartTime) * 1000);
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("ltime", loadTime.ToString()));
            }
            string mode = _isSoft ? "1" : "2";
            reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("jm", mode));

            int localtype = LocalVideoService.Instance.CheckVideoType(LocalVideoJumpLogic.CurrentPlayerUrl);

            DebugHelper.Log("LocalVideoJumpLogic.VideoPlayType=" + LocalVideoJumpLogic.VideoPlayType);
            // localid is 1 for outside types when CheckVideoType returns 2 or 3, and 0 for other
            // results. Streaming gets 2, and every other play type gets 1.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.FlyScreen
                || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly)
            {
                DebugHelper.Log("OutSide"+ localtype);
                if (localtype == 2 || localtype == 3)
                {
                    reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localid", "1"));
                }
                else
                {
                    reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localid", "0"));

                }

            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localid", "2"));
            }
            else
            {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localid", "1"));

            }
            // localfrom is 2 for outside-local launches that are external or have Localfrom "2", 3
            // for streaming, and 1 otherwise.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal && (LocalVideoJumpLogic.IsExternal || LocalVideoJumpLogic.Localfrom.Equals("2")))
            {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localfrom", "2"));
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia) {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localfrom", "3"));
            }
            else
            {
                reportProperties.Add(new System.Collections.Generic.KeyValuePair<string, string>("localfrom", "1"));
            }
            Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.VRSDK_LOCAL_PLAY, reportProperties);
        }

        /// <summary>
        /// Each button override forwards to the matching PlayerWindow handler and returns true.
        /// </summary>
        public override bool OnOkButtonClick()
        {
            PlayerWindow.OnOkButtonClick();
            return true;
        }

        public override bool OnBackButtonClick()
        {
            PlayerWindow.OnBackButtonClick();
            return true;
        }

        public override bool OnMenuButtonClick()
        {
            PlayerWindow.OnMenuButtonClick();
            return true;
        }

        public override bool OnUpButtonClick()
        {
            PlayerWindow.OnUpButtonClick();
            return true;
        }

        public override bool OnDownButtonClick()
        {
            PlayerWindow.OnDownButtonClick();
            return true;
        }

        public override bool OnRightButtonClick()
        {
            PlayerWindow.OnRightButtonClick();
            return true;
        }

        public override bool OnLeftButtonClick()
        {
            PlayerWindow.OnLeftButtonClick();
            return true;
        }

        /// <summary>
        /// Release events go to the window's Up and PressUp handlers, which have empty bodies in
        /// LocalPanoVideoPlayerWindow.
        /// </summary>
        public override bool OnRightButtonUpClick()
        {
            PlayerWindow.OnRightButtonUp();
            return true;
        }

        public override bool OnLeftButtonUpClick()
        {
            PlayerWindow.OnLeftButtonUp();
            return true;
        }

        public override bool OnUpButtonPressUp()
        {
            PlayerWindow.OnUpButtonPressUp();
            return true;
        }

        public override bool OnDownUpButtonPressUp()
        {
            PlayerWindow.OnDownButtonPressUp();
            return true;
        }

        public override bool OnOkButtonPressUp()
        {
            PlayerWindow.OnOkButtonPressUp();
            return true;
        }
    } 
}
