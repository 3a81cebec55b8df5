/*
 * A resolution-list item that switches online playback to GdPlayUrl and records curResolution 0.
 * OnClick stops the current stream, plays the new one, and resets the manager's load stage,
 * coroutines, tip and cursor. It then closes the list by clearing
 * ToggleItemLogic.isExsitResolutionPl and destroying m_PreResolutionGO.
 */
using UnityEngine;
using ralrarex.Panorama.QJ.Common;

namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController
{
    public class PuqingLogic : Base.GazeItemBase
    {
        Pano2DVideo_OnlineSceneManager manager;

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

        public override void OnClick(Base.SceneManagerBase sceneManager)
        {
            // Throws InvalidCastException for any manager other than
            // Pano2DVideo_OnlineSceneManager.
            manager = (Pano2DVideo_OnlineSceneManager)sceneManager;
            DebugHelper.Log("===============PuqingLogic===============");
            if (manager.m_PanoParameter != null)
            {
                manager.m_VideoPlayerController.Stop();

                manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.GdPlayUrl);
                manager.m_IsLoadStage = true;

                manager.StopAllCoroutines();

                manager.InitTip();
                HeadCtr.Instance.UICross.fillAmount = 0f;
                Pano2DVideo_OnlineSceneManager.curResolution = 0;
            }
            // The list is closed even when no parameter was available and playback did not change.
            ToggleItemLogic.isExsitResolutionPl = false;
            Destroy(m_PreResolutionGO);
        }

        public override void OutClick()
        {
        }

        public override void OnClick()
        {
        }
    }
}
