/*
 * Holds resource-type codes and builds a local file name for a download.
 */
using UnityEngine;
using System;

/// <summary>
/// 返回码服务状态码
/// </summary>
public class DYEnum
{
    public const string PHP_RES_TYPE_VIDEO = "7";//视频
    public const string PHP_RES_TYPE_PICTURE = "8"; //海报

    /// <summary>
    /// 用媒资名字加上下载链接中的扩展名组成文件名
    /// </summary>
    /// <param name="url">完整的下载链接</param>
    /// <param name="res_name">媒资名字</param>
    public static string GetVideoNameFromDownloadURL(string url, string res_name)
    {
        // Keeps the text after the last dot of the last path segment, so "a/b/abc.mp4" with
        // res_name "Film" gives "Film.mp4"; a segment with no dot is used whole as the extension.
        string[] urlSplits = url.Split('/');
        string lastString = urlSplits[urlSplits.Length - 1];
        string[] lastSplits = lastString.Split('.');
        string lastStringRight = lastSplits[lastSplits.Length - 1];

        string videoName = res_name+"." + lastStringRight;
        return videoName;
    }
}
