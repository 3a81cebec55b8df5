/*
 * Runs the online and live panoramic video scene. On Start it picks a product controller from the
 * jump parameters, plays the standard-definition URL, attaches player callbacks and remote-control
 * keys, and starts a 25-second connection timeout. Player events drive the shared m_IsLoadStage
 * flag: a ready event ends loading and reports the load time, while an error or the timeout raises
 * a network-error panel that blocks every key handler until the panel is removed. The menu key
 * opens a resolution popup in front of the head, with options that depend on the available URLs
 * and the HD test result; Up, Down, Left, Right and OK move a highlight through it, and OK
 * restarts playback on the chosen URL. Switching between remote control and head control rebuilds
 * the visible keys, popup and error panel for the new mode, and the end of a live or online 2D
 * stream returns to the previous scene after a delay.
 */
#region Using Directives
using UnityEngine;

using System.Collections;

using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoVideo.Base;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController;

using System;

using System.Collections.Generic;
using static Services;
#endregion

namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online
{
    /// <summary>
    /// Overrides GetCurProductType and VideoPause from SceneManagerBase. Everything else runs from
    /// Unity messages, player events and the input delegates registered in Start.
    /// </summary>
    public class Pano2DVideo_OnlineSceneManager : SceneManagerBase
    {

        /// <summary>
        /// Found in Start on the object named "PlayPauseLogicGO". Its play and pause button objects
        /// are shown or hidden so they match the player state.
        /// </summary>
        public PlayPauseLogic ppL;

        public GameObject MojingMain;

        /// <summary>
        /// Receives the starting view angle along with MojingMain. It is also the parent of the
        /// network-error panel, and its z roll decides whether that panel is flipped.
        /// </summary>
        public GameObject VRhead;

        /// <summary>
        /// Instantiated by ShowNetworkErrorPanel, with at most one live instance at a time.
        /// </summary>
        public GameObject Prefab_NetworkError;

        /// <summary>
        /// When true, Start skips parameter parsing and always uses a Live2DVideoCtrl.
        /// </summary>
        public static bool tIsTest = false;

        #region ParameterCheckUpdataLogic
        /// <summary>
        /// Set when MenuBtnDo opens the popup and cleared by BackBtnDo. It is static, so Start
        /// resets it for each new scene.
        /// </summary>
        public static bool isExsitResolutionBigPl;//用于判断当前是否弹出切换清晰度的界面（是否能切换）
        #endregion

        #region  定义播放器变量
        /// <summary>
        /// Prefab for the resolution popup that MenuBtnDo instantiates.
        /// </summary>
        public GameObject m_PreResolutionGO;

        /// <summary>
        /// Entries of the current popup, from top to bottom. Index 0 is always the header label, so
        /// the array holds two or three entries.
        /// </summary>
        GameObject[] sellectGOs = null;

        /// <summary>
        /// 视频播放
        /// </summary>
        public MediaPlayerCtrl m_VideoPlayerController = null;

        /// <summary>
        /// Read from PanoramaJumpLogic when the component is created, so it carries whatever
        /// parameter the previous scene stored there.
        /// </summary>
        public PanoramaVideoParameter m_PanoParameter = (PanoramaVideoParameter)PanoramaJumpLogic.PanoramaParameter;

        private QJReportLog m_SRL = new QJReportLog();

        /// <summary>
        /// 增加虚拟按键后新增面板对象
        /// </summary>
        public GameObject m_VirtualKey = null;

        /// <summary>
        /// Shown only when no Bluetooth controller is connected and at least one higher or lower
        /// resolution URL can be offered.
        /// </summary>
        public GameObject m_ToggleResolution = null;

        /// <summary>
        /// Hidden for Live2DVideo and Live3DVideo_180, the same two types for which OKBtnDo refuses
        /// to pause.
        /// </summary>
        public GameObject m_PlayPause = null;

        /// <summary>
        /// 当前产品类型的播放控制
        /// </summary>
        public PanoProductCtrlBase m_CurrentProductCtrl = null;

        /// <summary>
        /// 表示是否处于视频加载阶段
        /// </summary>
        public bool m_IsLoadStage = true;

        /// <summary>
        /// 当前视频的类型
        /// </summary>
        public static PanoramaProductType m_CurrentProductType = PanoramaProductType.None;

        /// <summary>
        /// 用于赋值虚拟按键的视角
        /// </summary>
        public GameObject m_MojingVrHead;

        #endregion

        #region 定义打点上报变量
        /// <summary>
        /// Start tick of the load timer and the last measured load duration. StartLoadTiming sets
        /// the start and AfterPlayReportLogRequest measures from it.
        /// </summary>
        private float m_Utime3 = -1;
        private TimeSpan m_Tsltime;
        private TimeSpan m_TstempTime;
        #endregion


        /// <summary>
        /// Static, so Start resets it to 1. Start always plays SdPlayUrl first, which is the
        /// value-1 URL in OKBtnDo.
        /// </summary>
        public static int curResolution = 1;//0：普清，1：标清，2：高清
        /// <summary>
        /// Children of the current popup, refreshed each time MenuBtnDo creates a new popup.
        /// </summary>
        GameObject m_ChooseGO, m_PuqingGO, m_BiaoqingGO, m_GaoqingGO;
        /// <summary>
        /// Index into sellectGOs of the highlighted entry, where 0 is the header.
        /// </summary>
        private int curHightLight = 0;//普清，标清，高清中highlight的图片名称后缀值
        /// <summary>
        /// True while focus is on the quality list, and false after RightBtnDo has moved it to the
        /// popup's back button.
        /// </summary>
        private bool isOnLeft = true;

        /// <summary>
        /// Null whenever no popup is open. The Up, Down, Left and Right handlers return early in
        /// that case.
        /// </summary>
        private GameObject m_CurResolutionInstans;//当前弹出的切换清晰度的面板实例

        #region ParameterNetworkErrorUpdateLogic
        /// <summary>
        /// While true, every key handler returns at once. The popup and pause keys work again only
        /// after ShowNetworkErrorPanel(false) has cleared this flag.
        /// </summary>
        public bool isExsitNetworkErrorPl = false;
        /// <summary>
        /// Kept so the panel can be closed, or destroyed and rebuilt when the control mode changes.
        /// </summary>
        private GameObject tNetworkError;
        private NetworkErrorPlCMD netErrorCMD;
        #endregion



        //初始化（从其他PC进入播放）
        void Start()
        {
            curResolution = 1;

            // The lookup by name needs an active object called "PlayPauseLogicGO" in the scene.
            ppL = GameObject.Find("PlayPauseLogicGO").GetComponent<PlayPauseLogic>();

            if (tIsTest == false)
            {
                InitCheckProductTypeAndCreateCtrl();
            }
            else
            {
                m_CurrentProductCtrl = new Live2DVideoCtrl();
                m_CurrentProductType = m_CurrentProductCtrl.GetProductType;
            }

            // The controller gets this manager, the shared player and the parameters before any
            // video is played.
            m_CurrentProductCtrl.Init(this, m_VideoPlayerController, m_PanoParameter);

            // The timer starts before the first PlayVideo, so the report sent on the ready event
            // covers the whole connection time.
            StartLoadTiming();

            // 播放视频
            SetListenrMediaPlayer();
            m_CurrentProductCtrl.PlayVideo(m_PanoParameter.SdPlayUrl);
            // Shows the loading tip and starts the 25-second connection check.
            InitTip();

            // Coming from the "Vertical" scene, the handler gets the inverse of the stored
            // head-control flag, so HeadControl keeps its value and only the UI for that mode is
            // applied. The Bluetooth check below then sets the key panels again.
            if (PanoramaJumpLogic.LastSceneName == "Vertical")
            {
                OnTelvafenCnn(!PlayerData.HeadControl);
            }

            #region VirutalKeySet

            // A Bluetooth controller hides all gaze buttons. Without one, the virtual keys and the
            // toggle show, and play/pause shows only for types that can be paused.
            if (PTInputManager.isConnectBlueTooth)
            {
                m_VirtualKey.SetActive(false);
                m_ToggleResolution.SetActive(false);
                m_PlayPause.SetActive(false);
            }
            else
            {
                m_VirtualKey.SetActive(true);
                m_ToggleResolution.SetActive(true);

                if (m_CurrentProductType != PanoramaProductType.Live2DVideo && m_CurrentProductType != PanoramaProductType.Live3DVideo_180)
                {
                    m_PlayPause.SetActive(true);
                }
                else
                {
                    m_PlayPause.SetActive(false);
                }
            }

            #endregion

            #region ParameterCheckUpdataLogic
            // The toggle hides when neither an HD nor a GD URL exists. When only HD exists, it
            // also depends on GetHdTestResult: 0 and 2 hide it and 1 keeps it. Example: HD set, GD
            // empty and result 2 leave the toggle hidden.
            if (m_PanoParameter.HdPlayUrl == string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)
            {
                m_ToggleResolution.SetActive(false);
            }
            else
            {
                if (!PTInputManager.isConnectBlueTooth)
                {
                    m_ToggleResolution.SetActive(true);
                }

                if (m_PanoParameter.GdPlayUrl == string.Empty)
                {
                    switch (GlobalService.GetHdTestResult())
                    {
                        case 0:
                        case 2:
                            m_ToggleResolution.SetActive(false);
                            break;
                        case 1:
                            if (!PTInputManager.isConnectBlueTooth)
                            {
                                m_ToggleResolution.SetActive(true);
                            }
                            break;
                    }
                }
            }
            #endregion

            // Each registered handler first checks isExsitNetworkErrorPl, so the error panel takes
            // every key while it is shown.
            EventDelegate.Add(PTInputManager.Instance.MenuBtnDo, MenuBtnDo);
            EventDelegate.Add(PTInputManager.Instance.UpBtnDo, UpBtnDo);
            EventDelegate.Add(PTInputManager.Instance.DownBtnDo, DownBtnDo);
            EventDelegate.Add(PTInputManager.Instance.OKBtnDo, OKBtnDo);
            EventDelegate.Add(PTInputManager.Instance.BackBtnDo, BackBtnDo);

            EventDelegate.Add(PTInputManager.Instance.LeftBtnDo, LeftBtnDo);
            EventDelegate.Add(PTInputManager.Instance.RightBtnDo, RightBtnDo);

            isExsitResolutionBigPl = false;
            // The view angle is applied in a coroutine, after Start has returned.
            StartCoroutine(InitSetAngle());
        }

        IEnumerator InitSetAngle()
        {
            // This wait has no positive length, so it only moves the rest of the routine to a
            // later frame.
            yield return new WaitForSeconds(float.NegativeInfinity);
            float theAngle = 0;

            // POVHead must parse as a float, or the default view and panel rotations stay. Each
            // panel gets a yaw of the angle minus 180, so POVHead "90" gives -90 and "0" gives
            // -180.
            if (float.TryParse(m_PanoParameter.POVHead, out theAngle))
            {
                SceneCtrl.SetViewAngle(theAngle, MojingMain, VRhead);

                m_VirtualKey.transform.localEulerAngles = new Vector3(m_VirtualKey.transform.localEulerAngles.x, theAngle - 180,
                m_VirtualKey.transform.localEulerAngles.z);

                m_ToggleResolution.transform.localEulerAngles = new Vector3(m_ToggleResolution.transform.localEulerAngles.x, theAngle - 180,
                    m_ToggleResolution.transform.localEulerAngles.z);

                m_PlayPause.transform.localEulerAngles = new Vector3(m_PlayPause.transform.localEulerAngles.x, theAngle - 180,
                    m_PlayPause.transform.localEulerAngles.z);
            }
        }

        /// <summary>
        /// Returns the static type that was read back from the controller.
        /// </summary>
        public override PanoramaProductType GetCurProductType()
        {
            return m_CurrentProductType;
        }

        /// <summary>
        /// Only Live2DVideo and Online2DVideo start the timer and send the opening count. For every
        /// other type m_TstempTime keeps its default, and AfterPlayReportLogRequest sends nothing.
        /// </summary>
        private void StartLoadTiming()
        {
            if (m_CurrentProductType == PanoramaProductType.Live2DVideo)
            {
                m_TstempTime = new TimeSpan(DateTime.Now.Ticks);
                SceneCtrl.CountOffByType("1", "2");
            }
            else if (m_CurrentProductType == PanoramaProductType.Online2DVideo)
            {
                m_TstempTime = new TimeSpan(DateTime.Now.Ticks);
                SceneCtrl.CountOffByType("1", "4");
            }
        }

        /// <summary>
        /// 单独抽取为方法，用于调试
        /// </summary>
        public void InitCheckProductTypeAndCreateCtrl()
        {
            // Online 3D types share Online2DVideoCtrl and live 3D types share Live2DVideoCtrl. The
            // stored type is then read back from the controller, not taken from the parsed value.
            switch (ParsePanoramaParameter.ParseVideoParameter(m_PanoParameter))
            {
                case PanoramaProductType.Live2DVideo:
                    m_CurrentProductCtrl = new Live2DVideoCtrl();
                    break;
                case PanoramaProductType.Online2DVideo:
                    m_CurrentProductCtrl = new Online2DVideoCtrl();
                    break;
                case PanoramaProductType.Online3DVideo_180:
                    m_CurrentProductCtrl = new Online2DVideoCtrl();
                    break;
                case PanoramaProductType.Online3DVideo_360:
                    m_CurrentProductCtrl = new Online2DVideoCtrl();
                    break;
                case PanoramaProductType.Live3DVideo_180:
                case PanoramaProductType.Live3DVideo_360:
                    m_CurrentProductCtrl = new Live2DVideoCtrl();
                    break;
                // For None the scene is sent back, and the method returns before any type is
                // stored.
                case PanoramaProductType.None:
                    SceneCtrl.CreateInstance().Back();
                    return;
            }
            m_CurrentProductType = m_CurrentProductCtrl.GetProductType;
        }

        /// <summary>
        /// 设置回调
        /// </summary>
        private void SetListenrMediaPlayer()
        {
            // Subscribed once in Start. A resolution switch reuses the same player object, so
            // these handlers stay attached across switches.
            m_VideoPlayerController.OnReady += OnLiveReady;
            m_VideoPlayerController.OnErrorBack += OnLiveError;
            m_VideoPlayerController.OnEnd += OnLiveEnd;
        }

        /// <summary>
        /// Codes the player reports. Both the main and the extra error code are matched against
        /// these names.
        /// </summary>
        private enum MEDIAPLAYER_ERROR : int
        {
            /** WIFICLOSE */
            MEDIA_ERROR_WIFICLOSED = 261,
            /** 200 */
            MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
            /** I/O Error */
            MEDIA_ERROR_IO = -1004,
            /** -1007 */
            MEDIA_ERROR_MALFORMED = -1007,
            /** {@link android.media.MediaPlayer#start()}, */
            MEDIA_ERROR_TIMED_OUT = -110,
            /** -1010 */
            MEDIA_ERROR_UNSUPPORTED = -1010,
            /** 100 */
            MEDIA_ERROR_SERVER_DIED = 100,
            /** 1 */
            MEDIA_ERROR_UNKNOWN = 1,
        }


        /// <summary>
        /// 直播打开失败或断网调用
        /// </summary>
        private void OnLiveError(int iCode, int iCodeExtra)
        {
            // 设置状态为停止状态
            MEDIAPLAYER_ERROR errorCode = (MEDIAPLAYER_ERROR)Enum.Parse(typeof(MEDIAPLAYER_ERROR), iCode.ToString());
            // Enum.Parse on a numeric string accepts any integer, even one not named in
            // MEDIAPLAYER_ERROR. Such codes reach the default branches and are ignored.
            MEDIAPLAYER_ERROR errCodeExtra = (MEDIAPLAYER_ERROR)Enum.Parse(typeof(MEDIAPLAYER_ERROR), iCodeExtra.ToString());

            #region Logical

            // Both codes are checked independently. Example: (1, -1004) matches UNKNOWN and then
            // IO, so ErrorHandle runs twice, and the second call leaves the single panel in place
            // because ShowNetworkErrorPanel checks isExsitNetworkErrorPl.
            switch (errorCode)
            {
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK:
                    ErrorHandle();
                    break;
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_SERVER_DIED:
                    ErrorHandle();
                    break;
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_WIFICLOSED:
                    ErrorHandle();
                    break;
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_UNKNOWN:
                    ErrorHandle();
                    break;
                default:
                    break;
            }

            switch (errCodeExtra)
            {
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_IO:
                    ErrorHandle();
                    break;
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED:
                    ErrorHandle();
                    break;
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_TIMED_OUT:
                    ErrorHandle();
                    break;
                case MEDIAPLAYER_ERROR.MEDIA_ERROR_UNSUPPORTED:
                    ErrorHandle();
                    break;
                default:
                    break;
            }

            #endregion
        }

        /// <summary>
        /// Ending the load stage here means a later CheckConnect finds m_IsLoadStage false and does
        /// nothing.
        /// </summary>
        private void ErrorHandle()
        {
            m_VideoPlayerController.m_strFileName = string.Empty;

            m_IsLoadStage = false;
            ShowNetworkErrorPanel(true);
        }

        private void OnLiveReady()
        {

            // Cancels the pending 25-second check and any running tip, focus or exit coroutine on
            // this manager, so none of them acts on a stream that has just connected.
            StopAllCoroutines();
            ShowNetworkErrorPanel(false);

            #region PlayPauseSetLogic

            // The player is now playing, so the pause button shows and the play button hides.
            if (ppL.m_PlayBtnGO != null)
            {
                ppL.m_PlayBtnGO.gameObject.SetActive(false);
            }

            if (ppL.m_PauseBtnGO != null)
            {
                ppL.m_PauseBtnGO.gameObject.SetActive(true);
            }

            #endregion

            // Sends the time measured since StartLoadTiming.
            AfterPlayReportLogRequest();
            TipsController.Instance.ChangeTips(true, m_CurrentProductType == PanoramaProductType.Live2DVideo ? "直播源已连接 " : "视频已连接", 3F);
            // Closes any resolution popup left open and schedules the back key to be registered
            // again.
            BackBtnDo();
            StartCoroutine(VirtualKeyWait());

            // 标记现在在视频缓冲和连接阶段已经完毕
            m_IsLoadStage = false;
        }

        #region ExitPano
        /// <summary>
        /// Only the two 2D types react here. Live: the disconnect tip shows, the exit tip follows 3
        /// s later, and Back is called after 5 more seconds, 8 s in total. Online: YieldQuit(0) and
        /// Quit(0) leave with no timed delay.
        /// </summary>
        private void OnLiveEnd()
        {
            if (m_CurrentProductType == PanoramaProductType.Live2DVideo)
            {
                TipsController.Instance.ChangeTips(true, "直播已断开", 3F);
                StartCoroutine(YieldQuit(3));
            }
            else if (m_CurrentProductType == PanoramaProductType.Online2DVideo)
            {
                StartCoroutine(YieldQuit(0));
            }
        }

        /// <summary>
        /// v is the wait before the exit step. The live branch also shows the exit tip and adds a
        /// 5-second Quit.
        /// </summary>
        IEnumerator YieldQuit(float v)
        {
            if (m_CurrentProductType == PanoramaProductType.Live2DVideo)
            {
                yield return new WaitForSeconds(v);
                TipsController.Instance.ChangeTips(true, "即将退出直播", 5F);
                StartCoroutine(Quit(5));
            }
            else if (m_CurrentProductType == PanoramaProductType.Online2DVideo)
            {
                yield return new WaitForSeconds(v);
                StartCoroutine(Quit(0));
            }
        }
        #endregion

        /// <summary>
        /// Called from Start and after each resolution switch in OKBtnDo. It reopens the load
        /// stage, removes any error panel, shows a loading tip with unlimited duration that stays
        /// until replaced, and starts a new 25-second check.
        /// </summary>
        public void InitTip()
        {

            m_IsLoadStage = true;
            ShowNetworkErrorPanel(false);

            // InitTip runs again after every resolution switch, so the handler is taken off before it is added.
            PTInputManager.Instance.TelvafenStatusChanged -= OnTelvafenCnn;
            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;

            TipsController.Instance.ChangeTips(true, m_CurrentProductType == PanoramaProductType.Live2DVideo ? "正在连接直播源" : "正在载入视频", float.PositiveInfinity);
            StartCoroutine(CheckConnect(25f));
        }

        private IEnumerator CheckConnect(float v)
        {
            // After v seconds the check gives up only if loading is still marked and the player is
            // not PLAYING. A ready event at 10 s both clears the flag and stops this coroutine.
            yield return new WaitForSeconds(v);

            if (m_IsLoadStage && m_VideoPlayerController.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                // The file name is cleared just as in ErrorHandle.
                m_VideoPlayerController.m_strFileName = string.Empty;

                // Only the two 2D types get the error panel. For other types the flag is simply
                // cleared.
                if (m_CurrentProductType == PanoramaProductType.Live2DVideo)
                {
                    ShowNetworkErrorPanel(true);
                }
                else if (m_CurrentProductType == PanoramaProductType.Online2DVideo)
                {
                    ShowNetworkErrorPanel(true);
                }

                // 通知
                m_IsLoadStage = false;
            }
        }
        /// <summary>
        /// 用于退出视频
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private IEnumerator Quit(float v)
        {
            // Back is called only after the wait ends, and StopAllCoroutines before then cancels
            // it.
            yield return new WaitForSeconds(v);
            SceneCtrl.CreateInstance().Back();
        }

        #region Protected Method

        private IEnumerator ContinueInitTips(float v)
        {
            // Puts the loading tip back with unlimited duration. Callers pass 2.9 s, so it
            // replaces the 3-second mode tip just before that tip expires.
            yield return new WaitForSeconds(v);
            TipsController.Instance.ChangeTips(true, m_CurrentProductType==PanoramaProductType.Live2DVideo?"正在连接直播源" : "正在载入视频", float.PositiveInfinity);
        }

        //遥控器连接状态监听   //key点跳转
        private void OnTelvafenCnn(bool connected)
        {
            // Connected means remote mode, so head control is its inverse. ShowNetworkErrorPanel
            // reads this flag, which is why the panel is rebuilt further down.
            PlayerData.HeadControl = !connected;
            if (connected)
            {
                TipsController.Instance.ChangeTips(true, "遥控器已开启", 3F);
                // While loading, the mode tip would hide the loading tip, so ContinueInitTips
                // brings it back.
                if (m_IsLoadStage)
                {
                    StartCoroutine(ContinueInitTips(2.9f));
                }

                #region VirutalKeySetLogic
                // Remote mode needs no gaze buttons.
                m_VirtualKey.gameObject.SetActive(false);
                m_ToggleResolution.gameObject.SetActive(false);
                m_PlayPause.gameObject.SetActive(false);
                #endregion

                #region RosulotionDestroyLogic
                // Closes any open resolution popup.
                BackBtnDo();
                #endregion

                HeadCtr.Instance.ResetHead();

                // Destroying and recreating the panel lets it take its parenting and highlight
                // from the new HeadControl value.
                if (tNetworkError != null)
                {
                    ShowNetworkErrorPanel(false);
                    ShowNetworkErrorPanel(true);
                }

                #region AutoHideFocusLogic
                // Clears the gaze fill after one second.
                StartCoroutine(hideFocus());
                #endregion
            }
            else
            {
                TipsController.Instance.ChangeTips(true, "  头控已开启", 3F);
                if (m_IsLoadStage)
                {
                    StartCoroutine(ContinueInitTips(2.9f));
                }

                // Head control shows the gaze buttons again, with play/pause following the same
                // type rule as Start.
                m_VirtualKey.gameObject.SetActive(true);
                m_ToggleResolution.gameObject.SetActive(true);
                if (m_CurrentProductType != PanoramaProductType.Live2DVideo && m_CurrentProductType != PanoramaProductType.Live3DVideo_180)
                {
                    m_PlayPause.SetActive(true);
                }
                else
                {
                    m_PlayPause.SetActive(false);
                }

                #region PlayPauseSetLogic

                // The icons follow the player: any state other than PAUSED shows the pause button,
                // and PAUSED shows the play button.
                if (m_VideoPlayerController.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
                {
                    if (ppL.m_PlayBtnGO != null)
                    {
                        ppL.m_PlayBtnGO.gameObject.SetActive(false);
                    }

                    if (ppL.m_PauseBtnGO != null)
                    {
                        ppL.m_PauseBtnGO.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (ppL.m_PlayBtnGO != null)
                    {
                        ppL.m_PlayBtnGO.gameObject.SetActive(true);
                    }

                    if (ppL.m_PauseBtnGO != null)
                    {
                        ppL.m_PauseBtnGO.gameObject.SetActive(false);
                    }
                }

                #endregion
                if (tNetworkError != null)
                {
                    ShowNetworkErrorPanel(false);

                    ShowNetworkErrorPanel(true);
                }

                #region CutDown

                // Closes any popup opened in remote mode.
                BackBtnDo();

                #endregion

                #region ParameterCheckInitLogic
                // Same availability rule as Start, except result 1 needs no step here because the
                // toggle was already activated above.
                if (m_PanoParameter.HdPlayUrl == string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)
                {
                    m_ToggleResolution.SetActive(false);
                }
                else
                {
                    if (!PTInputManager.isConnectBlueTooth)
                    {
                        m_ToggleResolution.SetActive(true);
                    }

                    if (m_PanoParameter.GdPlayUrl == string.Empty)
                    {
                        switch (GlobalService.GetHdTestResult())
                        {
                            case 0:
                            case 2:
                                m_ToggleResolution.SetActive(false);
                                break;
                        }
                    }
                }
                #endregion
            }
        }
        #endregion

        #region AutoHideFocusLogic
        internal void CancelHideFocus()
        {
            StopCoroutine(hideFocus());
        }

        public void HideFocus(float f)
        {
            StartCoroutine(hideFocus());
        }

        /// <summary>
        /// Resets the gaze cross fill to zero after one second, dropping any partial gaze progress.
        /// </summary>
        IEnumerator hideFocus()
        {
            yield return new WaitForSeconds(1f);
            HeadCtr.Instance.UICross.fillAmount = 0;
        }
        #endregion

        IEnumerator VirtualKeyWait()
        {
            yield return new WaitForSeconds(3f);
        }

        #region ReportLogLogic
        private void AfterPlayReportLogRequest()
        {
            if (m_CurrentProductType == PanoramaProductType.Live2DVideo)
            {
                TimeSpan tslTime = new TimeSpan(DateTime.Now.Ticks);
                // Duration() keeps the value positive. The timer is only set in
                // StartLoadTiming for these two types, so it measures the time from
                // entering the scene to the first ready event. A switch of resolution triggers
                // another ready event and another report, measured from the same start.
                m_Tsltime = tslTime.Subtract(m_TstempTime).Duration();
                // Example: if ready arrives 1.5 s after StartLoadTiming, "1500" is sent as the
                // millisecond string. The second CountOffByType argument matches the one
                // StartLoadTiming used for the same type.
                SceneCtrl.SetCoutOffObjectTime(string.Empty, m_Tsltime.TotalMilliseconds.ToString());
                SceneCtrl.CountOffByType("2", "2");
            }
            else if (m_CurrentProductType == PanoramaProductType.Online2DVideo)
            {
                TimeSpan tslTime = new TimeSpan(DateTime.Now.Ticks);
                m_Tsltime = tslTime.Subtract(m_TstempTime).Duration();
                SceneCtrl.SetCoutOffObjectTime(string.Empty, m_Tsltime.TotalMilliseconds.ToString());
                SceneCtrl.CountOffByType("2", "4");
            }
        }
        #endregion

        #region ResolutionOptionLogic
        /// <summary>
        /// Builds the list when the current resolution is standard. Each builder hides the current
        /// quality and lays out the rest: one option gives a background height of 60 with the
        /// option at y -60, and two give 110 with options at -60 and -110.
        /// </summary>
        private void Biaoqing(GameObject tGO)
        {
            // With no HD URL, the menu offers only the other SD entry. Every list starts with
            // m_ChooseGO at index 0, so the header counts in the highlight index.
            if (m_PanoParameter.HdPlayUrl == string.Empty)//暂时只有标清、普清
            {
                // MenuBtnDo has already returned when both HD and GD are empty, so on this branch
                // a GD URL exists for the Puqing option.
                m_PuqingGO.SetActive(true);
                m_BiaoqingGO.SetActive(false);
                m_GaoqingGO.SetActive(false);

                tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 60;
                m_PuqingGO.transform.localPosition = new Vector3(0, -60, 0);

                sellectGOs = new GameObject[] { m_ChooseGO, m_PuqingGO };//从Top到Bottom
            }
            else
            {
                // Result 0 or 2 offers only Puqing. Result 1 offers Gaoqing alone when no GD URL
                // exists, because Puqing plays the GD URL, and otherwise offers both.
                switch (GlobalService.GetHdTestResult())
                {
                    case 0:
                    case 2:
                        m_PuqingGO.SetActive(true);
                        m_BiaoqingGO.SetActive(false);
                        m_GaoqingGO.SetActive(false);
                        tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 60;
                        m_PuqingGO.transform.localPosition = new Vector3(0, -60, 0);
                        sellectGOs = new GameObject[] { m_ChooseGO, m_PuqingGO };
                        break;
                    case 1:
                        if (m_PanoParameter.GdPlayUrl == string.Empty)
                        {
                            m_PuqingGO.SetActive(false);
                            m_BiaoqingGO.SetActive(false);
                            m_GaoqingGO.SetActive(true);
                            tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 60;
                            m_GaoqingGO.transform.localPosition = new Vector3(0, -60, 0);
                            sellectGOs = new GameObject[] { m_ChooseGO, m_GaoqingGO };
                        }
                        else
                        {
                            m_PuqingGO.SetActive(true);
                            m_BiaoqingGO.SetActive(false);
                            m_GaoqingGO.SetActive(true);
                            tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 110;
                            m_PuqingGO.transform.localPosition = new Vector3(0, -60, 0);
                            m_GaoqingGO.transform.localPosition = new Vector3(0, -110, 0);
                            sellectGOs = new GameObject[] { m_ChooseGO, m_PuqingGO, m_GaoqingGO };
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the list when the current resolution is 0. Biaoqing is always offered, and
        /// Gaoqing is added only when an HD URL exists and the test result is 1.
        /// </summary>
        private void Puqing(GameObject tGO)
        {

            if (m_PanoParameter.HdPlayUrl == string.Empty)
            {
                m_PuqingGO.SetActive(false);
                m_BiaoqingGO.SetActive(true);
                m_GaoqingGO.SetActive(false);
                tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 60;
                m_BiaoqingGO.transform.localPosition = new Vector3(0, -60, 0);
                sellectGOs = new GameObject[] { m_ChooseGO, m_BiaoqingGO };
            }
            else
            {
                switch (GlobalService.GetHdTestResult())
                {
                    case 0:
                    case 2:
                        m_PuqingGO.SetActive(false);
                        m_BiaoqingGO.SetActive(true);
                        m_GaoqingGO.SetActive(false);
                        tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 60;
                        m_BiaoqingGO.transform.localPosition = new Vector3(0, -60, 0);
                        sellectGOs = new GameObject[] { m_ChooseGO, m_BiaoqingGO };
                        break;
                    case 1:
                        m_PuqingGO.gameObject.SetActive(false);
                        m_BiaoqingGO.SetActive(true);
                        m_GaoqingGO.SetActive(true);
                        tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 110;
                        m_BiaoqingGO.transform.localPosition = new Vector3(0, -60, 0);
                        m_GaoqingGO.transform.localPosition = new Vector3(0, -110, 0);

                        sellectGOs = new GameObject[] { m_ChooseGO, m_BiaoqingGO, m_GaoqingGO };
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the list when the current resolution is 2. It checks GdPlayUrl because Puqing
        /// plays that URL: without it only Biaoqing is offered, otherwise Puqing and Biaoqing.
        /// </summary>
        private void Gaoqing(GameObject tGO)
        {
            if (m_PanoParameter.GdPlayUrl == string.Empty)
            {
                m_PuqingGO.SetActive(false);
                m_BiaoqingGO.SetActive(true);
                m_GaoqingGO.SetActive(false);
                tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 60;
                m_BiaoqingGO.transform.localPosition = new Vector3(0, -60, 0);
                sellectGOs = new GameObject[] { m_ChooseGO, m_BiaoqingGO };
            }
            else
            {
                m_PuqingGO.SetActive(true);
                m_BiaoqingGO.SetActive(true);
                m_GaoqingGO.SetActive(false);
                tGO.transform.FindChild("Pl_Resolution/Popup/List/Sp_BG").transform.GetComponent<UISprite>().height = 110;
                m_PuqingGO.transform.localPosition = new Vector3(0, -60, 0);
                m_BiaoqingGO.transform.localPosition = new Vector3(0, -110, 0);
                sellectGOs = new GameObject[] { m_ChooseGO, m_PuqingGO, m_BiaoqingGO };
            }
        }
        #endregion

        #region HighlitImgSetLogic
        /// <summary>
        /// With focus on the back button every list highlight is off; otherwise only index
        /// curHightLight is lit. Example: with three entries and index 2, only the bottom option is
        /// lit.
        /// </summary>
        public void SetCurHighit()
        {
            for (int i = 0; i < sellectGOs.Length; i++)
            {
                if (!isOnLeft)
                {
                    sellectGOs[i].gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
                }
                else if (i == curHightLight)
                {
                    sellectGOs[i].gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = true;
                }
                else
                {
                    sellectGOs[i].gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
                }
            }
        }
        #endregion

        #region ResolutionOperationLogic
        /// <summary>
        /// Opens the popup only if no error panel is shown, at least one HD or GD URL exists, and,
        /// when only HD exists, the test result is 1. A second press while the popup is open does
        /// nothing.
        /// </summary>
        public void MenuBtnDo()
        {
            if (isExsitNetworkErrorPl)
            {
                return;
            }

            #region 

            if (m_PanoParameter.HdPlayUrl == string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)
            {
                return;
            }

            if (m_PanoParameter.HdPlayUrl != string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)//暂时只有标清、普清
            {
                switch (GlobalService.GetHdTestResult())
                {
                    case 0:
                    case 2:
                        return;
                    case 1:
                        break;
                }
            }

            #endregion

            if (!isExsitResolutionBigPl)
            {
                GameObject Changinstans = Instantiate(m_PreResolutionGO) as GameObject;
                // Parented to the head at z 0.99, so the popup stays in front of the view as the
                // head turns.
                Changinstans.transform.SetParent(m_MojingVrHead.transform);
                Changinstans.transform.localPosition = new Vector3(0, 0, 0.99f);
                Changinstans.transform.localRotation = Quaternion.Euler(0, 0, 0);
                float uturn = m_MojingVrHead.transform.localEulerAngles.z;
                // A roll between 90 and 270 degrees means the head is upside down. Example: 180
                // rotates the popup 180 degrees about z, while 45 or 300 leaves it unrotated.
                if (uturn > 90 && uturn < 270)
                {

                    Changinstans.transform.localRotation = Quaternion.Euler(0, 0, 180);
                }
                else
                {
                    Changinstans.transform.localRotation = Quaternion.Euler(0, 0, 0);
                }

                isExsitResolutionBigPl = true;
                // The back key is unregistered while the popup is open. BackBtnDo registers it
                // again through Wait3SecForTest.
                ListenKeyBack.thisScript.UnRegisterBackBtnDo();

                m_CurResolutionInstans = Changinstans;

                curHightLight = 0;

                #region 新UI元素赋值
                GameObject ChooseGO,
                PuqingGO,
                BiaoqingGO,
                GaoqingGO;

                ChooseGO = Changinstans.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").gameObject;

                //Puqing/Biaoqing/Gaoqing
                PuqingGO = Changinstans.transform.FindChild("Pl_Resolution/Popup/List/Btn_Puqing").gameObject;
                BiaoqingGO = Changinstans.transform.FindChild("Pl_Resolution/Popup/List/Btn_Biaoqing").gameObject;
                GaoqingGO = Changinstans.transform.FindChild("Pl_Resolution/Popup/List/Btn_Gaoqing").gameObject;

                // Kept in fields because the list builders and the key handlers read them after
                // this method returns.
                m_ChooseGO = ChooseGO; m_PuqingGO = PuqingGO; m_BiaoqingGO = BiaoqingGO; m_GaoqingGO = GaoqingGO;
                #endregion

                // The header label names the current quality, and the matching builder lists the
                // other choices.
                if (curResolution == 0)
                {
                    Changinstans.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text = "普清";
                    Puqing(Changinstans);
                }
                else if (curResolution == 1)
                {
                    Changinstans.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text = "标清";
                    Biaoqing(Changinstans);
                }
                else if (curResolution == 2)
                {
                    Changinstans.transform.FindChild("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text = "高清";
                    Gaoqing(Changinstans);
                }

                // Highlights the header, since curHightLight was just reset to 0.
                SetCurHighit();
            }

        }

        public void OKBtnDo()
        {
            if (isExsitNetworkErrorPl)
            {
                return;
            }

            #region 播放暂停按钮

            // Without a popup, OK toggles pause. VideoPause receives null buttons, so only the
            // player and the tip change, and the two live types ignore the key.
            if (!isExsitResolutionBigPl)
            {
                if (m_CurrentProductType == PanoramaProductType.Live2DVideo || m_CurrentProductType == PanoramaProductType.Live3DVideo_180)
                {
                    return;
                }

                VideoPause(null, null);
                return;
            }

            #endregion


            #region 

            if (m_PanoParameter.HdPlayUrl == string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)
            {
                return;
            }

            #endregion

            // OK on the back button closes the popup and returns focus to the list for the next
            // popup.
            if (!isOnLeft)
            {
                isOnLeft = true;
                BackBtnDo();
                return;
            }

            // Index 0 is the header, so OK there expands or collapses the list instead of
            // switching.
            if (curHightLight == 0)
            {
                if (!m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Popup/List").gameObject.gameObject.activeSelf)
                {
                    m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Popup/List").gameObject.SetActive(true);
                }
                else
                {
                    m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Popup/List").gameObject.SetActive(false);
                }
                return;
            }

            string tURl = m_PanoParameter.SdPlayUrl;

            // Button names map to URLs: Btn_Puqing plays GdPlayUrl (0), Btn_Biaoqing plays
            // SdPlayUrl (1) and Btn_Gaoqing plays HdPlayUrl (2). Any other name keeps the SD URL
            // and leaves curResolution unchanged.
            switch (sellectGOs[curHightLight].gameObject.name)
            {
                case "Btn_Puqing":
                    tURl = m_PanoParameter.GdPlayUrl;
                    curResolution = 0;
                    break;
                case "Btn_Biaoqing":
                    tURl = m_PanoParameter.SdPlayUrl;
                    curResolution = 1;
                    break;
                case "Btn_Gaoqing":
                    tURl = m_PanoParameter.HdPlayUrl;
                    curResolution = 2;
                    break;
            }

            if (m_PanoParameter != null)
            {
                // The current stream stops before the new URL plays. StopAllCoroutines then drops
                // the old timeout and tip coroutines, and InitTip starts a fresh 25-second check.
                m_VideoPlayerController.Stop();
                m_CurrentProductCtrl.PlayVideo(tURl);
                m_IsLoadStage = true;
                StopAllCoroutines();
                InitTip();//放在play的后面，否则Ready+Back+InitTip打乱顺序，Back空白问题
                // Clears the gaze fill left over from the selection and resets the highlight for
                // the next popup.
                HeadCtr.Instance.UICross.fillAmount = 0;
                curHightLight = 0;
            }

            BackBtnDo();
        }

        /// <summary>
        /// Public wrapper that cancels every coroutine on this manager, including the load check
        /// and the exit sequence.
        /// </summary>
        public void StopAllCoroutinesPub()
        {
            StopAllCoroutines();

        }

        /// <summary>
        /// Acts only while the list is expanded and focus is on it. The highlight moves up and
        /// wraps: with three entries, index 0 becomes 3 and then 2, and index 2 becomes 1.
        /// </summary>
        public void UpBtnDo()
        {
            if (isExsitNetworkErrorPl)
            {
                return;
            }

            #region 

            if (m_PanoParameter.HdPlayUrl == string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)
            {
                return;
            }

            #endregion

            if (!isOnLeft)
            {
                return;
            }

            if (m_CurResolutionInstans == null || !m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Popup/List").gameObject.gameObject.activeSelf)
            {
                return;
            }

            if (curHightLight == 0)
            {
                curHightLight = sellectGOs.Length;
            }

            if (curHightLight > 0)
            {
                curHightLight--;
            }

            SetCurHighit();

        }

        /// <summary>
        /// Moves down and wraps from the last entry to the header. With three entries, index 2
        /// becomes 0 and index 0 becomes 1.
        /// </summary>
        public void DownBtnDo()
        {
            if (isExsitNetworkErrorPl)
            {
                return;
            }

            #region 

            if (m_PanoParameter.HdPlayUrl == string.Empty && m_PanoParameter.GdPlayUrl == string.Empty)
            {
                return;
            }

            #endregion

            if (!isOnLeft)
            {
                return;
            }

            if (m_CurResolutionInstans == null || !m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Popup/List").gameObject.gameObject.activeSelf)
            {
                return;
            }

            if (curHightLight == sellectGOs.Length - 1)
            {
                curHightLight = 0;
            }
            else if (curHightLight < sellectGOs.Length - 1)
            {
                curHightLight++;
            }

            SetCurHighit();

        }

        /// <summary>
        /// Does nothing while the error panel is shown. Otherwise it destroys any object named
        /// "Resolution(Clone)", clearing ToggleItemLogic's flag, and then destroys this manager's
        /// own popup.
        /// </summary>
        private void BackBtnDo()//配合Left/Right/OK的Back（包括是否在界面中显示时进行遥控器操作弹出主菜单则将界面删除），主菜单自身不关闭任何界面
        {
            if (isExsitNetworkErrorPl)
            {
                return;
            }

            #region
            if (GameObject.Find("Resolution(Clone)") != null)
            {
                ToggleItemLogic.isExsitResolutionPl = false;
                Destroy(GameObject.Find("Resolution(Clone)").gameObject);
            }
            #endregion

            if (m_CurResolutionInstans != null)
            {
                isExsitResolutionBigPl = false;

                Destroy(m_CurResolutionInstans);
                m_CurResolutionInstans = null;
            }

            // Invoke finds the method by its string name, so renaming Wait3SecForTest would stop
            // the back key from being registered again. It runs on every call, even when no popup
            // was open.
            Invoke("Wait3SecForTest", float.NegativeInfinity);

        }

        private void Wait3SecForTest()
        {
            // Gives the back key back to ListenKeyBack after MenuBtnDo unregistered it.
            ListenKeyBack.thisScript.RegisterBackBtnDo();
        }

        private void RightBtnDo()
        {

            if (isExsitNetworkErrorPl)
            {
                return;
            }

            if (!isOnLeft || m_CurResolutionInstans == null)
            {
                return;
            }

            // Acts only when focus is on the list and a popup exists. With isOnLeft now false,
            // SetCurHighit turns every list highlight off.
            isOnLeft = false;
            curHightLight = 0;
            SetCurHighit();
            // Pressing right moves focus to the panel's back button and collapses the quality
            // list. Without a popup the key does nothing.
            m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Btn_Back/Sp_Highlight").transform.GetComponent<UISprite>().enabled = true;
            m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Popup/List").gameObject.SetActive(false);
        }


        private void LeftBtnDo()
        {
            if (isExsitNetworkErrorPl)
            {
                return;
            }

            // Reverses RightBtnDo. The list stays collapsed and the header is highlighted again,
            // so OK on the header expands it.
            if (isOnLeft || m_CurResolutionInstans == null)
            {
                return;
            }

            isOnLeft = true;
            curHightLight = 0;
            SetCurHighit();
            m_CurResolutionInstans.transform.FindChild("Pl_Resolution/Btn_Back/Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
        }
        #endregion


        #region NetworkErrorUpdateLogic
        /// <summary>
        /// true creates the panel once, guarded by isExsitNetworkErrorPl; false closes it only if
        /// one exists.
        /// </summary>
        public void ShowNetworkErrorPanel(bool b)
        {
            if (b)
            {
                if (!isExsitNetworkErrorPl)
                {
                    tNetworkError = Instantiate(Prefab_NetworkError) as GameObject;
                    netErrorCMD = tNetworkError.gameObject.GetComponent<NetworkErrorPlCMD>();

                    // The panel component receives this manager when it opens.
                    netErrorCMD.OnPanelEnter(this);

                    tNetworkError.transform.parent = VRhead.transform;
                    // Placed one unit in front of the head and flipped by the same roll rule as
                    // the resolution popup.
                    tNetworkError.transform.localPosition = new Vector3(0, 0, 1f);

                    float uturn = VRhead.transform.localEulerAngles.z;
                    if (uturn > 90 && uturn < 270)
                    {

                        tNetworkError.transform.localRotation = Quaternion.Euler(0, 0, 180);
                    }
                    else
                    {
                        tNetworkError.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    }

                    isExsitNetworkErrorPl = true;

                    // Hides the tip so the loading text does not overlap the panel.
                    TipsController.Instance.ChangeTips(false, string.Empty, float.PositiveInfinity);

                    // In head control the panel is detached; the Transform.parent setter keeps its
                    // world pose, so it stays where it appeared. In remote mode it follows the
                    // head with its highlight on.
                    if (PlayerData.HeadControl)
                    {
                        tNetworkError.transform.parent = null;
                        netErrorCMD.SetCurHighit(false);
                    }
                    else
                    {
                        netErrorCMD.SetCurHighit(true);
                    }
                }
            }
            else
            {
                if (isExsitNetworkErrorPl)
                {
                    // The panel is notified before it is destroyed, and clearing the flag lets the
                    // key handlers run again.
                    netErrorCMD.OnPanelExist();
                    Destroy(tNetworkError);
                    isExsitNetworkErrorPl = false;
                }
            }
        }
        #endregion


        #region PlayPauseSetLogic

        /// <summary>
        /// 包括头控的暂停开始
        /// </summary>
        public override void VideoPause(GameObject playGO, GameObject pauseGO)
        {
            // Ignored while loading. PLAYING shows the play button, hides the pause button, pauses
            // and shows a 2-second tip. PAUSED reverses the buttons and resumes. Any other state
            // changes nothing.
            if (m_IsLoadStage)
            {
                return;
            }

            if (m_VideoPlayerController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                if (playGO != null)
                {
                    playGO.gameObject.SetActive(true);
                }

                if (pauseGO != null)
                {
                    pauseGO.gameObject.SetActive(false);
                }

                m_VideoPlayerController.Pause();

                TipsController.Instance.ChangeTips(true, "已暂停", 2f);
            }
            else if (m_VideoPlayerController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                if (playGO != null)
                {
                    playGO.gameObject.SetActive(false);
                }

                if (pauseGO != null)
                {
                    pauseGO.gameObject.SetActive(true);
                }

                m_VideoPlayerController.Play();
            }

        }
        #endregion

    }
}
