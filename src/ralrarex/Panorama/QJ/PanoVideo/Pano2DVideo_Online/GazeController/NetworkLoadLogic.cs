/*
 * A gaze item on the network error panel that retries the stream. OnClick reloads the URL matching
 * Pano2DVideo_OnlineSceneManager.curResolution, puts the manager back into its load stage, clears
 * the cursor and hides the error panel. This mirrors NetworkErrorPlCMD's OK action on the load
 * button.
 */
using UnityEngine;
using ralrarex.Panorama.QJ.Common;


namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController
{
    public class NetworkLoadLogic : Base.GazeItemBase
    {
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
            // Throws InvalidCastException unless the manager passed in is a
            // Pano2DVideo_OnlineSceneManager.
            manager = (Pano2DVideo_OnlineSceneManager)sceneManager;
            DebugHelper.Log("===============NetworkLoad==============="); 
            // With no parameter object nothing happens, and the error panel stays visible.
            if (manager.m_PanoParameter != null)
            {
                manager.m_VideoPlayerController.Stop();
                // 0 plays GdPlayUrl, 1 SdPlayUrl, 2 HdPlayUrl, and any other value SdPlayUrl. For
                // example, after PuqingLogic sets 0, a retry plays GdPlayUrl.
                switch (Pano2DVideo_OnlineSceneManager.curResolution)
                {
                    case 0:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.GdPlayUrl);
                        break;
                    case 1:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.SdPlayUrl);
                        break;
                    case 2:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.HdPlayUrl);
                        break;
                    default:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.SdPlayUrl);
                        break;
                }
                manager.m_IsLoadStage = true;

                manager.StopAllCoroutines();
                manager.InitTip();
                HeadCtr.Instance.UICross.fillAmount = 0f;
                manager.ShowNetworkErrorPanel(false);
            }
        }

        public override void OutClick()
        {
        }

        public override void OnClick()
        {
        }
    }
}
