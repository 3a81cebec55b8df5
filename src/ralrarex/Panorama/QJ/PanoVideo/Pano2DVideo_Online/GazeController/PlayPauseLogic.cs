/*
 * A gaze item that toggles playback by handing its two buttons to the scene manager's VideoPause,
 * which pauses or resumes and swaps which button is shown. It works with any SceneManagerBase,
 * since it only calls the virtual method.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController 
{
    public class PlayPauseLogic : Base.GazeItemBase 
    {

        /// <summary>
        /// 播放按钮,播放时不显示，暂停时显示
        /// </summary>
        public GameObject m_PlayBtnGO;

        /// <summary>
        /// 暂停按钮,播放时显示，暂停时不显示
        /// </summary>
        public GameObject m_PauseBtnGO;

        Pano2DVideo_OnlineSceneManager manager;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public override void OnClick(Base.SceneManagerBase sceneManager)
        {
            // Either button field may be left unassigned; Pano2DVideoSceneManager.VideoPause skips
            // null objects.
            sceneManager.VideoPause(m_PlayBtnGO, m_PauseBtnGO);
        }

        public override void OutClick()
        {
        }

        public override void OnClick()
        {
        }
    }
}
