/*
 * Returns an image for a URL through a callback. If FileCacheManager holds a texture for the given
 * size, that texture comes back at once. Otherwise a coroutine on a lazily made, scene-surviving
 * singleton downloads it.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 网络图片加载：先查本地缓存，没有则下载并存入缓存
/// </summary>
public class LoaderManager : MonoBehaviour
{
    private static LoaderManager _instance;

    public static LoaderManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("LoaderManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<LoaderManager>();
            }
            return _instance;
        }
    }

    public void StartLoad(string url, Action<Texture2D> callback, int width, int height)
    {
        Texture2D cached = FileCacheManager.GetCache(url, width, height);
        if (cached != null)
        {
            callback(cached);
            return;
        }
        StartCoroutine(Load(url, callback));
    }

    IEnumerator Load(string url, Action<Texture2D> callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a download error the callback gets null and nothing is cached.
        if (!string.IsNullOrEmpty(www.error))
        {
            callback(null);
            yield break;
        }
        // The raw bytes are cached before the decoded texture is handed out.
        FileCacheManager.Save(url, www.bytes);
        callback(www.texture);
    }
}
