using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 网络图片的本地缓存：按地址的MD5存放在缓存目录
/// </summary>
public static class FileCacheManager
{
    private static string CacheFile(string url)
    {
        string dir = Path.Combine(Application.temporaryCachePath, "images");
        Directory.CreateDirectory(dir);
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(url));
        return Path.Combine(dir, BitConverter.ToString(hash).Replace("-", string.Empty));
    }

    /// <summary>
    /// The cached picture of url at the given size, or null when it isn't cached.
    /// </summary>
    public static Texture2D GetCache(string url, int width, int height)
    {
        string file = CacheFile(url);
        if (!File.Exists(file))
        {
            return null;
        }
        Texture2D texture = new Texture2D(width, height);
        texture.name = url;
        return texture.LoadImage(File.ReadAllBytes(file)) ? texture : null;
    }

    public static void Save(string url, byte[] data)
    {
        File.WriteAllBytes(CacheFile(url), data);
    }

    /// <summary>
    /// Downloads url, keeps it in the cache and hands the picture on (null on failure).
    /// </summary>
    public static void LoadAndSave(string url, Action<Texture2D> callback)
    {
        LoaderManager.Instance.StartLoad(url, callback, 0, 0);
    }
}
