/*
 * Runs the 3D 360 video scene: it hands the player the local file from the jump parameter,
 * switches between head control and a remote, and reacts to gaze on tagged objects. Start
 * subscribes two handler pairs to the HeadCtr gaze events, so each gaze event runs both
 * OnHeadHover and OnGaze or OutGaze. Start also hooks the player's ready and end events, the
 * remote connection event and the remote's OK button. The UILoading fill level decides when a
 * hovered object acts. The counters count, gazeOnCount and gazeOutCount keep each hover or leave
 * from acting more than once, and the end of the video returns to the previous scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ralrarex.Panorama.QJ.Common;
using UnityEngine;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController;
using ralrarex.Panorama.QJ.PanoVideo.Base;
using ralrarex.Panorama.QJ.PanoVideo.PanoProBase;
namespace ralrarex.Panorama.QJ.PanoVideo.Pano3DVideo_360
{
    public class Pano3DVideo_360SceneManager : SceneManagerBase
    {
        public PlayPauseLogic ppL;
        public GameObject MojingMain;
        public GameObject VRhead;

        /// <summary>
        /// instances of this class.
        /// </summary>
        public static Pano3DVideo_360SceneManager Instance;

        /// <summary>
        /// player.
        /// </summary>
        public MediaPlayerCtrl MyVideoController;

        /// <summary>
        /// virtual key.
        /// </summary>
        public GameObject VirtualKey;

        /// <summary>
        /// to control whether is play or pause.
        /// </summary>
        public GameObject m_PlayPause;

        /// <summary>
        /// to change the definition.
        /// </summary>
        public GameObject m_ToggleKey;

        /// <summary>
        /// Read when the component is constructed; the explicit cast throws InvalidCastException if
        /// the stored parameter is a different type.
        /// </summary>
        PanoramaVideoParameter pvp = (PanoramaVideoParameter)PanoramaJumpLogic.PanoramaParameter;
        QJReportLog sRL = new QJReportLog();
        private HeadCtr m_HC = null;

        private float Utime3 = 0f;
        /// <summary>
        /// tstempTime marks the scene start; tsltime is the time from then until the player
        /// reported ready.
        /// </summary>
        TimeSpan tsltime, tstempTime;

        private PanoramaProductType m_CurrentProductType;

        public override PanoramaProductType GetCurProductType()
        {
            return this.m_CurrentProductType;
        }

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Looks up the play/pause logic by object name, replacing any inspector value; it is
            // needed later to swap the play and pause buttons.
            ppL = GameObject.Find("PlayPauseLogicGO").GetComponent<PlayPauseLogic>();
            tstempTime = new TimeSpan(DateTime.Now.Ticks);
            SceneCtrl.CountOffByType("1", "9");

            // These two handlers and the pair added in SetListenrGaze are all subscribed to the
            // same HeadCtr events.
            EventDelegate.Add(HeadCtr.Instance.onGaze, onGaze);
            EventDelegate.Add(HeadCtr.Instance.outGaze, outGaze);
            addTriggers();
            m_HC = HeadCtr.Instance;
            HeadCtr.Instance.UICross.fillAmount = 0f;

            InitListenrMediaPlayer();
            // When playback ends, the scene goes back.
            MyVideoController.OnEnd += OnVideoPlayCompleted;
            MyVideoController.m_strFileName = pvp.LocalPath;

            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;
            // Unless coming from the Vertical scene, the current setting is applied by passing
            // !HeadControl as the connection state. OnTelvafenCnn writes !connected back, so
            // HeadControl keeps its value; e.g. true gives connected false and shows the virtual
            // key and play/pause controls.
            if (PanoramaJumpLogic.LastSceneName != "Vertical")
            {
                OnTelvafenCnn(!PlayerData.HeadControl);
            }

            SetListenrGaze();
            StartCoroutine(InitSetAngle());
            //设置Telvafen中Ok键事件
            EventDelegate.Add(PTInputManager.Instance.OKBtnDo, OKBtnDo);  
        }

        //设置telvafen遥控器ok按键功能行为方法
        private void OKBtnDo()
        {
            // Null buttons make VideoPause only toggle the player and skip the play and pause
            // button objects.
            VideoPause(null,null);
        }

        private IEnumerator InitSetAngle()
        {
            yield return new WaitForSeconds(float.NegativeInfinity);
            float theAngle = 0f;
            // If POVHead does not parse, the view angle is left unchanged.
            if (float.TryParse(pvp.POVHead, out theAngle))
            {
                SceneCtrl.SetViewAngle(theAngle, MojingMain, VRhead);
                // The virtual key and play/pause panel are turned to the angle minus 180 in yaw,
                // keeping x and z; e.g. 90 gives -90.
                VirtualKey.transform.localEulerAngles = new Vector3(VirtualKey.transform.localEulerAngles.x, theAngle - 180, VirtualKey.transform.localEulerAngles.z);
                m_PlayPause.transform.localEulerAngles = new Vector3(m_PlayPause.transform.localEulerAngles.x, theAngle - 180, m_PlayPause.transform.localEulerAngles.z);
            }
        }

        private void OnTelvafenCnn(bool connected)
        {
            // Head control is on exactly when no remote is connected.
            PlayerData.HeadControl = !connected;
            if (connected)
            {
                QJ.Common.TipsController.Instance.ChangeTips(true, "遥控器已开启", 2.0f);
                VirtualKey.gameObject.SetActive(false);
                m_PlayPause.gameObject.SetActive(false);
                // Clears the cross fill after one second.
                StartCoroutine(hideFocus());
            }
            else
            {
                QJ.Common.TipsController.Instance.ChangeTips(true, "头控已开启", 2.0f);
                VirtualKey.gameObject.SetActive(true);
                m_PlayPause.gameObject.SetActive(true);
                // Shows the button for the next action: while not paused, the pause button is
                // visible; while paused, the play button is.
                if (MyVideoController.GetCurrentState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
                {
                    if (ppL.m_PlayBtnGO != null) { ppL.m_PlayBtnGO.gameObject.SetActive(false); }
                    if (ppL.m_PauseBtnGO != null) { ppL.m_PauseBtnGO.gameObject.SetActive(true); }
                }
                else
                {
                    if (ppL.m_PlayBtnGO != null) { ppL.m_PlayBtnGO.gameObject.SetActive(true); }
                    if (ppL.m_PauseBtnGO != null) { ppL.m_PauseBtnGO.gameObject.SetActive(false); }
                }
            }
        }

        public int GetSeekPosition()
        {
            // Returns 0 when no player is assigned.
            if(MyVideoController != null){
                    return MyVideoController.GetSeekPosition();
                    }
            return 0;
        }

        private void InitListenrMediaPlayer()
        {
            MyVideoController.OnReady += OnLiveReady;
            MyVideoController.OnErrorBack += OnLiveError;
        }

        private void OnLiveError(int errorType, int errorCode)
        {
        }

        private void OnLiveReady()
        {
            // On ready, the pause button is shown and the play button hidden.
            if (ppL.m_PlayBtnGO != null) { ppL.m_PlayBtnGO.gameObject.SetActive(false); }
            if (ppL.m_PauseBtnGO != null) { ppL.m_PauseBtnGO.gameObject.SetActive(true); }

            TimeSpan templtime = new TimeSpan(DateTime.Now.Ticks);
            // Duration makes the elapsed time non-negative. It is reported in milliseconds, then
            // CountOffByType is called with "2", following the "1" call in Start.
            tsltime = templtime.Subtract(tstempTime).Duration();
            QJ.Common.SceneCtrl.SetCoutOffObjectTime(string.Empty, tsltime.TotalMilliseconds.ToString());
            QJ.Common.SceneCtrl.CountOffByType("2", "9");

            InitCtrl();
        }

        private void InitCtrl()
        {
            // Once the player is ready, the head-control tip and controls are shown again only
            // when head control is on; with a remote, nothing changes.
            if (PlayerData.HeadControl)
            {
                QJ.Common.TipsController.Instance.ChangeTips(true, "头控已开启", 2.0f);

                VirtualKey.gameObject.SetActive(true);
                m_PlayPause.gameObject.SetActive(true);
            }
        }

        private void OnVideoPlayCompleted()
        {
            SceneCtrl.CreateInstance().Back();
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
            // Acts only when HeadCtr reports a hit object; its tag decides the branch.
            GameObject go = m_HC.GetCurHitObj();
            if (!go) return;
            if (hover)
            {
                ShowFocus();
                if (go.tag == "Virtual_key")
                {
                    // Zero marks that the leave for this hover has not been handled yet.
                    count = 0;
                    // The up animation on the key's parent plays once per hover; AnimationIsPlay
                    // is cleared again on leave.
                    if (!AnimationIsPlay)
                    {
                        AnimationIsPlay = true;
                        go.transform.parent.GetComponent<Animation>().Play("up");
                    }
                    HeadCtr.Instance.m_Sence.SetActive(false);
                    // A full UILoading fill, i.e. the gaze held until the loader completes, leaves
                    // the scene.
                    if (HeadCtr.Instance.UILoading.fillAmount == 1)
                    {
                        SceneCtrl.CreateInstance().Back();
                    }
                }
                if (go.tag == "Definition_Toggle")
                {
                    count = 0;
                    // On a full fill, the loader is hidden and the Toggle child eases up to y 20;
                    // hideToggle later moves it to -20.
                    if (ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UILoading.fillAmount == 1)
                    {
                        ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UILoading.gameObject.SetActive(false);
                        iTween.MoveTo(m_ToggleKey.transform.FindChild("Toggle").gameObject, iTween.Hash("y", 20, "easeType", "easeInOutExpo", "delay", 0.1f));
                    }
                }
                if (go.tag == "Definition_Puqing" || go.tag == "Definition_Biaoqing" || go.tag == "Definition_Gaoqing")
                {
                    count = 0;
                    // The first hover on a quality option stops every coroutine of this component,
                    // including pending hideFocus and hideToggle, so the toggle stays shown.
                    if (!IsStopAllToggle)
                    {
                        IsStopAllToggle = true;
                        StopAllCoroutines();
                    }
                    // On a full fill, both the cross and the loader are hidden and a tip names the
                    // chosen option.
                    if (HeadCtr.Instance.UILoading.fillAmount == 1)
                    {
                        HeadCtr.Instance.UICross.gameObject.SetActive(false);
                        HeadCtr.Instance.UILoading.gameObject.SetActive(false);
                        switch (go.tag)
                        {
                            case "Definition_Puqing":
                                ralrarex.Panorama.QJ.Common.TipsController.Instance.ChangeTips(true, "BOOOOM!!!!!Puqing", 1.5f);
                                break;
                            case "Definition_Biaoqing":
                                ralrarex.Panorama.QJ.Common.TipsController.Instance.ChangeTips(true, "BOOOOM!!!!!Biaoqing", 1.5f);
                                break;
                            case "Definition_Gaoqing":
                                ralrarex.Panorama.QJ.Common.TipsController.Instance.ChangeTips(true, "BOOOOM!!!!!Gaoqing", 1.5f);
                                break;
                            default:
                                break;
                        }

                        
                    }
                }
            }
            else
            {
                if (go.tag == "Virtual_key")
                {
                    // Leave handling runs once per hover, because the hover branch resets count to
                    // 0 and this sets it to 1.
                    if (count == 0)
                    {
                        count = 1;
                        AnimationIsPlay = false;
                        StartCoroutine(hideFocus());
                    }
                }
                if (go.tag == "Definition_Toggle")
                {
                    if (count == 0)
                    {
                        count = 1;
                        // The loader is made visible and empty for the next gaze, and the toggle
                        // slides back down after five seconds.
                        ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UILoading.gameObject.SetActive(true);
                        ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UILoading.fillAmount = 0f;
                        StartCoroutine(hideFocus());
                        StartCoroutine(hideToggle());
                    }

                }
                if (go.tag == "Definition_Puqing" || go.tag == "Definition_Biaoqing" || go.tag == "Definition_Gaoqing")
                {
                    if (count == 0)
                    {
                        count = 1;
                        // Clears the flag so the next hover on a quality option stops the
                        // coroutines again.
                        IsStopAllToggle = false;
                        HeadCtr.Instance.UICross.gameObject.SetActive(true);
                        HeadCtr.Instance.UILoading.gameObject.SetActive(true);
                        HeadCtr.Instance.UICross.fillAmount = 0f;
                        HeadCtr.Instance.UILoading.fillAmount = 0f;
                        StartCoroutine(hideFocus());
                        StartCoroutine(hideToggle());
                    }
                }
                // Every leave with a hit object resets the head gaze state, whatever its tag.
                m_HC.ResetHead();
            }
        }

        private IEnumerator hideToggle()
        {
            // Five seconds after a leave, eases the Toggle child down to y -20, unless
            // StopAllCoroutines runs first.
            yield return new WaitForSeconds(5);
            iTween.MoveTo(m_ToggleKey.transform.FindChild("Toggle").gameObject, iTween.Hash("y", -20, "easeType", "easeInOutExpo", "delay", 0.1f));
        }

        private void ShowFocus()
        {
            // Sets the cross fill to full on hover.
            if (ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount != 1)
            {
                ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount = 1;
            }
        }

        private IEnumerator hideFocus()
        {
            // Clears the cross fill after one second, unless the coroutine is stopped first.
            yield return new WaitForSeconds(1);
            ralrarex.Panorama.QJ.Common.HeadCtr.Instance.UICross.fillAmount = 0;
        }


        /// <summary>
        /// count, AnimationIsPlay and IsStopAllToggle carry OnHeadHover state between a hover and
        /// its leave.
        /// </summary>
        int count = 0;
        bool AnimationIsPlay = false;
        bool IsStopAllToggle = false;
        /// <summary>
        /// 当需要判断的物体在场景中是否有没有时 使用此方法添加触发条件
        /// </summary>
        public void addTriggers()
        {
            List<string> triggers = new List<string>()
                           {
                   "Virtual_key",
                   "Definition_Toggle",
                   "Definition_Puqing",
                   "Definition_Biaoqing",
                   "Definition_Gaoqing",
                   "OnGazeItem"
                           };
            // Hands HeadCtr the tag list, covering each tag OnHeadHover branches on plus
            // OnGazeItem.
            HeadCtr.Instance.AddTriggers(triggers);
        }

        void ReportLog(int mType)
        {
            string strUrl = string.Empty;
        }

        void Update()
        {
        }

        #region[视频暂停和播放方法]
        /// <summary>
        /// PlayOrPause video.
        /// </summary>
        /// <param name="playGO">play gameObject.</param>
        /// <param name="pauseGO">pause gameobject.</param>
        public override void VideoPause(GameObject playGO,GameObject pauseGO)
        {
            // Only the PLAYING and PAUSED states toggle; in any other state nothing happens.
            // Pausing shows the play object, hides the pause object and shows a pause tip;
            // resuming does the reverse without a tip.
            if (MyVideoController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
            {
                if (playGO!=null) {playGO.gameObject.SetActive(true);}
                if (pauseGO!=null) {pauseGO.gameObject.SetActive(false);}
                MyVideoController.Pause();
                QJ.Common.TipsController.Instance.ChangeTips(true, "已暂停", 2.0f);
            }
            else if (MyVideoController.GetCurrentState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED)
            {
                if (playGO!=null) {playGO.gameObject.SetActive(false);}
                if (pauseGO!=null) {pauseGO.gameObject.SetActive(true);}
                MyVideoController.Play();
            }
        }
        #endregion

        #region[Gaze事件处理方法]

        /// <summary>
        /// gazeOnCount stops a gaze item from being clicked again until OutGaze; gazeOutCount stops
        /// OutClick from repeating until a completed gaze resets it.
        /// </summary>
        int gazeOnCount = 0;
        int gazeOutCount = 0;
        /// <summary>
        /// 触碰到需要判断的物体时触发的方法 此方法依赖与HeadCtr脚本
        /// </summary>
        internal void SetListenrGaze()
        {
            EventDelegate.Add(HeadCtr.Instance.onGaze, OnGaze);
            EventDelegate.Add(HeadCtr.Instance.outGaze, OutGaze);
        }


        /// <summary>
        /// 当头控注视触发某物体时执行的方法
        /// </summary>
        private void OnGaze()
        {
            // Fills the cross on any gaze, before checking for a hit object.
            if (HeadCtr.Instance.UICross.fillAmount != 1)
            {
                HeadCtr.Instance.UICross.fillAmount = 1;
            }
            GameObject curGo = HeadCtr.Instance.GetCurHitObj();
            if (!curGo) return;
            // Clicks only once the loader is full and no click has happened since the last leave.
            if (HeadCtr.Instance.UILoading.fillAmount == 1 && gazeOnCount == 0)
            {
                gazeOutCount = 0;
                if (curGo.GetComponent<GazeItemBase>() != null)
                {
                    gazeOnCount = 1;
                    // Both OnClick overloads are called, the second with this manager.
                    curGo.GetComponent<GazeItemBase>().OnClick();
                    curGo.GetComponent<GazeItemBase>().OnClick(this);
                }
            }
        }
        /// <summary>
        /// 当头控离开某物体时执行的方法
        /// </summary>
        private void OutGaze()
        {
            // Leaving always re-arms clicking, even with no hit object.
            gazeOnCount = 0;
            GameObject curGo = HeadCtr.Instance.GetCurHitObj();
            if (!curGo) return;
            // OutClick fires on the first leave, and then again only after a completed gaze has
            // reset gazeOutCount.
            if (curGo.GetComponent<GazeItemBase>() != null && gazeOutCount == 0)
            {
                gazeOutCount = 1;
                curGo.GetComponent<GazeItemBase>().OutClick();
            }
            // Clears the cross after one second and resets the head gaze state.
            HideFocus(1);
            HeadCtr.Instance.ResetHead();
        }
        #endregion

        #region[隐藏光标]
        public void HideFocus(float f)
        {
            // Starts the one-second cross clear through hideFocus.
            StartCoroutine(hideFocus());
        }
        #endregion
    }
}
