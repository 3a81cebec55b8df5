/*
 * A gaze item that closes the resolution list without changing playback: its parameterless OnClick
 * clears ToggleItemLogic.isExsitResolutionPl and destroys m_PreResolutionGO.
 */
using UnityEngine;
using ralrarex.Panorama.QJ.Common;


namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController
{
    public class ToggleCloseBackLogic : Base.GazeItemBase 
    {
        public GameObject m_VRHead;
        /// <summary>
        /// 要关闭的GO
        /// </summary>
        public GameObject m_PreResolutionGO;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public override void OnClick()
        {
            // The flag is cleared together with the destroy, as the three resolution items do.
            ToggleItemLogic.isExsitResolutionPl = false;
            Destroy(m_PreResolutionGO);
        }

        public override void OutClick()
        {
        }
    }
}
