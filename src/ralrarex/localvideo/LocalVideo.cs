/*
 * Switches the local video scene between four windows, each a child object made active or inactive
 * by UpdateWin whenever WinType is set. getWin returns the window for the current type; in player
 * mode the panorama player, if active, comes first. When the jump logic reports an outside or
 * streaming play, Awake opens on the player and Start begins the play: panorama videos on
 * _PanoPlayer, the rest on _VideoPlayer.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    /// <summary>
    /// Root of the local video scene: it shows one of the list, the fly screen, the help page and the player, routes
    /// the remote's keys to the one shown, and starts the play a launch intent asks for.
    /// </summary>
    public class LocalVideo : WindowManager
    {
        static LocalVideo _instance;
        public static LocalVideo Instance
        {
            get
            {
                return _instance;
            }
        }

        public enum WINDOW_TYPE
        {
            local_list,
            fly_screen,
            local_help,
            video_player,
        }

        /// <summary>
        /// Starts on the list unless Awake finds an outside play.
        /// </summary>
        WINDOW_TYPE winType = WINDOW_TYPE.local_list;

        public LocalList _LocalList;
        public GameObject _Help;
        public GameObject _FlyScreen;
        public LocalVideoPlayer _VideoPlayer;
        public LocalPanoVideoPlayer _PanoPlayer;

        public WINDOW_TYPE WinType
        {
            get
            {
                return winType;
            }
            set
            {
                winType = value;
                Debug.LogWarning(" winType " + winType.ToString());
                // Every set, even to the same type, reruns UpdateWin.
                UpdateWin();
            }
        }

        /// <summary>
        /// A launch that plays a file opens on the player, so the title bar skips its set-up (TitleWin.Start).
        /// </summary>
        void Awake()
        {
            _instance = this;
            if (IsOutsidePlay())
            {
                // The field is set directly, not through WinType, so UpdateWin runs once, after
                // init and after the panorama player is turned off.
                winType = WINDOW_TYPE.video_player;
            }
            init();
            // With the panorama player off, the UpdateWin below opens the ordinary player for an
            // outside play; Start may then switch to the panorama player.
            _PanoPlayer.gameObject.SetActive(false);
            UpdateWin();
        }

        void Start()
        {
            if (!IsOutsidePlay())
            {
                return;
            }
            // 外部启动：全景视频走全景播放器，其余走普通播放器
            if (LocalVideoJumpLogic.PanoramaType > 0)
            {
                _PanoPlayer.StartLocalPlay(LocalVideoJumpLogic.CurrentPlayerUrl, LocalVideoJumpLogic.VideoName, LocalVideoJumpLogic.Is3DVideo == "1", LocalVideoJumpLogic.VideoSize);
                // StartLocalPlay has opened _PanoPlayer (see UpdateWin), so this UpdateWin keeps
                // _VideoPlayer closed and getWin returns the panorama player.
                WinType = WINDOW_TYPE.video_player;
            }
            else
            {
                // 流媒体按在线视频播放
                string online = LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia ? "1" : "0";
                // No WinType set here: Awake already opened the player window for this case.
                _VideoPlayer.StartLocalPlay(LocalVideoJumpLogic.CurrentPlayerUrl, LocalVideoJumpLogic.VideoName, LocalVideoJumpLogic.Is3DVideo, LocalVideoJumpLogic.VideoSize, online);
            }
        }

        static bool IsOutsidePlay()
        {
            // Outside fly, outside local and streaming plays all open straight on the player.
            return LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia;
        }

        void UpdateWin()
        {
            // The list object stays active for both list and help; only its grid follows
            // local_list.
            bool list = winType == WINDOW_TYPE.local_list || winType == WINDOW_TYPE.local_help;
            _LocalList.gameObject.SetActive(list);
            _LocalList._PageManager.gameObject.SetActive(winType == WINDOW_TYPE.local_list);
            _Help.SetActive(winType == WINDOW_TYPE.local_help);
            _FlyScreen.SetActive(winType == WINDOW_TYPE.fly_screen);
            // 全景播放器由StartLocalPlay打开，此时不打开普通播放器
            _VideoPlayer.gameObject.SetActive(winType == WINDOW_TYPE.video_player && !_PanoPlayer.gameObject.activeSelf);
            // Leaving the player always closes the panorama player; in the player, the ordinary
            // one gets the selection only if it is the one open.
            if (winType != WINDOW_TYPE.video_player)
            {
                _PanoPlayer.gameObject.SetActive(false);
            }
            else if (_VideoPlayer.gameObject.activeSelf)
            {
                _VideoPlayer.IsSelected = true;
                _VideoPlayer.m_VideoPlayer.IsSelected = true;
            }
        }

        public override WinBase getWin()
        {
            switch (winType)
            {
                case WINDOW_TYPE.fly_screen:
                    return _FlyScreen.GetComponent<WinBase>();
                case WINDOW_TYPE.video_player:
                    if (_PanoPlayer.gameObject.activeSelf)
                    {
                        return _PanoPlayer;
                    }
                    return _VideoPlayer;
                // local_list and local_help both go to the list.
                default:
                    return _LocalList;
            }
        }
    }
}
