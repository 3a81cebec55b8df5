using UnityEngine;


namespace ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController 
{
    /// <summary>
    /// Gaze button that leaves the scene after a network error.
    /// </summary>
    public class NetworkBackLogic : Base.GazeItemBase 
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

        /// <summary>
        /// 返回
        /// </summary>
        /// <param name="sceneManager"></param>
        public override void OnClick(Base.SceneManagerBase sceneManager)
        {
            Common.SceneCtrl.CreateInstance().Back();
        }


        public override void OutClick()
        {
        }

        public override void OnClick()
        {
        }
    }
}
