/*
 * Shows a web image on a UITexture, keeps the texture set on it as the placeholder, and tries the
 * retry URL once when the main URL is empty or the loader returns no texture.
 */
using UnityEngine;

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// 加载网络图片，加载失败时改用备用地址；两个地址都为空时显示默认贴图
    /// </summary>
    [RequireComponent(typeof(UITexture))]
    public class OLOnlinePicture : MonoBehaviour
    {
        private Texture _defaultTexture;
        private string _retryUrl;

        public UITexture Texture;

        void Awake()
        {
            // Whatever texture is on the widget at wake becomes the placeholder.
            _defaultTexture = Texture.mainTexture;
        }

        public void SetPictureUrl(string url, string retryUrl)
        {
            // Shows the placeholder straight away so the previous picture is not left up while
            // loading.
            Texture.mainTexture = _defaultTexture;
            _retryUrl = retryUrl;
            if (string.IsNullOrEmpty(url))
            {
                LoadRetry();
                return;
            }
            LoaderManager.Instance.StartLoad(url, LoadedCallBack, Texture.width, Texture.height);
        }

        void LoadRetry()
        {
            string url = _retryUrl;
            // Cleared before loading, so a failed retry calls LoadRetry with nothing left and
            // loading stops.
            _retryUrl = null;
            if (!string.IsNullOrEmpty(url))
            {
                LoaderManager.Instance.StartLoad(url, LoadedCallBack, Texture.width, Texture.height);
            }
        }

        void LoadedCallBack(Texture2D loadText)
        {
            if (loadText)
            {
                Texture.mainTexture = loadText;
                Texture.mainTexture.filterMode = FilterMode.Bilinear;
            }
            else
            {
                LoadRetry();
            }
        }
    }
}
