/*
 * Base for online product controllers: Init receives the scene manager, video player and
 * parameters. Subclasses implement the gaze and player listener wiring and PlayVideo, and store
 * their product type for GetProductType.
 */
namespace ralrarex.Panorama.QJ.PanoVideo.Base
{
    /// <summary>
    /// 产品控制：一种在线产品(直播、点播)的播放、头控和播放器回调
    /// </summary>
    public abstract class PanoProductCtrlBase
    {
        protected PanoramaProductType m_ProductType;
        protected MediaPlayerCtrl m_VideoPlayerController;
        protected PanoramaVideoParameter m_PanoParameter;

        public PanoramaProductType GetProductType
        {
            get { return m_ProductType; }
        }

        internal abstract void Init(SceneManagerBase sceneManager, MediaPlayerCtrl videoPlayerController, PanoramaVideoParameter panoParameter);

        internal abstract void SetListenrGaze();

        internal abstract void SetlistenerMediaPlayer();

        internal abstract void PlayVideo(string path);
    }
}
