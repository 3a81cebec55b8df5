/*
 * Starts the image download as soon as the picture scene starts.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoImage
{
    /// <summary>
    /// 图片场景：显示图片的标题和缩略图，并开始下载
    /// </summary>
    public class PanoImageSceneManager : MonoBehaviour
    {
        void Start()
        {
            ImageDownLoad.Instance.StartDownLoad();
        }
    }
}
