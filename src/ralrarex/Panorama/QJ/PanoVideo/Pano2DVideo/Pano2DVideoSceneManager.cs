/*
 * Runs the scene that plays a local 2D panorama video. Start wires the player, gaze and
 * remote-control events: the file path comes from PanoramaJumpLogic's parameter, and OK on the
 * remote toggles pause. It also adds two pairs of gaze handlers: OnHeadHover for the virtual back
 * key, and OnGaze/OutGaze for GazeItemBase items such as the play/pause button. OnTelvafenCnn
 * switches between remote mode and head-control mode by showing or hiding the virtual key and
 * play/pause panel and syncing the button state. When the player reports ready, the time since
 * Start is logged and the head-control tip is shown; when the video ends, the scene goes back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController;
using ralrarex.Panorama.QJ.PanoVideo;
using ralrarex.Panorama.QJ.PanoVideo.Base;


namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo
{
    public class Pano2DVideoSceneManager : SceneManagerBase
    {
        public PlayPauseLogic ppL;
        #region attribue

        public GameObject MojingMain;
        public GameObject VRhead;
        public MediaPlayerCtrl MyVideoController;

        float Utime3;
        TimeSpan tsltime;
        TimeSpan tstempTime;

        HeadCtr m_HC;
        public GameObject VirtualKey;

        public GameObject m_PlayPause;

        QJReportLog sRL = new QJReportLog();

        /// <summary>
        /// Read by the field initializer when the component is constructed. The cast throws
        /// InvalidCastException if the current parameter is not a PanoramaVideoParameter.
        /// </summary>
        PanoramaVideoParameter pvp = (PanoramaVideoParameter)PanoramaJumpLogic.PanoramaParameter;
        #endregion

        #region Instance

        /// <summary>
        /// Set in Awake, so the most recently awakened manager is the one held here.
        /// </summary>
        public static Pano2DVideoSceneManager Instance;

        public override PanoramaProductType GetCurProductType()
        {
            return m_CurrentProductType;
        }

        PanoramaProductType m_CurrentProductType;

        #endregion

        /// <summary>
        /// Latch for the virtual key's "up" animation, using the same scheme as VKeyBackCommander:
        /// one play per hover, re-armed on the following gaze-out.
        /// </summary>
        int count;
        bool AnimationIsPlay;

        #region all event

        void Awake()
        {
            Instance = this;
        }


        void Start()
        {
            // Requires a GameObject named PlayPauseLogicGO with a PlayPauseLogic on it. Find
            // returns null otherwise, and the GetComponent call throws.
            ppL = GameObject.Find("PlayPauseLogicGO").GetComponent<PlayPauseLogic>();

            // Start time for the load metric. OnLiveReady subtracts it to get how long the player
            // took to become ready.
            tstempTime = new TimeSpan(System.DateTime.Now.Ticks);

            SceneCtrl.CountOffByType("1", "1");//加载播放器打点

            EventDelegate.Add(PTInputManager.Instance.OKBtnDo, OKBtnDo);


            // This pair drives OnHeadHover. SetListenrGaze adds a second pair, so every gaze event
            // reaches both sets of handlers.
            EventDelegate.Add(Common.HeadCtr.Instance.onGaze, onGaze);
            EventDelegate.Add(Common.HeadCtr.Instance.outGaze, outGaze);

            addTriggers();

            m_HC = HeadCtr.Instance;


            HeadCtr.Instance.UICross.fillAmount = 0;

            InitListenrMediaPlayer();
            // Finishing the video leaves the scene through OnVideoPlayCompleted.
            MyVideoController.OnEnd += OnVideoPlayCompleted;

            MyVideoController.m_strFileName = ((PanoramaVideoParameter)(PanoramaJumpLogic.PanoramaParameter)).LocalPath;

            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;
            // OnTelvafenCnn(!HeadControl) sets HeadControl to !!HeadControl, so the mode is
            // unchanged, but the tip and show/hide work for that mode still run. For example, with
            // HeadControl true it passes false, which shows the virtual key and the play/pause
            // panel. This is skipped when the previous scene was named Vertical.
            if (PanoramaJumpLogic.LastSceneName != "Vertical")
            {
                OnTelvafenCnn(!PlayerData.HeadControl);
            }

            SetListenrGaze();
            StartCoroutine(InitSetAngle());          
        }

        private void OKBtnDo()
        {
            VideoPause(null,null);
        }

        IEnumerator InitSetAngle()
        {
            yield return new WaitForSeconds(Mathf.NegativeInfinity);
            float theAngle = 0;
            // If POVHead does not parse, the view and the panels keep their current rotation.
            if (float.TryParse(pvp.POVHead, out theAngle))
            {
                SceneCtrl.SetViewAngle(theAngle, MojingMain, VRhead);

                // Only the yaw changes: the panels get theAngle - 180 while x and z are kept. For
                // example, POVHead "90" gives a yaw of -90.
                VirtualKey.transform.localEulerAngles = new Vector3(VirtualKey.transform.localEulerAngles.x, theAngle - 180, VirtualKey.transform.localEulerAngles.z);
                m_PlayPause.transform.localEulerAngles = new Vector3(m_PlayPause.transform.localEulerAngles.x, theAngle - 180, m_PlayPause.transform.localEulerAngles.z);
            }
        }

        /// <summary>
        /// 遥控器状态改变
        /// </summary>
        /// <param name="connected"></param>
        private void OnTelvafenCnn(bool connected)
        {
            // A connected remote means head control is off, and a disconnected one means it is on.
            // Other input handlers, such as NetworkErrorPlCMD's, check this flag.
            PlayerData.HeadControl = !connected;
            if (connected)
            {
                TipsController.Instance.ChangeTips(true, "遥控器已开启", 2);

                VirtualKey.gameObject.SetActive(false);
                m_PlayPause.gameObject.SetActive(false);
                // Remote mode hides the gaze panels and clears the cursor after one second.
                StartCoroutine(hideFocus());
            }
            else
            {
                TipsController.Instance.ChangeTips(true, "头控已开启", 2);

                VirtualKey.gameObject.SetActive(true);
                m_PlayPause.gameObject.SetActive(true);

                // In head-control mode the buttons mirror the player. Any state other than PAUSED
                // shows the pause button and hides play, while PAUSED shows play. An unassigned
                // button is skipped.
                if (MyVideoController.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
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
            }
        }

        public int GetSeekPosition()
        {
            if (MyVideoController != null)
            {
                // Returns 0 when no player is assigned.
                return MyVideoController.GetSeekPosition();
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 初始化vr播放器回调
        /// </summary>
        void InitListenrMediaPlayer()
        {
            MyVideoController.OnReady += OnLiveReady;
            MyVideoController.OnErrorBack += OnLiveError;
        }

        /// <summary>
        /// vr播放器播放异常
        /// </summary>
        /// <param name="iCode"></param>
        /// <param name="iCodeExtra"></param>
        void OnLiveError(int iCode, int iCodeExtra)
        {
        }

        /// <summary>
        /// vr参数加载完成
        /// </summary>
        private void OnLiveReady()
        {
            if (ppL.m_PlayBtnGO!=null)
            {
                ppL.m_PlayBtnGO.gameObject.SetActive(false);
            }
            if (ppL.m_PauseBtnGO!=null)
            {
                ppL.m_PauseBtnGO.gameObject.SetActive(true);
            }


            #region 数数打点
            // Ticks are 100 ns units, and Duration makes the difference non-negative. For example,
            // a ready event 2.5 s after Start reports "2500" milliseconds.
            TimeSpan temptime = new TimeSpan(System.DateTime.Now.Ticks);
            tsltime = temptime.Subtract(tstempTime).Duration();
            SceneCtrl.SetCoutOffObjectTime("", tsltime.TotalMilliseconds.ToString());

            SceneCtrl.CountOffByType("2", "1"); //加载播放器打点



            #endregion


            InitCtrl();
        }



        private void InitCtrl()
        {
            // Only head-control mode needs action here; in remote mode the panels stay as
            // OnTelvafenCnn left them.
            if (PlayerData.HeadControl)//true为头控
            {
                TipsController.Instance.ChangeTips(true, "头控已开启", 2);

                VirtualKey.gameObject.SetActive(true);
                m_PlayPause.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 播放完成
        /// </summary>
        private void OnVideoPlayCompleted()
        {
            Common.SceneCtrl.CreateInstance().Back();

        }

        public void onGaze()
        {
            OnHeadHover(true);
        }

        public void outGaze()
        {
            OnHeadHover(false);

        }
        public void OnHeadHover(bool hover)
        {
            GameObject tempObj = m_HC.GetCurHitObj();

            // With no hit object the handler ends without touching the cursor, unlike
            // VKeyBackCommander, which clears it.
            if (tempObj == null)
            {
                return;
            }
            if (hover)
            {
                ShowFocus();
                if (tempObj.tag == "Virtual_key")
                {
                    count = 0;
                    if (!AnimationIsPlay)
                    {
                        AnimationIsPlay = true;
                        tempObj.transform.parent.GetComponent<Animation>().Play("up");
                    }
                    Common.HeadCtr.Instance.m_Sence.SetActive(false);
                    // Reaching a full loading fill while gazing at the virtual key leaves the
                    // scene.
                    if (Common.HeadCtr.Instance.UILoading.fillAmount == 1)
                    {
                        Common.SceneCtrl.CreateInstance().Back();
                    }
                }
            }
            else
            {
                // Only the first gaze-out after a virtual-key hover re-arms the animation and
                // schedules the cursor to clear. ResetHead runs on every gaze-out that has a hit
                // object.
                if (tempObj.tag == "Virtual_key" && count == 0)
                {
                    count = 1;
                    AnimationIsPlay = false;

                    StartCoroutine(hideFocus());
                }

                m_HC.ResetHead();
            }
        }

        private void ShowFocus()
        {
            if (Common.HeadCtr.Instance.UICross.fillAmount != 1)
            {
                Common.HeadCtr.Instance.UICross.fillAmount = 1;
            }
        }

        IEnumerator hideFocus()
        {
            yield return new WaitForSeconds(1);
            Common.HeadCtr.Instance.UICross.fillAmount = 0;
        }

        public void addTriggers()
        {
            List<string> sourceTags = new List<string>() 
            {
                "Virtual_key",
                "OnGazeItem"
            };
            HeadCtr.Instance.AddTriggers(sourceTags);
        }

        void ReportLog(int mType)
        {
            string overName = string.Empty;
        }
        #endregion


        void Update()
        {
        }

        /// <summary>
        /// 暂停的响应
        /// </summary>
        /// <param name="playGO"></param>
        /// <param name="pauseGO"></param>
        public override void VideoPause(GameObject playGO, GameObject pauseGO)
        {
            // Toggles by player state. PLAYING pauses and shows the play button; PAUSED resumes
            // and shows the pause button; any other state does nothing. Passing nulls, as OKBtnDo
            // does, changes only the player.
            if (MyVideoController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                if (playGO != null)
                {
                    playGO.gameObject.SetActive(true);
                }
                if (pauseGO != null)
                {
                    pauseGO.gameObject.SetActive(false);
                }

                MyVideoController.Pause();
                // Only pausing shows a tip; resuming is silent.
                TipsController.Instance.ChangeTips(true, "已暂停", 2);
            }
            else if (MyVideoController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                if (playGO != null)
                {
                    playGO.gameObject.SetActive(false);
                }
                if (pauseGO != null)
                {
                    pauseGO.gameObject.SetActive(true);
                }
                MyVideoController.Play();
            }
        }
        internal void SetListenrGaze()
        {
            EventDelegate.Add(HeadCtr.Instance.onGaze, OnGaze);
            EventDelegate.Add(HeadCtr.Instance.outGaze, OutGaze);
        }

        /// <summary>
        /// Latches that make a gaze-on click only once until the next gaze-out, and a gaze-out
        /// notify an item only once until the next click.
        /// </summary>
        int m_GazeOnCount = 0;
        int m_GazeOutCount = 0;
        void OnGaze()
        {
            /*******点击过度效果*******/
            if (HeadCtr.Instance.UICross.fillAmount != 1)
            {
                HeadCtr.Instance.UICross.fillAmount = 1;
            }

            /*******点击播放暂停*******/

            UnityEngine.GameObject tempGO = HeadCtr.Instance.GetCurHitObj();
            if (tempGO == null)
            {
                return;
            }

            // A click happens only when the loading fill is full and no click has fired since the
            // last gaze-out. Both OnClick overloads are called, so an item may implement either
            // one.
            if (HeadCtr.Instance.UILoading.fillAmount == 1 && m_GazeOnCount == 0)
            {
                m_GazeOutCount = 0;
                if (tempGO.GetComponent<Base.GazeItemBase>() != null)
                {
                    m_GazeOnCount = 1;
                    tempGO.GetComponent<Base.GazeItemBase>().OnClick();
                    tempGO.GetComponent<Base.GazeItemBase>().OnClick(this);
                }
            }
        }
        void OutGaze()
        {
            // Re-arms the click latch for the next gaze.
            m_GazeOnCount = 0;

            UnityEngine.GameObject tempGO = HeadCtr.Instance.GetCurHitObj();
            if (tempGO == null)
            {
                return;
            }

            if (tempGO.GetComponent<Base.GazeItemBase>() != null && m_GazeOutCount == 0)
            {
                m_GazeOutCount = 1;
                tempGO.GetComponent<Base.GazeItemBase>().OutClick();
            }
            HideFocus(1);
            HeadCtr.Instance.ResetHead();
        }

        /// <summary>
        /// The cursor clears one second later through the hideFocus coroutine.
        /// </summary>
        public void HideFocus(float f)
        {
            StartCoroutine(hideFocus());
        }
    }
}
