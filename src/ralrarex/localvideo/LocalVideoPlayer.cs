/*
 * Plays a local or online video in a window, working with the Android activity through
 * AndroidJavaClass calls and with the player through callbacks wired in Awake. StartLocalPlay
 * fills the video fields and asks the activity for saved history. The activity answers through the
 * LocalHistoryCallback event, which sets the resume position and raises _StartPlay. The next
 * Update then starts playback once the online check passes. StartFlyPlay skips the history lookup
 * and raises _StartPlay at once, while status changes send report logs and feed CheckStuck, and
 * Quit saves history and decides where to go next.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using LitJson;

using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalVideoPlayer : WinBase
    {
        public VideoPlayerManager m_VideoPlayer;
		
		/// <summary>
		/// Set in Awake and never cleared, so Instance keeps the last awakened player even after it
		/// is destroyed.
		/// </summary>
		private static LocalVideoPlayer _instance;
		public static LocalVideoPlayer Instance { get { return _instance; } }
		
		private string _VideoName = string.Empty;
		private string _VideoPath = string.Empty;
		/// <summary>
		/// Reset to false on each start; it only becomes true when the saved history reports is3d
		/// as "1".
		/// </summary>
		private bool _VideoIs3D = false;
		private string _VideoSize = string.Empty;
		/// <summary>
		/// Resume position passed to StartPlay; zero unless LocalHistoryCallback supplies a saved
		/// playtime.
		/// </summary>
		private int _startPoistion = 0;
        /// <summary>
        /// Time.time in seconds, taken when the player enters Preparing; reports 2 and 8 measure
        /// elapsed time from it.
        /// </summary>
        private float _playStartTime = 0f;
		/// <summary>
		/// "1" for online sources and "0" otherwise; it gates the network check, stuck detection,
		/// the loading tip and error handling.
		/// </summary>
		private string _Online = "0";
        private float _movieTime = 0f;
		/// <summary>
		/// Decoder choice passed to StartPlay and mapped to the report's jm value; online playback
		/// forces it to 0.
		/// </summary>
		private int decodeType = 0;
        private bool _IsSoft = false;
        /// <summary>
        /// pagetype sent with every report except type 8, chosen from the play type when playback
        /// starts.
        /// </summary>
        private string _fromPage = string.Empty;

        /// <summary>
        /// Kept so OnDestroy can detach both event subscriptions.
        /// </summary>
        private ISubject subLocalHistoryCallback;
        private ISubject subNetWorkChangeCallback;

        public OnlineVideoPlayerErrorWindow ErrorWindow;
		public OnlineVideoPlayerNetworkTipWindow TipWindow;
        public GameObject LoadingTip;
        public VideoPlayerSetting PlayerSetting;
		
        public int DecodeType { get { return decodeType; } set { decodeType = value; } }

        /// <summary>
        /// Stores the instance, subscribes to the activity's events and routes the player window's
        /// and dialogs' callbacks into this class; m_VideoPlayer, ErrorWindow and TipWindow must be
        /// assigned before the object wakes.
        /// </summary>
        private void Awake()
        {
            _instance = this;

            // This event is the second half of StartLocalPlay: it delivers the requested history
            // and triggers the actual start.
            subLocalHistoryCallback = EventManager.Instance.Attach("LocalHistoryCallback", LocalHistoryCallback);
            subNetWorkChangeCallback = EventManager.Instance.Attach("NetWorkChangeCallback", NetWorkChangeCallback);
			
            m_VideoPlayer.m_PlayerWindow.BackCallback = OnBackCallback;
			m_VideoPlayer.m_PlayerWindow.MenuCallback = OnMenuCallback;
			m_VideoPlayer.m_PlayerWindow.LockCallback = OnLockCallback;
			m_VideoPlayer.m_PlayerWindow.ReviewCallback = OnReviewCallback;
			
			m_VideoPlayer.m_PlayerWindow.VideoEndCallback = VideoEndCallback;
			m_VideoPlayer.m_PlayerWindow.VideoErrorCallback = VideoErrorCallback;
			m_VideoPlayer.m_PlayerWindow.VideoSeekEndCallback = VideoSeekEndCallback;
			m_VideoPlayer.m_PlayerWindow.VideoStartCallback = VideoStartCallback;
			m_VideoPlayer.m_PlayerWindow.ChangeStatusCallback = ChangeStatue;
			m_VideoPlayer.m_PlayerWindow.VideoInfoCallback = VideoInfoCallback;
			
			ErrorWindow.StopCallback = StopCallback;
			ErrorWindow.RetryCallback = RetryCallback;
			TipWindow.StopCallback = StopCallback;
			TipWindow.ContinueCallback = OnTipWindowContinueCallback;
        }
		
		void OnEnable()
		{
		}
		
		/// <summary>
		/// Restores scene brightness whenever the player window is disabled.
		/// </summary>
		void OnDisable()
		{
            Services.GlobalService.InitSceneBrightness();
		}
		
		/// <summary>
		/// Detaches both subscriptions so the event manager stops calling into a destroyed object.
		/// </summary>
		private void OnDestroy()
        {
            if (subLocalHistoryCallback != null)
            {
                subLocalHistoryCallback.Deatch();
            }
            if (subNetWorkChangeCallback != null)
            {
                subNetWorkChangeCallback.Deatch();
            }
        }

        /// <summary>
        /// Resets the UI before each start: it hides the settings, error, tip and subtitle windows
        /// and hooks the settings close action to OnSetingCloseCallback.
        /// </summary>
        private void InitPlay()
        {
            PlayerSetting.gameObject.SetActive(false);
            PlayerSetting.InitVideoControl();
            PlayerSetting.OnMenuCallback = OnSetingCloseCallback;
            ErrorWindow.Hide();
            TipWindow.Hide();
            if (subTitleWin.Instance != null)
            {
                subTitleWin.Instance.Visiable = false;
            }
        }

        /// <summary>
        /// Consumes the _StartPlay flag once, so playback starts on the frame after a start request
        /// or history reply. When an online video fails the network check, playback is not started,
        /// but the settings play mode is still updated.
        /// </summary>
        private void Update()
        {
            if (_StartPlay)
            {
                _StartPlay = false;
                DebugHelper.Log("StartLocalPlay is3d" + _VideoIs3D + " _startPoistion " + _startPoistion);
                if (CheckOnline())
                {
                    if (subTitleWin.Instance != null)
                    {
                        // Clears subtitles left from a previous video before the new one starts.
                        subTitleWin.Instance.Clear();
                    }
                    m_VideoPlayer.StartPlay(_VideoName, string.Empty, _VideoPath, _VideoIs3D, _startPoistion, _IsSoft, decodeType);
                }
                PlayerSetting.SetPlayMode(_VideoIs3D);
            }
        }

        /// <summary>
        /// Starts without a history lookup: soft decoding with decodeType 0, treated as online,
        /// from position 0, with the jump objects hidden. It sends report 1 and sets _StartPlay so
        /// the next Update begins playback.
        /// </summary>
        public void StartFlyPlay(string path, string videoName)
        {
            InitPlay();
            for (int i = 0; i < jumpList.Count; i++)
            {
                jumpList[i].SetActive(false);
            }
            Debug.LogWarning("StartFlyPlay " + path);
            // Only OutSideFly uses "u_localfly"; any other play type is tagged "D_flyvideo".
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly)
            {
                _fromPage = "u_localfly";
            }
            else
            {
                _fromPage = "D_flyvideo";
            }
            _IsSoft = true;
            decodeType = 0;
            _VideoPath = path;
            _VideoIs3D = false;
            _VideoName = videoName;
            _VideoSize = "0";
            _startPoistion = 0;
            _Online = "1";

            m_VideoPlayer.gameObject.SetActive(true);
            ReportLog(1);
            _StartPlay = true;
        }
		
		/// <summary>
		/// Prepares a local or online video and requests its saved history. Playback does not start
		/// here, because _StartPlay is cleared and waits for LocalHistoryCallback to set it. The
		/// is3d argument is not applied; 3D mode comes only from history.
		/// </summary>
		public void StartLocalPlay(string path, string videoName, string is3d, string bytesize, string online = "0")
		{
            DebugHelper.Log("StartLocalPlay is3d" + is3d + " online " + online);
            InitPlay();
            // Jump objects are hidden for streamed playback and shown for every other play type.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                for (int i = 0; i < jumpList.Count; i++)
                {
                    jumpList[i].SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < jumpList.Count; i++)
                {
                    jumpList[i].SetActive(true);
                }
            }
            // For OutSideLocal the page is "u_localphone" only when LocalVideoJumpLogic.Type is
            // "1"; otherwise it becomes "D_localvideo".
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal)
            {
                _fromPage = "u_localphone";
                if (LocalVideoJumpLogic.Type != "1")
                {
                    _fromPage = "D_localvideo";
                }
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                _fromPage = "u_localphone";
            }
            else
            {
                _fromPage = "D_localvideo";
            }
            // A PlayerType other than null or "-1" on an OutSideLocal start is a decoder chosen by
            // the caller and is parsed directly; otherwise the activity decides from the path and
            // size. A non-numeric value makes int.Parse throw.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                 && LocalVideoJumpLogic.PlayerType != null
                 && LocalVideoJumpLogic.PlayerType != "-1")
            {
                DecodeType = int.Parse(LocalVideoJumpLogic.PlayerType);
            }
            else
            {
                DecodeType = GetDecodeType(path, bytesize);
            }
            if (path != null)
            {
                if (path.StartsWith("rstp://") || path.StartsWith("qstp://") || path.StartsWith("http://"))
                {
                    online = "1";
                }
            }
            // Online sources always use soft decoding with decoder 0, overriding whatever was
            // chosen above.
            if (online == "1")
            {
                _IsSoft = true;
                DecodeType = 0;
            }

            _Online = online;
            _VideoPath = path;
            _VideoIs3D = false;
            _VideoName = videoName;
            _VideoSize = bytesize;
            _startPoistion = 0;

            // The reply arrives later through the LocalHistoryCallback event.
            GetLocalHistory(path);
            m_VideoPlayer.gameObject.SetActive(true);

            // Start report 1 is skipped when the decoder was fixed by PlayerType.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                 && LocalVideoJumpLogic.PlayerType != null
                 && LocalVideoJumpLogic.PlayerType != "-1")
            {
            }
            else
            {
                ReportLog(1);
            }

            // Clearing the flag stops a pending start from an earlier request from firing before
            // this path's history reply arrives.
            _StartPlay = false;
        }

        /// <summary>
        /// Asks the current activity, through its static getLocalHistory, to look up saved progress
        /// for the path; nothing comes back from this call itself.
        /// </summary>
        private void GetLocalHistory(string strPath)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    Debug.LogWarning("getLocalHistory " + strPath);
                    jo.CallStatic("getLocalHistory", strPath);
                }
            }
        }

        //判断是否为系统播放器播放
        private bool IsSoftPlayer(string strUrl, string bytesize)
        {
            // The activity answers "true" when the system player is needed, which maps to false
            // here; any other reply maps to true.
            string strIsNeedSystem = "true";
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    Debug.LogWarning("localVideoIsNeedSystemPlay");
                    strIsNeedSystem = jo.CallStatic<string>("localVideoIsNeedSystemPlay", strUrl, bytesize);
                }
            }
            bool ret = true;
            if (strIsNeedSystem == "true")
            {
                ret = false;
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Sends the same activity query as IsSoftPlayer but parses the reply as a decoder number;
        /// a reply that is not an integer makes int.Parse throw.
        /// </summary>
        private int GetDecodeType(string strUrl, string bytesize)
        {
            string strDecodeType = "0";
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    DebugHelper.LogWarning("localVideoIsNeedSystemPlay");
                    strDecodeType = jo.CallStatic<string>("localVideoIsNeedSystemPlay", strUrl, bytesize);
                }
            }
            return int.Parse(strDecodeType);
        }
		
		
        /// <summary>
        /// Builds the key/value list for one VideoPlayer report and sends it through GlobalService.
        /// Type 1 is sent when a play is requested, 2 on the Start status, 3 on failures, and 7 and
        /// 8 when playback ends; the type selects which extra fields are added.
        /// </summary>
        private void ReportLog(byte type)
        {
            // No report is sent while changeDecode is set on the player window, so a decoder
            // switch is not counted as a new start or end.
            if (_VideoPath == null || m_VideoPlayer.m_PlayerWindow.changeDecode)
            {
                return;
            }
            DebugHelper.Log("ReportLog type = " + type);
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            // Type 8 always reports the page as "D_localplay" instead of _fromPage.
            if (type == 8)
            {
                list.Add(new KeyValuePair<string, string>("pagetype", "D_localplay"));
            }
            else
            {
                list.Add(new KeyValuePair<string, string>("pagetype", _fromPage));
            }
            list.Add(new KeyValuePair<string, string>("type", type.ToString()));
            if (type == 7)
            {
                string strTime = "0";
                // Type 7 uses the Unix millisecond start time the activity stored during
                // Preparing. A stored 1000000 and a current 1065000 give 65000 / 1000 = 65
                // seconds; a null or empty value sends an empty utime3.
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        strTime = jo.CallStatic<string>("getLocalPlayStartTime");
                    }
                }

                if (strTime != null && strTime != string.Empty)
                {
                    int movietime = (int)((getTime() - long.Parse(strTime)) / 1000);
                    DebugHelper.Log("movieTime=" + movietime);
                    list.Add(new KeyValuePair<string, string>("utime3", movietime.ToString()));
                }
                else
                {
                    list.Add(new KeyValuePair<string, string>("utime3", string.Empty));
                }
            }
            else if (type == 8)
            {
                // Truncated seconds of Time.time since Preparing; for example, 12.3 to 75.9 gives
                // 63.
                int time = (int)(Time.time - _playStartTime);
                list.Add(new KeyValuePair<string, string>("utime3", time.ToString()));
                list.Add(new KeyValuePair<string, string>("localmode", "0"));
            }
            list.Add(new KeyValuePair<string, string>("title", _VideoName));
            // Text after the last dot, so "clip.mkv" gives "mkv"; a name without a dot yields the
            // whole name because LastIndexOf returns -1.
            string local_format = _VideoName.Substring(_VideoName.LastIndexOf(".") + 1);
            list.Add(new KeyValuePair<string, string>("local_format", local_format));
            // Milliseconds from Preparing to Start; for example, 1.25 seconds gives 1250.
            if (type == 2)
            {
                int vv = (int)((Time.time - _playStartTime) * 1000);
                list.Add(new KeyValuePair<string, string>("ltime", vv.ToString()));

            }
            string jm;
            // Maps decodeType to the report code: 0 to "1", 1 to "2", 3 to "4", and any other
            // value, such as 2, to "3".
            if (decodeType == 0)
            {
                jm = "1";
            }
            else if (decodeType == 1)
            {
                jm = "2";
            }
            else if(decodeType == 3)
            {
                jm = "4";
            }
            else
            {
                jm = "3";
            }
            list.Add(new KeyValuePair<string, string>("jm", jm));

            // localid is "1" when CheckVideoType returns 2 or 3 for an outside or fly-screen play
            // type, "2" for streaming, and "0" otherwise.
            int type2 = LocalVideoService.Instance.CheckVideoType(LocalVideoJumpLogic.CurrentPlayerUrl);
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.FlyScreen
                || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly)
            {
                if (type2 == 2 || type2 == 3)
                {
                    list.Add(new KeyValuePair<string, string>("localid", "1"));
                }
                else
                {
                    list.Add(new KeyValuePair<string, string>("localid", "0"));
                }
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                //添加推流播放批报
                list.Add(new KeyValuePair<string, string>("localid", "2"));
            }
            else
            {
                list.Add(new KeyValuePair<string, string>("localid", "0"));
            }

            // localfrom is "2" for OutSideLocal when the start was external or Localfrom is "2",
            // "3" for streaming, and "1" otherwise.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                && (LocalVideoJumpLogic.IsExternal || LocalVideoJumpLogic.Localfrom.Equals("2")))
            {
                list.Add(new KeyValuePair<string, string>("localfrom", "2"));
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                //添加推流播放批报
                list.Add(new KeyValuePair<string, string>("localfrom", "3"));
            }
            else
            {
                list.Add(new KeyValuePair<string, string>("localfrom", "1"));
            }

            Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.VideoPlayer, list);
        }

        /// <summary>
        /// Receives the activity's reply as a JSON string in param[0], where the text "null" means
        /// no history. A record sets the resume position from playtime and 3D mode from is3d.
        /// _StartPlay is then raised whether or not a record was found, so Update begins playback,
        /// from 0 when nothing was found.
        /// </summary>
        private void LocalHistoryCallback(params object[] param)
        {
            bool bResult = true;
            if (param.Length <= 0)
            {
                bResult = false;
            }
            string ret = param[0].ToString();
            if (ret == "null")
            {
                bResult = false;
            }

            int playtime = 0;
            if (bResult)
            {
                JsonData data = JsonMapper.ToObject(ret);
                string name = data["name"].ToString();
                string path = data["path"].ToString();
                string is3d = data["is3d"].ToString();
                // playtime must parse as an integer, or int.Parse throws.
                playtime = int.Parse(data["playtime"].ToString());
                _VideoIs3D = is3d == "1" ? true : false;
            }

            _startPoistion = playtime;
            _StartPlay = true;
            DebugHelper.Log("LocalHistoryCallback is3d = " + _VideoIs3D.ToString() + " playtime = " + playtime);
        }
		
		/// <summary>
		/// Back from the player window quits; isEnd true saves history with position 0, so the next
		/// start begins at the beginning.
		/// </summary>
		private void OnBackCallback(bool isEnd)
		{
			Debug.LogWarning("OnBackCallback");
			Quit(isEnd);
		}
		
		private void OnLockCallback(bool isLock)
		{
		}
		private void OnReviewCallback()
		{
		}
		
		/// <summary>
		/// Ignored while the error or tip window is open or subtitles are showing. Otherwise it
		/// shows or hides the settings panel and gives input to the player only while settings are
		/// hidden.
		/// </summary>
		private void OnMenuCallback(bool isShow)
		{
			if(ErrorWindow.gameObject.activeInHierarchy || TipWindow.gameObject.activeInHierarchy)
			{
			}
			else
			{
                if(subTitleWin.Instance != null
                    && subTitleWin.Instance.Visiable)
                {
                    return;
                }

                if (!isShow)
				{
                    PlayerSetting.gameObject.SetActive(false);
                    m_VideoPlayer.IsSelected = true;
				}
				else
				{
                    PlayerSetting.gameObject.SetActive(true);
                    m_VideoPlayer.IsSelected = false;
				}
			}
		}

        //701：开始缓冲

        //702：缓冲结束

        //703：下载速度改变

        //704：开始渲染第一帧·>onprepared回调

        //10100：进度错误

        // 10200：播放出错
		
		private void VideoInfoCallback(int i, object obj)
        {
			// Handled only for online video, following the code list above: 701 and 703 show the
			// loading tip, 702 and 704 hide it, and other codes are ignored.
			Loom.QueueOnMainThread(() =>
            {
				if(_Online == "1")
				{
					switch(i)
					{
					case 701:
					case 703:
						ShowLoadingTip(true);
						break;
                    case 702:
                    case 704:
						ShowLoadingTip(false);
						break;
					}
				}
            }
            );
		}

        private void VideoErrorCallback(int i, int iCodeExtra)
		{
			// Only playback error 10200 on an online video opens the error window; every other
			// case is left alone here.
			Loom.QueueOnMainThread(() =>
            {
                if (_Online == "1" && i == 10200)
                {
                    ShowErrorWindow();
                }
            }
            );
		}
		
		private void VideoEndCallback()
		{
			Debug.LogWarning("VideoEndCallback");
			// Reaching the end quits through the player window with isEnd true.
			m_VideoPlayer.m_PlayerWindow.Quit(true);
		}
		
		private void VideoStartCallback()
		{
		}
		
		private void VideoSeekEndCallback()
		{
		}
		
		/// <summary>
		/// Shared with CheckStuck, which compares them each second to detect stalled playback.
		/// </summary>
		VideoPlayStatus _status;
		float _stuckStartTime;
		int _stuckPosition;
		private void ChangeStatue(VideoPlayStatus status)
		{
			// Every status change restarts the stuck timer from the start position before reacting
			// to the new status.
			_stuckPosition = _startPoistion;
			_stuckStartTime = Time.time;
			_status = status;
			switch (status)
            {
                case VideoPlayStatus.None:
					// None marks the end of playback: with a VR jump only report 8 is sent,
					// otherwise 7 and then 8.
					if(m_VideoPlayer.m_PlayerWindow.TelvafenControlPanel.IsJumpVR ||
						m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR)
					{
                        ReportLog(8);
					}
					else
					{
	                    ReportLog(7);
	                    ReportLog(8);
                    }
                    break;
                case VideoPlayStatus.Start:
                    ShowLoadingTip(true);
                    // Copies the decoder actually in use from the window, so later reports and
                    // retries use it.
                    _IsSoft = m_VideoPlayer.m_PlayerWindow.IsSoftPlay;
                    decodeType = m_VideoPlayer.m_PlayerWindow.decodeType;
                    // When PlayerType fixes the decoder, report 2 is sent only for external
                    // starts.
                    if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                        && LocalVideoJumpLogic.PlayerType != null
                        && LocalVideoJumpLogic.PlayerType != "-1")
                    {

                        if (LocalVideoJumpLogic.IsExternal)
                        {
                            ReportLog(2);
                        }
                    }
                    else
                    {
                        ReportLog(2);
                    }
                    VideoPlayerSetting.Instance.UpdateDecodeFont();
                    break;
                case VideoPlayStatus.HistoryReady:
                    break;
                case VideoPlayStatus.LoadingDetail:
                    break;
                case VideoPlayStatus.LoadDetailFailed:
                    ReportLog(3);
                    break;
                case VideoPlayStatus.Preparing:
                    ShowLoadingTip(true);
                    OnPreparing();
                    // The base for report 2's ltime and report 8's utime3.
                    _playStartTime = Time.time;
                    if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                         && LocalVideoJumpLogic.PlayerType != null
                         && LocalVideoJumpLogic.PlayerType != "-1")
                    {

                    }
                    else
                    {
                        // Stores the current Unix milliseconds in the activity so report 7 can
                        // read them back; this is skipped when PlayerType fixes the decoder.
                        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                        {
                            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                            {
                                jo.CallStatic("setLocalPlayStartTime", getTime().ToString());
                            }
                        }
                    }
                    break;
                case VideoPlayStatus.Playing:
                    break;
                case VideoPlayStatus.Failed:
                    ReportLog(3);
                    type = 0;
                    break;
                case VideoPlayStatus.Paused:
                    break;
                case VideoPlayStatus.End:
                    type = 0;
                    break;
            }
		}
		
		/// <summary>
		/// Local video always passes. Online video starts the once-a-second CheckStuck timer and
		/// returns the network check result, which decides whether Update starts playback.
		/// </summary>
		private bool CheckOnline()
		{
			if(_Online == "1")
			{
				InvokeRepeating("CheckStuck", 0, 1);
				return CheckNetwork();
			}
			return true;
		}
		
		private void OnPreparing()
		{
		}
		
		private bool CheckNetwork()
		{
			// No network shows the error window and fails; any other status goes to
			// OnNetworkStatusChanged.
			NetworkStatus status = Services.GlobalService.GetNetworkStatus();
			if(status == NetworkStatus.NoneOrUnknown)
			{
				ShowErrorWindow();
				return false;
			}
			return OnNetworkStatusChanged(status);
		}
		
		private void NetWorkChangeCallback(params object[] param)
		{
			string data = param[0].ToString();
			// For online video, a network change reruns the check, which pauses and prompts on any
			// status other than Wi-Fi or Unknown.
			CheckOnline();

		}
		
		private bool OnNetworkStatusChanged(NetworkStatus networkStatus)
		{
			DebugHelper.Log(string.Format("net work changed:{0}----------", networkStatus));
			// Wi-Fi and Unknown allow playback; any other status pauses and opens the tip window
			// so the user can choose to continue or stop.
			switch(networkStatus)
			{
			case NetworkStatus.Unknown:
			case NetworkStatus.Wifi:
				return true;
			default:
				m_VideoPlayer.m_PlayerWindow.Pause(false);
				ShowNetworkTipWindow();
				return false;
			}
		}
		
		/// <summary>
		/// Pauses and takes input from the player first. If the tip window is selected it stops
		/// there, so the tip keeps focus and the error window stays hidden; otherwise it closes the
		/// menu, hides the info panel and shows the error window in place of the loading tip.
		/// </summary>
		private void ShowErrorWindow()
		{
			m_VideoPlayer.IsSelected = false;
			m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.IsCanShowBaseInfo = false;
			m_VideoPlayer.m_PlayerWindow.Pause(false);
            if (TipWindow.Selected)
            {
                return;
            }
			if(m_VideoPlayer.m_PlayerWindow.ControlPanel.IsShowingMenu)
            {
				m_VideoPlayer.m_PlayerWindow.ControlPanel.ToggleMenu();
			}
			m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.HideBasicInfoNow();
			ErrorWindow.Show();
			ShowLoadingTip(false);
		}
		/// <summary>
		/// Uses the same preparation as ShowErrorWindow, but the tip window replaces an already
		/// open error window.
		/// </summary>
		private void ShowNetworkTipWindow()
		{
			m_VideoPlayer.IsSelected = false;
			m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.IsCanShowBaseInfo = false;
			m_VideoPlayer.m_PlayerWindow.Pause(false);
			if (m_VideoPlayer.m_PlayerWindow.ControlPanel.IsShowingMenu)
            {
				m_VideoPlayer.m_PlayerWindow.ControlPanel.ToggleMenu();
			}
			m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.HideBasicInfoNow();
			if(ErrorWindow.gameObject.activeInHierarchy)
			{
				ErrorWindow.Hide();
			}
			TipWindow.Show();
			ShowLoadingTip(false);
		}
		
		/// <summary>
		/// The tip appears only for online video with neither dialog open; every other case hides
		/// it.
		/// </summary>
		private void ShowLoadingTip(bool show)
		{
			if(!show)
			{
				m_VideoPlayer.m_PlayerWindow.CurControlPanel.InfoPanel.HidLoadingTip();
			}
			else if(_Online == "1")
			{
                DebugHelper.Log("Show LoadingTip");
				 if(ErrorWindow.gameObject.activeInHierarchy ||
				 	TipWindow.gameObject.activeInHierarchy)
	            {
	                m_VideoPlayer.m_PlayerWindow.CurControlPanel.InfoPanel.HidLoadingTip();
	                return;
	            }
				m_VideoPlayer.m_PlayerWindow.CurControlPanel.InfoPanel.ShowLoadingTip(string.Empty);
			}
			else
			{
				m_VideoPlayer.m_PlayerWindow.CurControlPanel.InfoPanel.HidLoadingTip();
			}
		}

		//退出播放，保存历史
		private void Quit(bool isEnd = true)
		{
			// Stops stuck detection before leaving, then saves history and routes to the next
			// screen.
			CancelInvoke("CheckStuck");
			
			// Taken from the settings panel's current 3D mode, not from _VideoIs3D.
			string is3d = "0";
			if(PlayerSetting.m_bIs3DMode)
			{
				is3d = "1";
			}
			Debug.LogWarning("isEnd " + isEnd.ToString());
            string s;
            if (isEnd)
            {
                // Example record: {"path":"/v/a.mp4", "name":"a.mp4", "is3d":0, "playtime":0},
                // with the same fields LocalHistoryCallback reads back.
                s = "{\"path\":\"" + _VideoPath + "\", \"name\":\"" + _VideoName + "\", \"is3d\":" + is3d + ", \"playtime\":" + 0 + "}";
            }
            else
            {
                s = "{\"path\":\"" + _VideoPath + "\", \"name\":\"" + _VideoName + "\", \"is3d\":" + is3d + ", \"playtime\":" + m_VideoPlayer.m_PlayerWindow.GetCurrentPosition() + "}";
            }
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					DebugHelper.Log("saveLocalHistory " + s);
					jo.CallStatic("saveLocalHistory", s);
				}
			}

            int type;
            // 1 unless LocalVideoJumpLogic.Type is "1"; it decides the switch to Local below and
            // is passed to goToLocalPlayActivity.
            if (LocalVideoJumpLogic.Type != "1")
            {
                type = 1;
            }
            else
            {
                type = 0;
            }

            if (type == 1)
            {
                // Outside and streaming plays that quit with type 1 become Local, so the branch
                // below returns to the local list instead of calling GlobalService.Quit;
                // isOutToLocal records the switch.
                if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly
                    || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                    || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
                {
                    LocalVideoJumpLogic.VideoPlayType = VideoPlayType.Local;
                    isOutToLocal = true;
                }
            }

            LocalVideoJumpLogic.VideoSubIndex = "-1";
            // Without a VR jump, outside and streaming plays call GlobalService.Quit, Local
            // returns to the local_list window and FlyScreen returns to fly_screen.
            DebugHelper.Log("LocalVideoJumpLogic.VideoPlayType =" + LocalVideoJumpLogic.VideoPlayType);
            //添加推流播放批报
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly
                || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal
                || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                if (m_VideoPlayer.m_PlayerWindow.TelvafenControlPanel.IsJumpVR 
					|| m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR)
                {
                    DebugHelper.Log("m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR=" + m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR);
                }
                else
                {
                    Services.GlobalService.Quit();
                }
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.Local)
            {
                if (m_VideoPlayer.m_PlayerWindow.TelvafenControlPanel.IsJumpVR 
					|| m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR)
                {
                    DebugHelper.Log("m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR1=" + m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR);
                }
                else
                {
                    LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.local_list;
                }
            }
            else if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.FlyScreen)
            {
                if (m_VideoPlayer.m_PlayerWindow.TelvafenControlPanel.IsJumpVR 
					|| m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR)
                {
                    DebugHelper.Log("m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR2=" + m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR);
                }
                else
                {
                    LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.fly_screen;
                }
            }
			
			// A VR jump clears both jump flags, sends a jump click report and passes the path,
			// type, SubCurrentIndex, name, PlayerType and Localfrom to the activity's
			// goToLocalPlayActivity before quitting.
			if(m_VideoPlayer.m_PlayerWindow.TelvafenControlPanel.IsJumpVR 
				|| m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR)
			{
				m_VideoPlayer.m_PlayerWindow.TelvafenControlPanel.IsJumpVR = false;
				m_VideoPlayer.m_PlayerWindow.HeadControlPanel.IsJumpVR = false;
				ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.Click,"pagetype", "D_localplay",
                        "clicktype", "jump", "title", _VideoName);
				
				using (AndroidJavaClass jc2 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using (AndroidJavaObject jo2 = jc2.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						DebugHelper.Log("goToLocalPlayActivity " + _VideoPath);
						DebugHelper.Log("PlayerSetting.SubCurrentIndex " + PlayerSetting.SubCurrentIndex);
						DebugHelper.Log("LocalVideoJumpLogic.Type " + LocalVideoJumpLogic.Type);
						
						jo2.CallStatic("goToLocalPlayActivity", _VideoPath, type, PlayerSetting.SubCurrentIndex, _VideoName, LocalVideoJumpLogic.PlayerType, 0,LocalVideoJumpLogic.Localfrom);
					}
				}
				DebugHelper.Log("goToLocalPlayActivity " + _VideoPath);
				// With PlayerType back at "-1", the next start no longer treats the decoder as
				// fixed.
				LocalVideoJumpLogic.PlayerType = "-1";
	            Services.GlobalService.Quit();
				
			}
        }

        /// <summary>
        /// With Bluetooth input connected or head control off, closing settings goes through the
        /// player's menu button; with head control and no Bluetooth, it toggles the head control
        /// panel's menu.
        /// </summary>
        private void OnSetingCloseCallback()
        {
            if (PTInputManager.isConnectBlueTooth)
            {
                m_VideoPlayer.OnMenuButtonClick();
            }
            else
            {
                if (PlayerData.HeadControl)
                {
                    m_VideoPlayer.m_PlayerWindow.HeadControlPanel.ToggleMenu();
                }
                else
                {
                    m_VideoPlayer.OnMenuButtonClick();
                }
            }
        }

        public override bool OnMenuButtonClick()
        {
            // Menu presses on this window go to the player, which supplies the handled result.
            return m_VideoPlayer.OnMenuButtonClick();
        }

        /// <summary>
        /// Restarts the same video at the window's current position with the last recorded decoder,
        /// and returns input and info display to the player.
        /// </summary>
        private void RetryCallback()
        {
            m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.IsCanShowBaseInfo = true;
            m_VideoPlayer.IsSelected = true;
            m_VideoPlayer.StartPlay(_VideoName, _VideoPath, _VideoPath, _VideoIs3D, m_VideoPlayer.m_PlayerWindow.GetCurrentPosition(), _IsSoft,decodeType);
		}
		
		/// <summary>
		/// Restores input and info display and leaves through the player window's Back.
		/// </summary>
		private void StopCallback()
		{
			m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.IsCanShowBaseInfo = true;
            m_VideoPlayer.IsSelected = true;
            m_VideoPlayer.m_PlayerWindow.Back();
		}
		
		/// <summary>
		/// Continuing after the network tip resumes from the current position, the same way as
		/// RetryCallback.
		/// </summary>
		private void OnTipWindowContinueCallback()
		{
			m_VideoPlayer.m_PlayerWindow.ControlPanel.InfoPanel.IsCanShowBaseInfo = true;
            m_VideoPlayer.IsSelected = true;
            m_VideoPlayer.StartPlay(_VideoName, _VideoPath, _VideoPath, _VideoIs3D, m_VideoPlayer.m_PlayerWindow.GetCurrentPosition(), _IsSoft, decodeType);
		}
		
		/// <summary>
		/// Runs every second for online video. While Playing, a position unchanged for more than 60
		/// seconds opens the error window; while Preparing or LoadingDetail, more than 90 seconds
		/// since the last status change does, for example a change at 10.0 fires after 100.0. The
		/// timer is reset after each error so the window is not reopened every second.
		/// </summary>
		private void CheckStuck()
		{
			if(_status == VideoPlayStatus.Playing)
			{
				int curTime = m_VideoPlayer.m_PlayerWindow.GetCurrentPosition();
				if(curTime != _stuckPosition)
				{
					_stuckPosition = curTime;
					_stuckStartTime = Time.time;
				}
				else if(Time.time - _stuckStartTime > 60)
				{
					ShowErrorWindow();
					_stuckStartTime = Time.time;
				}
			}
			else if(_status == VideoPlayStatus.Preparing || _status == VideoPlayStatus.LoadingDetail)
			{
				if(Time.time - _stuckStartTime > 90)
				{
					ShowErrorWindow();
					_stuckStartTime = Time.time;
				}
			}
		}
		/// <summary>
        /// 全局bool值，是否已经跳转到本地播放器
        /// </summary>
        public bool isOutToLocal = false;

        /// <summary>
        /// Objects hidden for fly and streaming starts and shown for other local starts.
        /// </summary>
        public List<GameObject> jumpList = new List<GameObject>();

        /// <summary>
        /// Milliseconds since the Unix epoch: a tick is 100 ns, so dividing by 10000 gives
        /// milliseconds, for example 650000 ticks gives 65.
        /// </summary>
        public long getTime()
        {
            DateTime d1 = new DateTime(1970, 1, 1);
            DateTime d2 = DateTime.UtcNow;
            TimeSpan ts = new TimeSpan(d2.Ticks - d1.Ticks);
            long time = ts.Ticks / 10000;
            return time;
        }

        /// <summary>
        /// Hand-off flag from a start request or history reply to Update.
        /// </summary>
        private bool _StartPlay = false;
        /// <summary>
        /// Reset to 0 only in ChangeStatue; Quit declares a local of the same name that hides it.
        /// </summary>
        private int type;
	}
}
