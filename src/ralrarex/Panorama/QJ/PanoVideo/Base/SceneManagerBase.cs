/*
 * Abstract base that a panorama video scene implements to report its product type and pause
 * playback.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoVideo.Base
{
    /// <summary>
    /// 全景视频播放场景：当前产品类型，播放暂停
    /// </summary>
    public abstract class SceneManagerBase : MonoBehaviour
    {
        public abstract PanoramaProductType GetCurProductType();

        public abstract void VideoPause(GameObject playGO, GameObject pauseGO);
    }
}
