/*
 * Drives one player window through four kinds of playback: on-demand video, live rooms, partner
 * live and partner video. Each Show entry point sets the shared play mode, resets the first-play
 * and report flags and shows the window. On-demand play then runs PrepareData, OnHistoryReady,
 * OnDetailReady, StartPlay and PlayMovie. Live play runs LiveRefreshSteam, OnLiveSteamInfo and
 * PlayLive, or goes through the P2P proxy and OnP2PState. Callbacks wired in Awake feed events
 * back, and ChangeStatus sets the static status, resets the stall timer and drives loading tips
 * and reports. Repeating CheckStuck or CheckLiveStuck timers raise the retry dialog, and Quit
 * cancels them, saves history and reports the exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// Unity component that owns the playback session. Most of its state is per instance, but
    /// _status and _currentSet are static, so their values carry over between sessions and are
    /// readable by other code.
    /// </summary>
    public class OnlineVideoPlayerWindow : MonoBehaviour {

        /// <summary>
        /// Each Awake overwrites this, so when two windows exist the one that woke last is the one
        /// returned.
        /// </summary>
        public static OnlineVideoPlayerWindow Instance
        {
            get; private set;
        }

        /// <summary>
        /// Awake dereferences this reference and its panels before doing anything else, so it must
        /// be assigned before the component wakes.
        /// </summary>
        public OLVideoPlayerWindow PlayerWindow;
        //控制面板上的Control类，控制声音音量
        private int _maxVolume;
        private int _currentVolume;

        /// <summary>
        /// Holds the movie id for on-demand play and the room id in live modes. OnDetailReady and
        /// OnScaneInfo drop any detail whose Id differs from it, and LiveRefreshSteam sends it as
        /// the room to query.
        /// </summary>
        private int _movieId;
        //视频详情
        private OnlineVideoDetail _detail;
        //清晰度
        private string _currentQuality;
        //集数
        private static int? _currentSet;
        //播放记录
        private OnlineVideoPlayHistory _history;
        /// <summary>
        /// Null until a detail is passed to a Show method or arrives from the detail service. Other
        /// code reads the current detail through this property.
        /// </summary>
        public OnlineVideoDetail Detail { get { return _detail; } }

        private float _theaterModeLerpPercentage;

        private bool _isDark;

        private PlayerMessage _playerMessage;

        public OnlineVideoPlayerSettingsWindow SettingsWindow;

        //是否第一次播放
        private bool _firstPlay;
        /// <summary>
        /// Set by NetWorkStop when the mobile-network question opens, and cleared by CheckNetwork
        /// and NetWorkReTry. While it is set, StartPlay updates the status, quality and set index
        /// but returns before any player or proxy starts.
        /// </summary>
        private bool _NetWorkStop;
        //报表相关
        private bool _isFirstVideo;
        /// <summary>
        /// Timestamp taken when a Show method runs. ReportLog type 2 subtracts it from the current
        /// timestamp to report the loading time as ltime.
        /// </summary>
        private long _FirstShowTime;
        /// <summary>
        /// Origin page passed to Show. ReportLog sends it as frompage and compares it with the
        /// history page value to choose the pagetype.
        /// </summary>
        private string _fromPage;
        /// <summary>
        /// Time.time of the first Start status after a Show. The exit report (type 7) rounds the
        /// seconds elapsed since then into utime3.
        /// </summary>
        private float _playStartTime;
        /// <summary>
        /// Seconds watched in the current segment, computed by UpdateMovieTime as (position − start
        /// position) / 1000. For example, a position of 95000 ms with a start of 35000 ms gives
        /// 60.0.
        /// </summary>
        private float _movieTime;
        //开始播放的位置，用于计算看了多长时间
        private int _startPoistion;

        //直播流地址
        private LiveSteamInfo _LiveSteam;

        //直播流上次刷新的时间
        private float _livePollTime;

        private bool RequestQuit;

        [HideInInspector]
        public IMediaController MediaController;
        /// <summary>
        /// Written only by ChangeStatus in this class. The static property lets other code read the
        /// play state without a reference to the window.
        /// </summary>
        private static OLVideoPlayStatus _status;
        public static OLVideoPlayStatus Status { get { return _status; } }

        /// <summary>
        /// Backed by a static field, so it keeps the last index after the window closes. StartPlay
        /// stores the clamped index actually played. ChangeSet, ChangeQuality, SavePlayHistory,
        /// OnPlayEnd and the retry paths read .Value, so they depend on StartPlay having stored a
        /// set first.
        /// </summary>
        public static int? CurrentSet { get { return _currentSet; } }

        /// <summary>
        /// Gets a value indicating whether this instance is animating background.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is animating background; otherwise, <c>false</c>.
        /// </value>
        public bool IsAnimatingBackground { get; private set; }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        void Awake()
        {
            // Instance is assigned before any callback is wired.
            Instance = this;

            // Each ChangeSetCallback assignment picks the overload whose parameter matches that
            // delegate's type: the bool overload means next or previous, and the int overload
            // means a target set.
            PlayerWindow.HeadControlPanel.ChangeSetCallback = ChangeSetCallback;

            PlayerWindow.MenuCallback = OnMenuCallback;

            //默认播放退出回调
            PlayerWindow.BackCallback = Quit;

            PlayerWindow.PauseCallback = OnPauseCallback;

            PlayerWindow.ContinueCallback = OnContinueCallback;

            //播放状态改变
            PlayerWindow.ChangeStatusCallback = ChangeStatus;


            SettingsWindow.SwitchTheaterModeCallback = SwitchTheaterModeCallback;

            SettingsWindow.CancelCallback = OnSettingsWindowClosedCallback;

            SettingsWindow.ChangeQualityCallback = ChangeQualityCallback;

            SettingsWindow.ChangeSetCallback = ChangeSetCallback;

            // Start, end, error and info events from the player flow into OnPlayStart, OnPlayEnd,
            // OnPlayError and PlayerStatusChanged.
            PlayerWindow.VideoStartCallback = OnPlayStart;

            PlayerWindow.VideoEndCallback = OnPlayEnd;

            PlayerWindow.VideoErrorCallback = OnPlayError;

            PlayerWindow.VideoInfoCallback = PlayerStatusChanged;


            
            
            // The history handler is added with +=, but the other Android callbacks are plain
            // assignments that replace any handler set earlier. OnDestroy clears only the network
            // callback.
            OnlineVideoAndroidInterface.Instance.PlayHistoryCallback += OnHistoryReady;
            OnlineVideoAndroidInterface.Instance.NetworkStatusChangedCallback = OnNetworkStatusChanged;
            OnlineVideoAndroidInterface.Instance.GetScanInfoCallback = OnScaneInfo;
            OnlineVideoAndroidInterface.Instance.GetLiveSteamInfoCallback = OnLiveSteamInfo;
            OnlineVideoAndroidInterface.Instance.OnP2PState = OnP2PState;
        }

        void Update()
        {
            
        }

        
        void OnDestroy()
        {

            // Only the network callback is detached, and only when the Android interface instance
            // still exists at teardown.
            if (OnlineVideoAndroidInterface.Instance != null)
            {
                OnlineVideoAndroidInterface.Instance.NetworkStatusChangedCallback = null;
            }
        }

        void OnApplicationPause(bool paused)
        {
            // When the app is paused, progress is saved as not finished, so the history keeps the
            // current position.
            if (paused)
            {
                SavePlayHistory(false);
            }
        }

        //切换直播和点播的模式
        private void SetPlayMode(PLAY_MODE mode)
        {
            // CurPlayMode is the shared flag behind most branches in this class. LiveMode and the
            // control panel are refreshed from it right away, so the controls match the new mode
            // before anything plays.
            OLPlayerData.CurPlayMode = mode;
            PlayerWindow.LiveMode = OLPlayerData.IsLivePlayMode;
            PlayerWindow.UpdateControlPanel();
        }

        public void Show(int movieId, string fromPage, int? setIndex = null)
        {
            SetPlayMode(PLAY_MODE.PlayVideo);
            //转圈时不显示进度条
            PlayerWindow.CurrentSeekPos = 0;
            // _firstPlay lets ChangeStatus(Start) record _playStartTime once per Show.
            // _isFirstVideo lets only the first Playing or Failed status send report 2 or 3.
            _firstPlay = true;
            _isFirstVideo = true;
            _FirstShowTime = DateUtil.getTimeStamp();
            PlayerWindow.Show();
            PlayerWindow.ControlPanel.Show(false, false, false);
            // No detail is passed here. In normal mode PrepareData fetches the history and then
            // the detail. In scan mode the null detail goes straight to OnDetailReady, which sets
            // LoadDetailFailed and opens the retry dialog.
            PrepareData(movieId,null, setIndex, fromPage);
        }
        //播放直播
        public void ShowLive(int roomId)
        {
            // In live modes _movieId carries the room id, which LiveRefreshSteam sends to the
            // stream service.
            _movieId = roomId;
            SetPlayMode(PLAY_MODE.playLive);
            // A forced refresh clears the held stream, so the next OnLiveSteamInfo starts
            // playback, and it sets status to LoadingDetail with the loading tip.
            LiveRefreshSteam(true);
            //转圈时不显示进度条
            PlayerWindow.CurrentSeekPos = 0;
            _firstPlay = true;
            _isFirstVideo = true;
            _FirstShowTime = DateUtil.getTimeStamp();
            PlayerWindow.Show();
            PlayerWindow.OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
            CheckNetwork();
            // Polls once a second starting now, and Quit's CancelInvoke stops it. Live sessions do
            // not go through PrepareData, so only the live stall check runs.
            InvokeRepeating("CheckLiveStuck", 0.0f, 1.0f);
            _livePollTime = Time.time;
            SettingsWindow.CanSwitchTheaterMode = true;
            // Report type 1 marks the start of a play session.
            ReportLog(1);
        }

        //表演者直播
        public void ShowPartnerLive(LiveSteamInfo steam)
        {

            _movieId = steam.RoomId;
            SetPlayMode(PLAY_MODE.partnerLive);

            // Partner modes initialise the P2P service up front, and Quit releases it through
            // P2PUnInit.
            IP2PServices.Instance.P2PInit();

            //转圈时不显示进度条
            PlayerWindow.CurrentSeekPos = 0;
            _firstPlay = true;
            _isFirstVideo = true;
            _FirstShowTime = DateUtil.getTimeStamp();
            PlayerWindow.Show();
            PlayerWindow.OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
            CheckNetwork();
            InvokeRepeating("CheckLiveStuck", 0.0f, 1.0f);
            _livePollTime = Time.time;
            SettingsWindow.CanSwitchTheaterMode = true;

            PlayerWindow.ControlPanel.InfoPanel.UpdateTitle(null, null);
            // Clearing the held stream makes OnLiveSteamInfo treat the passed stream as new and
            // start it straight away.
            _LiveSteam = null;
            OnLiveSteamInfo(steam);

            ReportLog(1);

            // A stream that has a URL but is not flagged 3D shows a title tip saying that playback
            // continues in 2D.
            if (!steam.Is3D && !string.IsNullOrEmpty(steam.SteamUrl))
            {
                PlayerWindow.ControlPanel.InfoPanel.ShowTitleTips("3D片源获取失败，你可以在2D状态下继续观看");
            }
        }
    
        //表演者点播
        public void ShowPartnerVideo(OnlineVideoDetail detail) 
        {

            SetPlayMode(PLAY_MODE.partnerVideo);
           
            _movieId = detail.Id;
            //转圈时不显示进度条
            PlayerWindow.CurrentSeekPos = 0;

            IP2PServices.Instance.P2PInit();

            _firstPlay = true;
            _isFirstVideo = true;
            _FirstShowTime = DateUtil.getTimeStamp();
            // History is cleared, so OnDetailReady starts set 0 at position 0 instead of using an
            // earlier video's progress.
            _history = null;
            PlayerWindow.Show();
            PlayerWindow.ControlPanel.Show(false, false, false);

            // The detail is passed directly with set 0. Partner video mode makes PrepareData skip
            // the history request and call OnDetailReady at once.
            PrepareData(detail.Id, detail, 0, "changba");

            if (detail.Is3D == 0 && !string.IsNullOrEmpty(detail.PlayUrl))
            {
                PlayerWindow.ControlPanel.InfoPanel.ShowTitleTips("3D片源获取失败，你可以在2D状态下继续观看");
            }
        }

        //直接进入播放
        public void Show(OnlineVideoDetail detail, int? setIndex,string fromPage)
        {
            SetPlayMode(PLAY_MODE.PlayVideo);
            PlayerWindow.CurrentSeekPos = 0;

            _firstPlay = true;
            _isFirstVideo = true;
            _FirstShowTime = DateUtil.getTimeStamp();
            PlayerWindow.Show();
            PlayerWindow.ControlPanel.Show(false,false,false);
            // PlayVideo mode still requests the history first. OnHistoryReady then finds _detail
            // already set, skips the detail request and continues with it.
            PrepareData(detail.Id, detail, setIndex, fromPage);
        }

        private void PrepareData(int movieId, OnlineVideoDetail detail, int? setIndex, string fromPage)
        {
            PlayerWindow.ControlPanel.InfoPanel.UpdateTitle(null, null);
            // LoadingDetail shows the loading tip and resets the stall timer that CheckStuck
            // measures against.
            ChangeStatus(OLVideoPlayStatus.LoadingDetail);
            PlayerWindow.OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
            _movieId = movieId;
            // Storing the possibly null detail and the requested set here lets OnHistoryReady
            // decide whether a detail request is needed and whether the history matches the set
            // asked for.
            _detail = detail;
            _currentSet = setIndex;
            _fromPage = fromPage;

            CheckNetwork();
            SettingsWindow.CanSwitchTheaterMode = true;
            // Scan and partner-video modes never request history, and the held detail goes
            // straight to OnDetailReady.
            if (OLPlayerData.ScanPlayMode || OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                OnDetailReady(_detail);
            }
            else
            {
                //加载播放历史，如果没有播放历史，播放历史返回空 
                OLServices.OnlineVideoService.GetPlayHistory(_movieId);
            }
            // CheckStuck starts after the request is issued. Its 90 s loading timeout counts from
            // the LoadingDetail status set above, or from whatever status OnDetailReady reached if
            // it ran synchronously.
            InvokeRepeating("CheckStuck", 0.0f, 1.0f);
        }

        private void CheckNetwork()
        {
            // The flag is cleared first, so an earlier mobile-network stop does not block
            // StartPlay in this session.
            _NetWorkStop = false;
            NetworkStatus networkStatus = Services.GlobalService.GetNetworkStatus();
            if(networkStatus == NetworkStatus.NotReachable)
            {
                // No connection opens the retry dialog. Any other status goes to
                // OnNetworkStatusChanged: Wifi and Unknown pass, and other statuses raise the
                // mobile-data question, which sets _NetWorkStop again.
                ShowErrorWindow();
            }
            else
            {
                OnNetworkStatusChanged(networkStatus);
            }
        }

        private void OnLiveSteamInfo(LiveSteamInfo steam)
        {
            // A null stream, a RoomStatus of 2 or more, or an empty URL ends the live session with
            // a prompt.
            if (steam == null || steam.RoomStatus >= 2  || string.IsNullOrEmpty(steam.SteamUrl))
            {
                OnLiveRoomErrorExit();
                return;
            }
            // Playback restarts only for a new room or a changed URL. A periodic refresh that
            // returns the same stream leaves the current player running.
            if (_LiveSteam == null || steam.RoomId != _LiveSteam.RoomId
                || !steam.SteamUrl.Equals(_LiveSteam.SteamUrl))
            {

                //_LiveSteam == null  强制刷新信息

                _LiveSteam = steam;
                //玩家自己能获取到的流
                if (_LiveSteam.SteamUrl.StartsWith("rtmp://"))
                {
                    PlayLive(_LiveSteam.SteamUrl);
                }
                else
                {
                    IP2PServices.Instance.InitProxy(_LiveSteam.SteamUrl);
                }

            }
            
        }
        //获取直播信息失败
        private void OnLiveRoomErrorExit()
        {
            // Playback is paused and the tip cleared even when a message box is already open; only
            // the new prompt is skipped in that case.
            Pause();
            PlayerWindow.ControlPanel.InfoPanel.ShowTip(null);
            if (MessageBox.Current != null)
            {
                return;
            }
            string msg = "获取资源失败，请退出后再试";
            //表演者
            if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive )
            {
                // Partner live shows a different prompt text from ordinary live rooms.
                msg = "主播已表演结束，还有更多主播等着你哦~";
            }
            MessageBox messageBox = MessageBox.ShowPromptMessage(msg);
            // Closing the prompt runs StopCallback, which reselects the player box and backs out
            // through the control panel.
            messageBox.CloseCallback = StopCallback;
            // The box is parented under this window, moved to local z 6400 and scaled 5.4, the
            // same placement ShowErrorWindow and ShowNetworkTipWindow use.
            messageBox.transform.parent = transform;
            Vector3 temp = messageBox.transform.localPosition;
            temp.z = 6400;
            messageBox.transform.localPosition = temp;
            messageBox.transform.localScale = new Vector3(5.4f, 5.4f, 1);
            // Without head control the OK button takes focus, so it can be pressed without
            // pointing at it.
            if (!PlayerData.HeadControl)
            {
                messageBox.OkButton.GotFocus();
            }
        }

        private void OnHistoryReady(OnlineVideoPlayHistory onlineVideoPlayHistory)
        {
            // Replies are dropped while the window is inactive, because the handler stays
            // subscribed for the object's whole life.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            _history = onlineVideoPlayHistory;
            if(_history != null || _detail != null)
            {
                // Runs whenever there is history or a held detail.
                ResetReportStatus();
            }
            // A requested set that differs from the last-played set discards the history. For
            // example, history at set 3 with set 5 requested plays set 5 from 0.
            if (_history != null && _currentSet != null)
            {
                //如果现在的播放历史集数和我们播放的集数不一致，换集播放，忽略上次的播放历史
                if (_currentSet != _history.LastSetIndex)
                {
                    _history = null;
                }

            }
            // Without a held detail, the detail is requested from the service. With one, the set
            // and start time are worked out now.
            if (_detail == null)
            {
                OLServices.OnlineVideoService.LoadOnlineVideoDetail(_movieId);
            }
            else
            {
                OnDetailReady(_detail);
            }
        }

        public void OnDetailReady(OnlineVideoDetail onlineVideoDetail)
        {
            // A null detail sets LoadDetailFailed, which RetryCallback uses to request the detail
            // again.
            if(onlineVideoDetail ==null)
            {
                ChangeStatus(OLVideoPlayStatus.LoadDetailFailed);
                ShowErrorWindow();
                return;
            }
            //收到的视频详情信息，不是现在要播放的视频，忽略。
            //切换到其他集数的时候会发生
            if (_movieId != onlineVideoDetail.Id)
            {
                return;
            }
            // CleanUpAlbums then fills gaps in each album's set list before a set is chosen, so
            // lower-quality albums can still play sets they lack.
            _detail = onlineVideoDetail;
            //补全各清晰度缺失的分集信息
            CleanUpAlbums();
            //计算开始播放的集数和开始的时间
            int setIndex = 0;
            // Worked cases, with Total 5 and no requested set: history at set 2 with 600000 ms of
            // an 1800 s episode plays set 2 from 600000 ms. The same set finished at 1800000 ms
            // plays set 3 from 0. Set 4 finished plays set 0 from 0.
            int startTime = 0;
            if (_history != null)
            {
                if (_currentSet != null)
                {
                    //从分集界面进入
                    setIndex = _currentSet.Value;
                    // LastPlayProgress is stored in milliseconds and VideoDuration in whole
                    // seconds, hence the divide by 1000. Only an exact match counts as finished;
                    // SavePlayHistory(true) writes the full duration so the two line up, for
                    // example a 1800.4 s episode saved at end gives 1800400 / 1000 == 1800.
                    if (_history.LastPlayProgress / 1000 == _history.VideoDuration)
                    {
                        //如果通过历史记录进入，并且上次已经看完了
                        startTime = 0;
                    }
                    else
                    {
                        //分集界面进入，从历史记录中看上次播放的位置
                        startTime = _history.LastPlayProgress;
                    }
                }
                else
                {
                    if (_history.LastPlayProgress / 1000 == _history.VideoDuration)
                    {
                        //如果通过历史记录进入，并且上次已经看完了
                        if (_history.LastSetIndex + 1 < _detail.Total)
                        {
                            setIndex = _history.LastSetIndex + 1;
                            startTime = 0;
                        }
                        else
                        {
                            setIndex = 0;
                            startTime = 0;
                        }
                    }
                    else
                    {
                        //通过历史记录进入，从历史记录中看上次播放的集数
                        setIndex = _history.LastSetIndex;
                        //从历史记录中看上次播放的位置
                        startTime = _history.LastPlayProgress;
                    }
                }
            }
            else
            {
                // With no history, the requested set (or 0) starts from the beginning.
                if(_currentSet != null)
                {
                    setIndex = _currentSet.Value;
                }
            }

             // HistoryReady sends report 1 when history or a detail exists. StartPlay then moves
             // the status on to Preparing.
             ChangeStatus(OLVideoPlayStatus.HistoryReady);

            // startTime is in milliseconds and becomes _startPoistion, the position PlayMovie
            // passes to the player.
            StartPlay(setIndex, startTime);
        }

        private void CleanUpAlbums()
        {
            // Albums are looked up by their HdType string. A type that is absent gives null and is
            // skipped as a source.
            AlbumData lowAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "240");
            AlbumData highAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "720");
            AlbumData normalAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "480");
            AlbumData superAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "1080");
            // For each album and each set index below Total, a missing entry is appended from the
            // first of the 720, 480, 1080 and 240 albums that has that set. For example, a 480
            // album with 2 sets and Total 4 gets sets 2 and 3 from a 4-set 720 album.
            for (int j = 0; j < _detail.Albums.Count; j++)
            {
                AlbumData album = _detail.Albums[j];
                for (int i = 0; i < _detail.Total; i++)
                {
                    //如果某清晰度缺失当前集数的视频播放信息
                    if (album.VideoDatas.Count <= i)
                    {
                        //依次从720、480、1080、240的片源中补全
                        if (highAlbum != null && highAlbum.SetCount > i)
                        {
                            album.VideoDatas.Add(highAlbum.VideoDatas[i]);
                        }
                        else if (normalAlbum != null && normalAlbum.SetCount > i)
                        {
                            album.VideoDatas.Add(normalAlbum.VideoDatas[i]);
                        }
                        else if (superAlbum != null && superAlbum.SetCount > i)
                        {
                            album.VideoDatas.Add(superAlbum.VideoDatas[i]);
                        }
                        else if (lowAlbum != null && lowAlbum.SetCount > i)
                        {
                            album.VideoDatas.Add(lowAlbum.VideoDatas[i]);
                        }
                    }
                }
            }
        }

        private void SwitchBackgroundColor()
        {
            // While IsAnimatingBackground is true, later calls return without doing anything.
            if (IsAnimatingBackground)
            {
                return;
            }
            IsAnimatingBackground = true;
        }

        //清除报表数据
        private void ResetReportStatus()
        {
        }

        //播放直播
        private void PlayLive(string url)
        {
            // source_3d is 1 for a 3D stream and 0 otherwise, and becomes 2 when a 3D stream plays
            // in partner live mode. PlayMovie uses the same mapping for partner video.
            int source_3d = _LiveSteam.Is3D ? 1 : 0;
            //如果是表演者端，不支持3D信号
            if (source_3d > 0 && OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive)
            {
                source_3d = 2;
            }
            // The online count goes in the slot where PlayMovie passes the quality, and the
            // position slot gets 0.
            PlayerWindow.StartPlay(_LiveSteam.RoomName, _LiveSteam.OnlineNum.ToString(), url, source_3d, 0, false, 3);
            PlayerWindow.SetSelect(true);
            PlayerWindow.ControlPanel.InfoPanel.ShowTitleTips(_LiveSteam.VideoName);
        }

        //刷新直播流信息
       public void LiveRefreshSteam(bool force)
        {
            // force clears the held stream, so the reply restarts playback even when the URL has
            // not changed, and shows loading. Unforced polls restart only when the stream changes,
            // and modes other than the two live ones send no request.
            if (force)
            {
                _LiveSteam = null;
                ChangeStatus(OLVideoPlayStatus.LoadingDetail);
            }
            if (OLPlayerData.CurPlayMode == PLAY_MODE.playLive)
            {
                OLServices.OnlineVideoService.GetLiveSteamInfo(_movieId);
            }
            else if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive)
            {
                OLServices.OnlineVideoService.GetPartnerLiveSteamInfo(_movieId);
            }
    }

        private void OnP2PState(int state, string url)
        {

            // This runs on the P2P side, so all UI work is queued to the main thread through Loom.
            // Any state other than 2 opens the retry dialog, and state 2 plays the url as live or
            // movie by the current mode.
            if (state != 2)
            {
                Loom.QueueOnMainThread(() =>
                {
                    ShowErrorWindow();
                });
                return;
            }
            Loom.QueueOnMainThread(() =>
            {
                if (OLPlayerData.IsLivePlayMode)
                {
                    PlayLive(url);
                }
                else
                {
                    PlayMovie(url);
                }
            });
        }

        //常规一秒检查一下是否卡顿
        private float _stuckStartTime;
        /// <summary>
        /// Last position seen and the time it last changed. ChangeStatus resets both, to the start
        /// position and to now.
        /// </summary>
        private int _stuckPosition;
        /// <summary>
        /// Checks the stuck play.
        /// </summary>
        private void CheckLiveStuck()
        {
            // Runs once a second in live modes. While playing, it tracks the position to hide the
            // loading tip and refreshes the stream every 20 s without forcing. While preparing or
            // loading, more than 60 s without a status change opens the retry dialog.
            float now = Time.time;

            if (_status == OLVideoPlayStatus.Playing)
            {

                int currentPlayPostion = PlayerWindow.ControlPanel.GetCurrentPosition();
                if (currentPlayPostion != _stuckPosition)
                {
                    _stuckPosition = currentPlayPostion;
                    _stuckStartTime = now;

                    ShowLoadingTip(false);

                }
                // For example, with a poll at 0 s the refresh fires on the first tick past 20 s,
                // and _livePollTime restarts from that tick.
                if (now - _livePollTime > 20f)
                    {
                        _livePollTime = Time.time;
                        LiveRefreshSteam(false);
                         
                    }
                    
            }
            //正在加载的过程中，一分钟无响应，
            else if (_status == OLVideoPlayStatus.Preparing || _status == OLVideoPlayStatus.LoadingDetail)
            {
                if(Time.time - _stuckStartTime > 60 )
                {
                    ShowErrorWindow();
                    // The timer restarts after the dialog so it is not raised again on every tick,
                    // and ShowErrorWindow returns early while a box is already open.
                    _stuckStartTime = Time.time;
                }
            }
        }

        /// <summary>
        /// Checks the stuck play.
        /// </summary>
        private void CheckStuck()
        {
            // The on-demand stall check, started by PrepareData. For example, with the position
            // frozen at 42000 ms since t = 10 s, the loading tip appears on the 12 s tick and the
            // retry dialog on the 71 s tick. Loading or preparing for more than 90 s also opens
            // the dialog.
            float now = Time.time;

            if (_status == OLVideoPlayStatus.Playing )
            {
                
                int currentPlayPostion = PlayerWindow.ControlPanel.GetCurrentPosition();
                if (currentPlayPostion != _stuckPosition)
                {
                    _stuckPosition = currentPlayPostion;
                    _stuckStartTime = now;

                    ShowLoadingTip(false);

                }
                else
                {
                    if (_status == OLVideoPlayStatus.Playing && now - _stuckStartTime > 1)
                    {
                        ShowLoadingTip(true);
                    }
                    if(now - _stuckStartTime > 60)
                    {
                        ShowErrorWindow();
                        _stuckStartTime = Time.time;
                    }
                   
                }
            }
            //正在加载的过程中，无响应超时
            else if (_status == OLVideoPlayStatus.Preparing || _status == OLVideoPlayStatus.LoadingDetail)
            {
                if (now - _stuckStartTime > 90)
                {
                    ShowErrorWindow();
                    _stuckStartTime = Time.time;
                }
            }
        }


        private void StartPlay(int setIndex, int startTime) 
        {
            // Scan and partner-video modes play the first album's quality. Otherwise the order is
            // 720, then 480, then 1080, then the first album. For example, albums 240 and 1080
            // only gives 1080.
            if (OLPlayerData.ScanPlayMode || OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                StartPlay(setIndex, startTime, _detail.Albums[0].HdType);
            }
            else
            {
                //从服务器得到视频数据，到这一步之后，视频详情不可能为空。
                if (_detail == null)
                {
                    return;
                }
                AlbumData seletedAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "720");
                if (seletedAlbum == null)
                {
                    seletedAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "480");
                }

                if (seletedAlbum == null)
                {
                    seletedAlbum = _detail.Albums.FirstOrDefault(p => p.HdType == "1080");
                }
                //如果所有的高清都没有，拿第一个列表中的播放地址去播
                if (seletedAlbum == null)
                {
                    seletedAlbum = _detail.Albums[0];
                }

                StartPlay(setIndex, startTime, seletedAlbum.HdType);
            }
        }

        private void StartPlay(int setIndex, int startTime, string quality)
        {
            //从服务器得到视频数据，到这一步之后，视频详情不可能为空。
            if (_detail == null)
            {
                return;
            }
            // Preparing resets the stall timer, so the 90 s loading timeout restarts on every set
            // or quality change.
            ChangeStatus(OLVideoPlayStatus.Preparing);
            _startPoistion = startTime;
            _currentQuality = quality;
            // First throws when no album has this HdType, so quality must be a type taken from
            // _detail.Albums.
            AlbumData playedAlbum = _detail.Albums.First(p => p.HdType == _currentQuality);
            // An index out of range falls back to set 0; for example, set 7 of a 6-set album plays
            // set 0. The clamped index is then stored in _currentSet.
            if (setIndex < 0 || setIndex >= playedAlbum.VideoDatas.Count)
            {
                setIndex = 0;
            }
            _currentSet = setIndex;
            //获取播放地址
            string playUrl = playedAlbum.VideoDatas[setIndex].PlayUrl;
            // Under a mobile-network stop the state is prepared but nothing starts. NetWorkReTry
            // calls StartPlay again after the user accepts.
            if (_NetWorkStop)
            {
                return;
            }
            if (playUrl.StartsWith("qstp://"))
            {
                //如果已经有播放的片源了，先终止当前播放，不然切换界面之后还会继续播放之前的内容。
                PlayerWindow.StopPlayer();
                int initP2pResult = IP2PServices.Instance.InitProxy(playUrl);
                if (initP2pResult < 0)
                {
                    return;
                }
                playUrl = "qstp://";
                PlayMovie(playUrl);
            }
            else if (playUrl.StartsWith("yun://"))
            {
                //如果已经有播放的片源了，先终止当前播放，不然切换界面之后还会继续播放之前的内容。
                PlayerWindow.StopPlayer();
                IP2PServices.Instance.InitProxy(playUrl);
            }
            else
            {
                PlayMovie(playUrl);
            }
           
        }

        /// <summary>
        /// 开始播放视频了
        /// </summary>
        public void PlayMovie(string url)
        {
           
                
            // Reads _detail, _currentQuality, _startPoistion and _currentSet as StartPlay left
            // them, so any url passed in is played with the set and position StartPlay chose.
            int source_3d = _detail.Is3D > 0 ? 1 : 0;
            //如果是表演者端，不支持3D信号
            if (source_3d > 0 && OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                source_3d = 2;
            }
            PlayerWindow.StartPlay(_detail.Name, _currentQuality, url, source_3d, _startPoistion, false, 3);
            PlayerWindow.SetSelect(true);
            // The control panel gets the current set and _detail.Total, with 0 as the set when
            // none has been stored.
            PlayerWindow.ControlPanel.InitSetInfo(_currentSet != null ? _currentSet.Value : 0, _detail.Total);
        }

        private void UpdateMovieTime(){   
            // The result goes negative when the player is behind the start position, for example
            // after seeking backwards.
            _movieTime = (PlayerWindow.GetCurrentPosition() - _startPoistion) / 1000.0f;
        }

        /// <summary>
        /// Changes the set.
        /// </summary>
        /// <param name="setIndex">Index of the set.</param>
        public void ChangeSet(int setIndex)
        {

            // Watched time for the old set is recorded first, then the new set starts from 0 at
            // the same quality.
            UpdateMovieTime();
            StartPlay(setIndex, 0, _currentQuality);

        }

        /// <summary>
        /// Changes the quality.
        /// </summary>
        /// <param name="quality">Quality.</param>
        public void ChangeQuality(string quality)
        {

            // Scan mode asks the service for the new quality's movie info and resumes in
            // OnScaneInfo. Otherwise the same set restarts at the current position, for example
            // set 1 resuming at 125000 ms in the chosen quality.
            UpdateMovieTime();
            int postion = PlayerWindow.ControlPanel.GetCurrentPosition();
            if (OLPlayerData.ScanPlayMode)
            {
                Debug.LogWarning(">scan change" + quality);
                OLServices.OnlineVideoService.GetScaneMovieInfo(_movieId, _currentQuality, quality);
            }
            else
            {
                StartPlay(_currentSet.Value, postion, quality);
            }
        }


        private void OnScaneInfo(OnlineVideoDetail onlineVideoDetail)
        {
            // Replies for another movie id are ignored. A matching reply replaces the detail and
            // resumes at the current position; scan mode makes StartPlay use the first album of
            // the new detail.
            Debug.LogWarning(">scan Info" + onlineVideoDetail.Id);
            if (_movieId != onlineVideoDetail.Id)
            {
                return;
            }
            _detail = onlineVideoDetail;
            UpdateMovieTime();
            int postion = PlayerWindow.ControlPanel.GetCurrentPosition();
            StartPlay(_currentSet.Value, postion);
        }

        /// <summary>
        /// Saves the play history.
        /// </summary>
        /// 
        public void SavePlayHistory(bool isEnd)
        {

            //扫描播放不留历史记录
            if (OLPlayerData.ScanPlayMode)
            {
                return;
            }
            // Nothing is saved when the player reports no duration, when under one second has
            // played (800 ms gives progress 0), or when no detail is held.
            if (PlayerWindow.GetDuration() == 0)
            {
                return;
            }
            int progress = PlayerWindow.GetCurrentPosition() / 1000;
            if (progress < 1)
            {
                return;
            }
            if (_detail == null)
            {
                return;
            }

            if (_history == null)
            {
                // A new record is created only when no history was loaded; otherwise the loaded
                // record is updated in place.
                _history = new OnlineVideoPlayHistory(_detail.Id, _detail.Name, _detail.HPictureUrl);
            }
            AlbumData playedAlbum = _detail.Albums.First(p => p.HdType == _currentQuality);
            //当前页面视频详情的基础信息
            _history.Actors = _detail.Actors;
            _history.Category = _detail.Category;
            _history.Duration = _detail.Duration;
            //设置实际播放的总时间，不是URL中设置的播放总时间
            _history.VideoDuration = PlayerWindow.GetDuration() / 1000;
            _history.Finished = _detail.Finish;
            _history.LastestSet = _detail.LastestSet;
            _history.SetCount = playedAlbum.SetCount;
            _history.Is3D = _detail.Is3D;
            _history.IssueTime = _detail.PlayTime;
            _history.LastPlayDate = DateUtil.NowSec;
            if (isEnd)
            {
                _history.LastPlayProgress = PlayerWindow.GetDuration();
            }
            else
            {
                _history.LastPlayProgress = PlayerWindow.GetCurrentPosition();
            }
            // An index outside the album is saved as set 0.
            if (_currentSet.Value < 0 || _currentSet.Value >= playedAlbum.VideoDatas.Count)
            {
                _history.LastSetIndex = 0;
            }
            else
            {
                _history.LastSetIndex = _currentSet.Value;


                int LastSetIndex = _history.LastSetIndex;
                if (LastSetIndex >= 0 && LastSetIndex < playedAlbum.VideoDatas.Count)
                {
                    _history.PlayUrl = playedAlbum.VideoDatas[LastSetIndex].PlayUrl;
                }

            }        //评分
            _history.Score = _detail.Score;
            _history.Topic = _detail.Topic;
            _history.TypeId = _detail.TypeId;
            _history.VPictureUrl = _detail.PictureUrl;
            //调用Android的接口保存到本地数据库
            OLServices.OnlineVideoService.SavePlayHistory(_history.ToJson());

            //保存一次， OnlineVideoManager 的 PlayHistory也得设置一次
            OnlineVideoManager.Instance.PlayHistory = _history;

        }

     

         /// <summary>
         /// Hides any open message box once playback starts, such as a retry dialog left from a
         /// stall.
         /// </summary>
         private void OnPlayStart()
        {
            if (MessageBox.Current != null)
            {
                MessageBox.Current.Hide();
            }
        }

        /// <summary>
        /// Before the last set, history is saved as finished and ChangeSet for the next set is
        /// queued on the main thread; after the last set the player quits. For example, with Total
        /// 3, set 1 ending plays set 2, and set 2 ending quits.
        /// </summary>
        private void OnPlayEnd()
        {
            //如果播放有结束，说明播放成功了
           
            ChangeStatus(OLVideoPlayStatus.End);
            UpdateMovieTime();
            //最后一集播放完毕退出，如果不是最后一集连续播放
            if (_currentSet.Value < _detail.Total - 1)
            {
                //保存播放历史
                SavePlayHistory(true);
                Loom.QueueOnMainThread(() =>
                {
                    ChangeSet(_currentSet.Value + 1);
                });
            }
            else
            {
                PlayerWindow.Quit(true);
            }
        }

        private void OnPlayError(int i,int k)
        {
            // Only code 10200 is acted on, and both modes open the retry dialog. Other codes get
            // no handling here.
            if (i == 10200)
            {
                if(OLPlayerData.IsLivePlayMode)
                {
                    ShowErrorWindow();
                }
                else
                {
                    ShowErrorWindow();
                }
            }
        }

        void PlayerStatusChanged(int status, object message)
        {
            // Info events from the player are forwarded unchanged to the control panel.
            PlayerWindow.ControlPanel.PlayerStatusChanged(status, message);
        }
        /// <summary>
        /// 网络状态改变
        /// </summary>
        /// <param name="networkStatus">Network status.</param>
        private void OnNetworkStatusChanged(NetworkStatus networkStatus)
        {
            switch(networkStatus)
            {
                case NetworkStatus.Unknown:
                case NetworkStatus.Wifi:
                    //正常播放
                   break;
                // Any status other than Wifi or Unknown pauses playback and asks about mobile
                // data, including NotReachable when it comes through the callback.
                default:
                    Pause();
                    ShowNetworkTipWindow();
                    break;
            }
        }


        //暂停播放
        private void Pause()
        {
            // Pause and Continue go through the control panel, not straight to the player.
            PlayerWindow.ControlPanel.Pause();
        }
        //继续播放
        private void Continue()
        {
            // Continues only from Paused; any other status leaves the player as it is.
            if( _status == OLVideoPlayStatus.Paused)
            PlayerWindow.ControlPanel.Continue();
        }
        /// <summary>
        /// Quits playback.
        /// </summary>
        private void Quit(bool isEnd)
        {
            //退出时将底部退出按钮提示隐藏
            PlayerWindow.ControlPanel.HideAllGuide();
            //退出时，关闭检查播放是否卡顿的处理逻辑
            CancelInvoke();
            // CancelInvoke above stops both stall checks, and P2P is released in every mode.
            IP2PServices.Instance.P2PUnInit();
            //记录退出时播放的时间区间
            UpdateMovieTime();
            //保存播放历史
            SavePlayHistory(isEnd);
            
            // The exit report adds utime3, and it is sent after the history save.
            ReportLog(7);
            //关闭页面
            PlayerWindow.Hide();
            SettingsWindow.Hide();
            //离开新的播放界面，退出头控的时候，解锁界面
            if(PlayerData.HeadControl)
            {
                // With head control, the view lock is released when the player closes.
                SceneInitializer.Instance.SetViewLock(false, true);
            }
            OnlineVideoManager.Instance.ShowViewsWindows();

        }

        /// <summary>
        /// Called when [menu callback].
        /// </summary>
        /// <param name="isShowingMenu">if set to <c>true</c> [is showing menu].</param>
        private void OnMenuCallback(bool isShowingMenu)
        {
            // The menu stays closed for on-demand play until a detail exists, but live mode opens
            // it without one.
            if (_detail == null && ! PlayerWindow.LiveMode)
            {
                isShowingMenu = false;
                return;
            }
            if (isShowingMenu)
            {
                // Scene light goes to 1 when the menu opens and to 0 when it closes. The error and
                // network windows also set 0 when they force the settings window shut.
                if(OLVideoPlayerWindow.ChangeSceneLight != null)
                {
                    OLVideoPlayerWindow.ChangeSceneLight(1);
                }
                SettingsWindow.Show(_detail, (_currentSet != null ? _currentSet.Value : 0), _currentQuality, PlayerWindow.LiveMode || OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo);
            }
            else
            {
                if (OLVideoPlayerWindow.ChangeSceneLight != null)
                {
                    OLVideoPlayerWindow.ChangeSceneLight(0);
                }
                SettingsWindow.Hide();
            }
        }

        private void OnContinueCallback()
        {
            // Continuing a live session forces a stream refresh with status LoadingDetail instead
            // of resuming the old stream. On-demand play just sets Playing.
            if (OLPlayerData.IsLivePlayMode)
            {
                LiveRefreshSteam(true);
            }
            else
            {
                ChangeStatus(OLVideoPlayStatus.Playing);
            }
        }

        private void OnPauseCallback()
        {
            // Paused shows the centre pause layer through ChangeStatus.
            ChangeStatus(OLVideoPlayStatus.Paused);
        }

        private void RetryCallback()
        {
            // Live modes force a stream refresh. On-demand play reloads the detail when it is
            // missing, or restarts the current set at the seek position with the same quality.
            // Statuses not listed in the switch do nothing.
            PlayerWindow.SetSelect(true);
            //直播重新获取直播流
            if (OLPlayerData.IsLivePlayMode)
            {
                LiveRefreshSteam(true);
                return;
            }

            switch (_status)
            {
                //首先要确认是否具有视频详情，加载详情失败的话就重新去加载
                //播放失败的话重新播放
                //暂停播放的话继续播放
                case OLVideoPlayStatus.LoadDetailFailed:
                    OLServices.OnlineVideoService.LoadOnlineVideoDetail(_movieId);
                    ChangeStatus(OLVideoPlayStatus.LoadingDetail);
                    break;
                case OLVideoPlayStatus.Preparing:
                case OLVideoPlayStatus.Playing:
                case OLVideoPlayStatus.Failed:
                case OLVideoPlayStatus.Paused:
                    if (_detail == null)
                    {
                        OLServices.OnlineVideoService.LoadOnlineVideoDetail(_movieId);
                        ChangeStatus(OLVideoPlayStatus.LoadingDetail);
                        return;
                    }
                    if (PlayerWindow._MediaController != null)
                    {
                        //从上次的拖动位置重新播放当前集
                        StartPlay(_currentSet.Value, PlayerWindow._MediaController.GetSeekPosition(), _currentQuality);
                    }
                    else
                    {
                        StartPlay(_currentSet.Value, 0, _currentQuality);
                    }
                    break;
            }


        }

        private void StopCallback()
        {
            //失败之后，返回的时候，应该将小方框显示出来所以需要设置SetPlayerSelected
            PlayerWindow.SetSelect(true);
            // Exit path for the dialogs: it reselects the player box, then backs out through the
            // control panel.
            PlayerWindow.ControlPanel.Back();
        }

        private void ChangeSetCallback(bool next)
        {
            // Next adds one and previous subtracts one. StartPlay turns an out-of-range result
            // into set 0; for example, previous on set 0 gives -1 and plays set 0.
            int changesetindex;
            if (next)
                changesetindex = _currentSet.Value + 1;
            else
                changesetindex = _currentSet.Value - 1;

            ChangeSetCallback(changesetindex);
        }

        private void ChangeSetCallback(int i)
        {
            //切集的时候设置session，小方框被选中
            PlayerWindow.SetSelect(true);
            ChangeSet(i);
            //切集的时候将退出按钮隐藏。
            PlayerWindow.ControlPanel.HideAllGuide();
            // History is saved after ChangeSet, by which time StartPlay has stored the new index
            // in _currentSet.
            SavePlayHistory(false);
        }

        private void ChangeQualityCallback(string s)
        {
            //切换清晰度的时候设置session，小方框被选中
            PlayerWindow.SetSelect(true);
            ChangeQuality(s);
        }

        /// <summary>
        /// Called when [settings window closed callback].
        /// </summary>
        private void OnSettingsWindowClosedCallback()
        {
            
            //设置框取消的时候，控制菜单（VideoController）的选中轮换规则
            PlayerWindow.SetSelect(true);
            //取消的时候关闭设置框
            PlayerWindow.ControlPanel.ToggleMenu();
        }

        /// <summary>
        /// Called when [switch theater mode callback].
        /// </summary>
        private void SwitchTheaterModeCallback()
        {
            PlayerWindow.OnTheaterModeChange();
        }

        
        /// <summary>
        /// Shows the warning window.
        /// </summary>
        private void ShowErrorWindow()
        {
            // Always pauses and hides the pause tip, but only one dialog is shown at a time: an
            // open box means return.
            Pause();
            PlayerWindow.ControlPanel.InfoPanel.ShowPauseTip(false);
            if (MessageBox.Current != null)
            {
                return;
            }
            //如果设置框打开，强制关闭
            if (SettingsWindow.Selected)
            {
                if (OLVideoPlayerWindow.ChangeSceneLight != null)
                {
                    OLVideoPlayerWindow.ChangeSceneLight(0);
                }
                SettingsWindow.Hide();
            }
            ShowLoadingTip(false);
            MessageBox messageBox = MessageBox.ShowConfirmMessage("网络不给力，请稍后再试~", "退出", "重试");
            // true runs StopCallback and exits; false runs RetryCallback.
            messageBox.ConfirmCallback = delegate(bool b) {
                if (b)
                {
                    StopCallback();
                }
                else
                {
                    RetryCallback();
                }
            };
            // MessageBox.Current is read right after ShowConfirmMessage, and the box is placed the
            // same way as the live error prompt.
            MessageBox m = MessageBox.Current;
            m.transform.parent = transform;
            Vector3 temp = m.transform.localPosition;
            temp.z = 6400;
            m.transform.localPosition = temp;
            m.transform.localScale = new Vector3(5.4f, 5.4f, 1);
        }

        //使用移动网络时的询问框
        private void ShowNetworkTipWindow()
        {
            // Unlike ShowErrorWindow, this hides any open box first, so the mobile-data question
            // always appears.
            NetWorkStop();
            if (SettingsWindow.gameObject.activeInHierarchy)
            {
                if (OLVideoPlayerWindow.ChangeSceneLight != null)
                {
                    OLVideoPlayerWindow.ChangeSceneLight(0);
                }
                SettingsWindow.Hide();
            }

            ShowLoadingTip(false);
            PlayerWindow.ControlPanel.InfoPanel.HideBasicInfoNow();
            if (MessageBox.Current != null)
            {
                MessageBox.Current.Hide();
            }
            MessageBox messageBox = MessageBox.ShowConfirmMessage("正在使用移动网络，将消耗流量，是否继续？", "继续", "退出");
            // true accepts mobile data and retries; false exits through StopCallback.
            messageBox.ConfirmCallback = delegate (bool b) {
                if (b)
                {
                    //重试    
                    NetWorkReTry();
                }
                else
                {
                    //直接退出
                    StopCallback();
                }
            };

            MessageBox m = MessageBox.Current;
            m.transform.parent = transform;
            Vector3 temp = m.transform.localPosition;
            temp.z = 6400;
            m.transform.localPosition = temp;
            m.transform.localScale = new Vector3(5.4f, 5.4f, 1);
            //弹出时让窗口获取焦点，头控模式较好用
            m.NoButton.GotFocus();
        }

        //使用移动网络时暂停播放
        private void NetWorkStop()
        {
            Pause();
            // Set together with Pause, so StartPlay calls made while the question is open do not
            // start a player.
            _NetWorkStop = true;
        }
        //流量情况下，用户接受使用流量网络
        private void NetWorkReTry()
        {
            _NetWorkStop = false;
            // Continue acts only when the status is Paused.
            Continue();
            // Continue on a paused live room already refreshes the stream through OnContinueCallback.
            if (OLPlayerData.IsLivePlayMode)
            {
                if (_status != OLVideoPlayStatus.LoadingDetail)
                {
                    LiveRefreshSteam(true);
                }
                return;
            }
            //首先要确认是否具有视频详情，加载详情失败的话就重新去加载
            //否则重新播放
            if (_detail == null)
            {
                // With no detail, it is requested and loading is shown. Otherwise the current set
                // replays from the seek position, and the two-argument StartPlay picks the quality
                // again by the 720, 480, 1080 order.
                OLServices.OnlineVideoService.LoadOnlineVideoDetail(_movieId);
                ChangeStatus(OLVideoPlayStatus.LoadingDetail);
            }
            else
            {

                if (PlayerWindow._MediaController != null)
                {
                    //从上次的拖动位置重新播放当前集
                    StartPlay(_currentSet.Value, PlayerWindow._MediaController.GetSeekPosition());
                }
                else
                {
                    StartPlay(_currentSet.Value, 0);
                }
            }
        }


        /// <summary>
        /// Changes the status.转换状态
        /// </summary>
        /// <param name="status">Status.</param>
        private void ChangeStatus(OLVideoPlayStatus status)
        {
            // Every transition resets the stall baseline to the start position and the timer to
            // now. For example, after a resume at 35000 ms the stall checks compare against 35000
            // ms.
            _status = status;
            _stuckPosition = _startPoistion;
            _stuckStartTime = Time.time;
            switch (status)
            {
                case OLVideoPlayStatus.None:
                    ShowLoadingTip(false);
                    UpdateMovieTime();
                    break;
                // Start zeroes the watched time and records _playStartTime only on the first Start
                // after a Show.
                case OLVideoPlayStatus.Start:
                    _movieTime = 0;
                    ShowLoadingTip(true);
                    if (_firstPlay)
                    {
                        _playStartTime = Time.time;
                        _firstPlay = false;
                    }
                    break;
                   
                case OLVideoPlayStatus.HistoryReady:
                    if(_history != null || _detail !=null)
                    {
                        ReportLog(1);
                    }
                    break;
                case OLVideoPlayStatus.LoadingDetail:
                    ShowLoadingTip(true);
                    break;
                case OLVideoPlayStatus.LoadDetailFailed:
                    ShowLoadingTip(false);
                    break;
                case OLVideoPlayStatus.Preparing:
                    ShowLoadingTip(true);
                    break;
                case OLVideoPlayStatus.Playing:
                    //播放时不显示加载提示
                    ShowLoadingTip(false);
                    // Report 2, with the load time, or report 3 is sent on the first Playing or
                    // Failed after a Show, then not again in that session.
                    if (_isFirstVideo)
                    {
                        ReportLog(2);
                        _isFirstVideo = false;
                    }
                    break;
                case OLVideoPlayStatus.Failed:
                    ShowLoadingTip(false);
                    if (_isFirstVideo)
                    {
                        ReportLog(3);
                        _isFirstVideo = false;
                    }
                    break;
                case OLVideoPlayStatus.Paused:
                    //显示暂停播放的提示层
                    CenterCross.Instance.Show(true);
                    ShowLoadingTip(false);
                    break;
                case OLVideoPlayStatus.End:
                    ShowLoadingTip(false);
                    break;

            }
        }


        private void ShowLoadingTip(bool show)
        {
            
            // While a message box is open the loading tip is hidden, whatever show asks for.
            if (MessageBox.Current != null)
            {
                PlayerWindow.ControlPanel.InfoPanel.HidLoadingTip();
                return;
            }
            if (show )
            {
                PlayerWindow.ControlPanel.InfoPanel.ShowLoadingTip(string.Empty);
                // Showing the tip also refreshes the loading speed on the control panel.
                PlayerWindow.ControlPanel.UpdateLoadingSpeed();
            } else{
                PlayerWindow.ControlPanel.InfoPanel.HidLoadingTip();
            }
        }
        /// <summary>
        /// Reports the log.
        /// </summary>
        /// <param name="type">Type.1开始播放（包括播放前的提示页面）2播放成功3播放失败4拖动进度条5重试6暂停7退出</param>
        private void ReportLog(byte type)
        {
            // Builds the pairs for one report. The pagetype comes first, chosen by priority:
            // partner modes, direct play, live, the history page, then the detail page. Then come
            // the type, the id and title fields, utime3 for exit (7) and ltime for success (2).
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
            
            if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive || OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                if (OLPlayerData.PlayerMovieDirectly)
                {
                    pairs.Add(new KeyValuePair<string, string>("pagetype", OLPlayerData.DirPageType));
                }
                else
                {
                    pairs.Add(new KeyValuePair<string, string>("pagetype", "D_ol_area"));
                }
            }
            //直达播放
            else if (OLPlayerData.PlayerMovieDirectly) {
                if (OLPlayerData.ScanPlayMode)
                {
                    pairs.Add(new KeyValuePair<string, string>("pagetype", "D_ol_scan"));
                    pairs.Add(new KeyValuePair<string, string>("scan_movietypeid", _detail.TypeId.ToString()));
                }
                else {
                    pairs.Add(new KeyValuePair<string, string>("pagetype", OLPlayerData.DirPageType));
                    pairs.Add(new KeyValuePair<string, string>("movietype_id", OLPlayerData.CurrentOVMovieType_id.ToString()));
                    pairs.Add(new KeyValuePair<string, string>("frompage", _fromPage));
                }
            }else if(OLPlayerData.CurPlayMode == PLAY_MODE.playLive)
            {
                pairs.Add(new KeyValuePair<string, string>("pagetype", "D_ol_live"));
                pairs.Add(new KeyValuePair<string, string>("frompage", "D_list_rec"));
            }
            else if (_fromPage == "D_list_history")
            {
                pairs.Add(new KeyValuePair<string, string>("pagetype", "D_list_history"));
            }
            else
            {
                pairs.Add(new KeyValuePair<string, string>("pagetype", "D_ol_detail"));
                pairs.Add(new KeyValuePair<string, string>("frompage", _fromPage));
            }




            pairs.Add(new KeyValuePair<string, string>("type", type.ToString()));
            //如果是表演者播放
            if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive || OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                pairs.Add(new KeyValuePair<string, string>("singbarid", _movieId.ToString()));
                if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive)
                {
                    // Partner live titles come from the held stream, or are empty when no stream
                    // has arrived.
                    pairs.Add(new KeyValuePair<string, string>("title", _LiveSteam != null ? _LiveSteam.RoomName : string.Empty));
                    pairs.Add(new KeyValuePair<string, string>("singbartypeid","1"));
                }
                else
                {
                    pairs.Add(new KeyValuePair<string, string>("title", _detail != null ? _detail.Name : string.Empty));
                    pairs.Add(new KeyValuePair<string, string>("singbartypeid", "2"));
                }
            }
            else
            {
                if (OLPlayerData.ScanPlayMode)
                {
                    pairs.Add(new KeyValuePair<string, string>("scan_movieid", _movieId.ToString()));
                    pairs.Add(new KeyValuePair<string, string>("title", _detail.Name));

                }
                else
                {
                    pairs.Add(new KeyValuePair<string, string>("movieid", _movieId.ToString()));
                    // Live sends a fixed movietypeid of 8. Otherwise the history's type id is
                    // preferred over the detail's.
                    if (OLPlayerData.CurPlayMode == PLAY_MODE.playLive)
                    {
                        pairs.Add(new KeyValuePair<string, string>("movietypeid", "8"));
                    }
                    else if (_history != null)
                    {
                        pairs.Add(new KeyValuePair<string, string>("movietypeid", _history.TypeId.ToString()));
                        if (_history.Name != null)
                            pairs.Add(new KeyValuePair<string, string>("title", _history.Name));
                    }
                    else if (_detail != null)
                    {
                        pairs.Add(new KeyValuePair<string, string>("movietypeid", _detail.TypeId.ToString()));
                        pairs.Add(new KeyValuePair<string, string>("title", _detail.Name));
                    }
                }
            }
            if (type == 7)
            {
                // utime3 is rounded to whole seconds since _playStartTime; for example, 125.6 s is
                // sent as 126.
                pairs.Add(new KeyValuePair<string, string>("utime3", Mathf.RoundToInt(Time.time - _playStartTime).ToString()));
            }
            //播放成功时记录加载耗时
            if (type == 2)
            {
                // ltime is the difference between two DateUtil.getTimeStamp values, in that
                // function's units.
                long ltime = DateUtil.getTimeStamp() - _FirstShowTime;
                pairs.Add(new KeyValuePair<string, string>("ltime", ltime.ToString()));
            }
            // The pairs are sent as an Info report through the global service.
            Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.Info, pairs);
        }
    }

}
