/*
 * Shows a timed tip panel kept one unit in front of the VR head. Start attaches the panel to the
 * head taken from SceneEvent, finds the panel and label children, and hides them. Update turns the
 * panel 180 degrees when the head rolls upside down. ChangeTips shows text through a coroutine
 * that hides it after a duration.
 */
using UnityEngine;
using System.Collections;
namespace ralrarex.Panorama.QJ.Common
{
    public class TipsController : MonoBehaviour
    {
        public static TipsController Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // The instance is looked up on first access; if none exists in the scene it
                    // stays null and an error is logged.
                    m_Instance = FindObjectOfType(typeof(TipsController)) as TipsController;
                }

                if (!m_Instance)
                {
                    Debug.LogError("TipsController could not find himself!");
                }

                return m_Instance;
            }
        }
        private static TipsController m_Instance;

        UIPanel m_Pl_Tips;
        UILabel m_Lbl_Tips;

        MojingVRHead mojingVRHead;
        GameObject mojingVRHeadGO;
        bool flipScreen;

        // Use this for initialization
        void Start()
        {
            // Relies on SceneEvent.Awake having already set Instance.
            mojingVRHead = SceneEvent.Instance.mMojingVRHead;
            if (!mojingVRHead)
            {
                mojingVRHead = InteractiveMethod.Instance;
            }
            // Parenting to the head makes the tip follow the gaze.
            transform.parent = mojingVRHead.transform;
            transform.localPosition = new Vector3(0, 0, 1f);
            mojingVRHeadGO = mojingVRHead.gameObject;


            m_Pl_Tips = gameObject.transform.FindChild("Pl_Tips").GetComponent<UIPanel>();
            m_Lbl_Tips = m_Pl_Tips.transform.FindChild("Label").GetComponent<UILabel>();

            ToggleTips(false, string.Empty);
        }

        // Update is called once per frame
        void Update()
        {
            if (mojingVRHeadGO == null)
                return;

            transform.localPosition = new Vector3(0, 0, 1f);
            float zAngle = mojingVRHeadGO.transform.localEulerAngles.z;
            if (!flipScreen)
            {
                // The flip has hysteresis: it turns on for a roll between 135 and 225 degrees and
                // off only within 45 degrees of upright, so a roll of 200 flips the panel and a
                // later roll of 100 leaves it flipped.
                if (zAngle > 135 && zAngle < 225)
                {
                    flipScreen = true;
                    FlipScreen();
                }
            }
            else
            {
                if (zAngle > 315 || zAngle < 45)
                {
                    flipScreen = false;
                    FlipScreen();
                }
            }
        }

        /// <summary>
        /// 将UI界面翻转180°
        /// </summary>
        void FlipScreen()
        {
            Quaternion temp = mojingVRHeadGO.transform.localRotation;
            // Head rotation is zeroed so the turn is made in the head's unrotated frame, then
            // restored.
            mojingVRHeadGO.transform.localRotation = Quaternion.identity;
            transform.RotateAround(m_Pl_Tips.transform.position, new Vector3(0, 0, 1), 180);
            mojingVRHeadGO.transform.localRotation = temp;
        }

        void ToggleTips(bool isShow, string tipStr = "")
        {
            // Guards against calls made before Start has found the children.
            if (m_Pl_Tips == null || m_Lbl_Tips == null)
                return;

            m_Pl_Tips.gameObject.SetActive(isShow);
            if (isShow)
            {
                m_Lbl_Tips.text = tipStr;
            }
        }

        IEnumerator YieldHideTips(string str, float duration)
        {
            ToggleTips(true, str);

            // With the default infinite duration this wait never ends, so the tip stays until it
            // is hidden.
            yield return new WaitForSeconds(duration);

            ToggleTips(false, string.Empty);
        }


        /// <summary>
        /// 右上角显示错误提示
        /// </summary>
        /// <param name="isShow"></param>
        /// <param name="str"></param>
        /// <param name="duration">持续时间，默认为无限长，当消息弹出后关闭当前消息</param>
        public void ChangeTips(bool isShow, string str = "", float duration = float.PositiveInfinity)
        {
            Debug.Log("TipC:" + transform.localPosition);

            if (isShow)
            {
                // Stops an earlier timer from hiding the new tip early.
                StopAllCoroutines();
                StartCoroutine(YieldHideTips(str, duration));
            }
            else
            {
                ToggleTips(false, string.Empty);
            }
        }
    }
}
