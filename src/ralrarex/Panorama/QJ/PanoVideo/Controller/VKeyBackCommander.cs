/*
 * Handles gaze on the VR player's virtual back key. Init subscribes OnGaze and OutGaze to
 * HeadCtr's gaze events, registers the gazable tags and clears the cursor. Both handlers feed
 * OnHeadHover, which fills the cursor, raises the key with its "up" animation and returns to the
 * previous scene once the gaze-loading fill is complete. On gaze out it hides the cursor after one
 * second and resets the head.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ralrarex.Panorama.QJ.PanoVideo.Controller
{
    /// <summary>
    /// vr播放器虚拟返回键控制命令
    /// </summary>
    public class VKeyBackCommander : Base.FunctionCommanderBase
    {
        private static VKeyBackCommander m_Instance = null;
        public static VKeyBackCommander Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // The instance is looked up with FindObjectOfType and cached. If none exists
                    // in the scene, an error is logged and null is returned, and this repeats on
                    // each access until one is found.
                    m_Instance = (VKeyBackCommander)FindObjectOfType(typeof(VKeyBackCommander));
                }
                if (!m_Instance)
                    Debug.LogError("===============ZJDebug===============" +
                        "VKeyBackCommander could not find himself!", null);
                return m_Instance;
            }
        }

        Common.HeadCtr m_HeadCtrl;

        

        public Common.HeadCtr HeadCtrl
        {
            get { return m_HeadCtrl; }
            set { m_HeadCtrl = value; }
        }
        /// <summary>
        /// count and AnimationIsPlay form a latch: the "up" animation starts once per hover and is
        /// re-armed only on the first gaze-out after it.
        /// </summary>
        int count = 0;
        bool AnimationIsPlay;
        internal override void Init()
        {
            EventDelegate.Add(Common.HeadCtr.Instance.onGaze, OnGaze);
            EventDelegate.Add(Common.HeadCtr.Instance.outGaze, OutGaze);
            AddTriggers();
            HeadCtrl = Common.HeadCtr.Instance;
            Common.HeadCtr.Instance.UICross.fillAmount = 0;
        }

        /// <summary>
        /// 添加需要控制的组件
        /// </summary>
        public void AddTriggers()
        { 
            // Only objects with these tags are reported as hits by HeadCtr.
            List<string> sourceTags = new List<string>() 
            {
                "Virtual_key",
                "OnGazeItem"
            };
            Common.HeadCtr.Instance.AddTriggers(sourceTags);
        }

        public void OnGaze()
        {
            OnHeadHover(true);
        }

        public void OutGaze()
        {
            OnHeadHover(false);
        }

        public void OnHeadHover(bool hover)
        {
            GameObject tempObj = HeadCtrl.GetCurHitObj();
            // With no hit object, the cursor is cleared immediately and nothing else happens.
            if (tempObj == null)
            {
                Common.HeadCtr.Instance.UICross.fillAmount = 0;
                return;
            }
            if (hover)
            {
                if (Common.HeadCtr.Instance.UICross.fillAmount != 1)
                {
                    Common.HeadCtr.Instance.UICross.fillAmount = 1;
                }
                if (tempObj.tag == "Virtual_key")
                {
                    count = 0;
                    if (!AnimationIsPlay)
                    {
                        AnimationIsPlay = true;
                        // The key's parent must carry an Animation component with an "up" clip;
                        // otherwise GetComponent returns null and Play throws.
                        tempObj.transform.parent.GetComponent<Animation>().Play("up");

                    }
                    Common.HeadCtr.Instance.m_Sence.SetActive(false);

                    // Back fires only when the loading fill is exactly 1 at the moment this
                    // handler runs.
                    if (Common.HeadCtr.Instance.UILoading.fillAmount == 1)
                    {
                        Common.SceneCtrl.CreateInstance().Back();
                    }
                }

            }
            else
            {
                // The cursor is cleared after a one-second delay rather than at once.
                StartCoroutine(hideFocus());

                if (tempObj.tag == "Virtual_key" && count == 0)
                {
                    count = 1;
                    AnimationIsPlay = false;
                }
                HeadCtrl.ResetHead();


            }
        }

        IEnumerator hideFocus()
        {
            yield return new WaitForSeconds(1);
            Common.HeadCtr.Instance.UICross.fillAmount = 0;
        }
    }
}
