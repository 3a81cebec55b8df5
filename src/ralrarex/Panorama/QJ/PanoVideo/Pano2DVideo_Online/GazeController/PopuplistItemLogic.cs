/*
 * A gaze item that shows and hides the resolution list panel. Start hides the list, and each
 * parameterless OnClick flips its active state.
 */
using UnityEngine;
using ralrarex.Panorama.QJ.PanoVideo.Base;

namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController
{
    public class PopuplistItemLogic : Base.GazeItemBase
    {
        public UIPanel m_List;

        // Use this for initialization
        void Start()
        {
            m_List.gameObject.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 显示分辨率列表
        /// </summary>
        public override void OnClick()
        {
            // Toggles on activeSelf: a hidden list opens and an open one closes, regardless of its
            // parents' active state.
            if (!m_List.gameObject.activeSelf)
            {
                m_List.gameObject.SetActive(true);
            }
            else
            {
                m_List.gameObject.SetActive(false);
            }
        }

        public override void OutClick()
        {
        }
    }
}
