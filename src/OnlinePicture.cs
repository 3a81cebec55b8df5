/*
 * Loads a remote image into a UITexture and shows the inspector-assigned texture until the
 * download arrives. A null or empty URL leaves that default in place, and a null texture from the
 * loader is ignored.
 */
using UnityEngine;

/// <summary>
/// 加载网络图片，需按比例调整贴图
/// </summary>
[RequireComponent(typeof(UITexture))]
public class OnlinePicture : MonoBehaviour {

    private Texture _defaultTexture;

    public UITexture Texture;

    void Awake()
    {
        _defaultTexture = Texture.mainTexture;
    }

    public void SetPictureUrl(string url)
    {
        Texture.mainTexture = _defaultTexture;
        if (string.IsNullOrEmpty(url)) { return; }
        LoaderManager.Instance.StartLoad(url, LoadedCallBack, Texture.width, Texture.height);
    }

    void LoadedCallBack(Texture2D loadText)
    {
        if (loadText)
        {
            Texture.mainTexture = loadText;
            Texture.mainTexture.filterMode = FilterMode.Bilinear;
        }
    }
}
