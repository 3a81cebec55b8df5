/*
 * A resolution-list item that switches online playback to HdPlayUrl. OnClick logs the three URLs,
 * stops the player, plays the new one, and resets the manager's load state and tip. It also sets
 * curResolution to 2, so reloads after a network error pick the same stream. It closes the list in
 * every case by clearing ToggleItemLogic.isExsitResolutionPl and destroying m_PreResolutionGO.
 */
using UnityEngine;

using ralrarex.Panorama.QJ.Common;


namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController
{
    public class GaoqingLogic : Base.GazeItemBase 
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
            // sceneManager must be a Pano2DVideo_OnlineSceneManager; any other type makes the cast
            // throw.
            manager = (Pano2DVideo_OnlineSceneManager)sceneManager;
            DebugHelper.Log("===============GaoqingLogic==============="); 
            if (manager.m_PanoParameter != null)
            {
                DebugHelper.Log("=============================="+manager.m_PanoParameter.SdPlayUrl);
                DebugHelper.Log("=============================="+manager.m_PanoParameter.HdPlayUrl);
                DebugHelper.Log("=============================="+manager.m_PanoParameter.GdPlayUrl);
                manager.m_VideoPlayerController.Stop();
                manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.HdPlayUrl);
                manager.m_IsLoadStage = true;

                // Stops every coroutine the manager started for the previous stream before its tip
                // is reinitialised.
                manager.StopAllCoroutines();

                manager.InitTip();
                HeadCtr.Instance.UICross.fillAmount = 0f;
                Pano2DVideo_OnlineSceneManager.curResolution = 2;
            }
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
