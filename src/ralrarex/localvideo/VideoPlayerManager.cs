/*
 * Forwards each remote button event it overrides from WinBase to the player window, returning true
 * whatever the window does, and StartPlay passes all its arguments straight to that window.
 * Enabling fits the UI to the glasses' field of view through ResetUIDepth(true); disabling hands
 * depth back to SceneInitializer.
 */
using UnityEngine;
using Mogo.Util;

namespace ralrarex.localvideo
{
    public class VideoPlayerManager : WinBase
    {
        public Transform ScalTransform;
        public Transform SphereTransorm;


        public VideoPlayerWindow m_PlayerWindow;

        void OnEnable()
        {
            Loom Unused = Loom.Current;
            ResetUIDepth(true);
        }

        void OnDisable()
        {
            ResetUIDepth(false);
        }

        public override bool OnBackButtonClick()
        {
            m_PlayerWindow.OnBackButtonClick();
            return true;
        }


        public void StartPlay(string title, string quality,string strUrl, bool is3D, int startTime, bool isSoft = true, int decodeType = 0)
        {

            Debug.LogWarning("VideoPlayerManager StartPlay");
            m_PlayerWindow.StartPlay(title, quality, strUrl, is3D, startTime, isSoft, decodeType);

        }

        public override bool OnOkButtonClick()
        {
            m_PlayerWindow.OnOkButtonClick();
            return true;
        }

        public override bool OnMenuButtonClick() 
        {
            m_PlayerWindow.OnMenuButtonClick();
            return true;
        }

        public override bool OnUpButtonClick()
        {
            m_PlayerWindow.OnUpButtonClick();
            return true;
        }

        public override bool OnDownButtonClick()
        {
            m_PlayerWindow.OnDownButtonClick();
            return true;
        }
        
        public override bool OnRightButtonClick()
        {
            m_PlayerWindow.OnRightButtonClick();
            return true;
        }

        public override bool OnLeftButtonClick()
        {
            m_PlayerWindow.OnLeftButtonClick();
            return true;
        }

        public override bool OnRightButtonUpClick()
        {
            m_PlayerWindow.OnRightButtonUp();
            return true;
        }

        public override bool OnLeftButtonUpClick() 
        {
            m_PlayerWindow.OnLeftButtonUp();
            return true;
        }

        public override bool OnUpButtonPressUp()
        {
            m_PlayerWindow.OnUpButtonPressUp();
            return true;
        }

        public override bool OnDownUpButtonPressUp()
        {
            m_PlayerWindow.OnDownButtonPressUp();
            return true;
        }

        public override bool OnOkButtonPressUp()
        {
            m_PlayerWindow.OnOkButtonPressUp();
            return true;
        }

        /// <summary>
        /// With player true, finds the UIRoot and returns if none exists, sets its z to 3.5, or to
        /// 5 when the FOV is approximately 96, then scales ScalTransform in x and y by tan(fov/2) /
        /// tan(defaultFov/2).
        /// </summary>
        public void ResetUIDepth(bool player)
        {
            if (player)
            {
                UIRoot _root = UnityEngine.GameObject.FindObjectOfType<UIRoot>();
                if(_root == null)
                {
                    return;
                }

                Vector3 rootCurrPos = _root.transform.localPosition;
                float fov = MojingSDK.Unity_GetGlassesFOV ();
                rootCurrPos.z = 3.5f;
                if(Mathf.Approximately(96, fov))
                {
                    rootCurrPos.z = 5;
                }
                _root.transform.localPosition = rootCurrPos;

                // The reference FOV is 98, 110 when fov is within 1 of 88, and 88 below 88; the
                // last test wins, so 87.5 ends at 88. Example: fov 96 gives tan 48° / tan 49° ≈
                // 1.1106 / 1.1504 ≈ 0.965, and fov 88 gives tan 44° / tan 55° ≈ 0.9657 / 1.4281 ≈
                // 0.676.
                float defaultFov = 98;
                if (Mathf.Abs(fov - 88) < 1)
                {
                    defaultFov = 110;
                }

                if (fov < 88)
                {
                    defaultFov = 88;
                }
                float value = Mathf.Tan(fov/2 * Mathf.Deg2Rad) / Mathf.Tan(defaultFov/2 * Mathf.Deg2Rad);
                ScalTransform.localScale = new Vector3(value, value, 1);
            }
            else
            {
                SceneInitializer.ResetUIDepth();
            }
        }
        
    }
}
