/*
 * Bridges Unity to the Android activity for downloads of subscription resources. Each method
 * forwards to a static Java method on the current activity's class. Android calls back into
 * downloadingCallBack with JSON, which is turned into DYDownloadData and passed to a subscribed
 * handler. One instance registers itself as the shared instance in Awake, so callers reach it
 * through GetIns only while it is alive. IsResourceDownloaded reads the static AlbumID, which
 * callers must set before calling it.
 */
using UnityEngine;
using System;
using LitJson;

public class DYAndroidInterface : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetIns returns null before the component wakes and
    /// after it is destroyed.
    /// </summary>
    static DYAndroidInterface ins = null;

    AndroidJavaObject _java = null;

    public static string AlbumID;
    public Action<DYDownloadData> OnDownloadingCallBack;
    public Action<DYDownloadData> OnDownloadedCallBack;

    public static DYAndroidInterface GetIns()
    {
        return ins;
    }
    void Awake()
    {
        DYAndroidInterface.ins = this;
    }


    void OnDestroy()
    {
        DYAndroidInterface.ins = null;
    }


    /// <summary>
    /// Looks up the current activity on first use and caches it. CallStatic on that object reaches
    /// the static methods of the activity's Java class.
    /// </summary>
    AndroidJavaObject Java {
        get {
            if (_java == null) {
                var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _java = player.GetStatic<AndroidJavaObject>("currentActivity");
            }
            return _java;
        }
    }


    /// <summary>
    /// 启动下载服务
    /// </summary>
    public void StartDownloadService()
    {
        Java.CallStatic ("onResumeDownloadService", true);
    }

    //下载
    public void Download(string json)
    {
        Java.CallStatic("startDownloadForSubscribe", json);
    }


    //暂停
    public void Pause(string id)
    {
        // The id must be an integer string, otherwise int.Parse throws before anything reaches
        // Java.
        Java.CallStatic("pauseDownloadForSubscribe", int.Parse(id));
    }


    /// <summary>
    /// 删除下载项目
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void Delete(string id)
    {
        Java.CallStatic ("deleteDownloadItemForUnity", id);
    }

    // 获取下载路径
    public string GetDownloadResourceFolder(string resType, string title, string albumid, string suffix)
    {

        // This overload resolves the folder from type, title, album and suffix. The one-argument
        // overload below takes only a type string, and PlayPanoImage calls it with "3".
        return Java.CallStatic<string>("getDownloadPathForSubscribe", resType, title, albumid, suffix);
    }
        
    /** 获取全景漫游下载路径 */
    public string GetDownloadResourceFolder(string typeStr)
    {
        return Java.CallStatic <string>("getDownloadPath", typeStr);
    }

    //资源是否下载
    public bool IsResourceDownloaded(string id, string type, string title, string suffix)
    {
        
        // 获取路径
        string fileDir = GetDownloadResourceFolder(type, title, AlbumID, suffix);

        // An empty path from Java means no folder could be resolved, so the resource counts as not
        // downloaded and isFileExist is never asked.
        if (fileDir.Equals (string.Empty)) 
        {
            NDebug.v ("DYAndroidInterface.IsResourceDownloaded", "返回路径为空串,认为这个资源不存在，传入参数为 type:" + type + " title:" + title + " AlbumID:" + AlbumID + " suffix:" + suffix);
            return false;
        }


        // id and type must both be integer strings because they are parsed before the call.
        string result = Java.CallStatic<string>("isFileExist", fileDir, title, suffix, int.Parse(id), int.Parse(type));
        NDebug.v ("AndroidDYDownloadService.IsResourceDownloaded", "请求资源下载状态 fileDir:" + fileDir + " title:" + title + " suffix:" + suffix + " id:" + id + " type:" + type + " result:" + result);

        // Only the string "0" from isFileExist counts as downloaded; any other reply, including
        // null, gives false.
        return result == "0";
    }



    public bool CanDownload()
    {
        // The value from Java is returned unchanged, and DYManager lets a guest download only when
        // it is true.
        bool result = Java.CallStatic <bool>("isDownloadOverFiveTimes");
        return result;
    }

    public void AddDownloadTimes()
    {
        Java.CallStatic("addDownloadNum");
    }

    public string GetUID(){
        string json = string.Empty;
        string uid = "3903250457965824";
        json = Java.CallStatic<String>("getUserInfo");

        JsonData js = JsonMapper.ToObject(json);

        // The uid returned is always the one parsed from the userinfo JSON, never the initial
        // value set above.
        uid = js ["uid"].ToString();

        NDebug.v ("AndroidDYDownloadService.GetUID", "从android 获取的userinfo:" + json + " uid解析为:" + uid);

        return uid;
    } 


    public void downloadingCallBack(string json){
        NDebug.v ("DYAndroidInterface.downloadingCallBack->JSON:", "收到下载中数据:" + json);

        DYDownloadData dyDownloadData = new DYDownloadData (json);

        // Progress updates from Android are dropped when nothing has subscribed. DYManager
        // subscribes in its Start.
        if (null != OnDownloadingCallBack) 
        {
            OnDownloadingCallBack.Invoke (dyDownloadData);
        }
    }


    public void downloadedCallBack(string json){
        NDebug.v ("DYAndroidInterface.downloadedCallBack->JSON:", "收到下载完成数据:" + json);

        DYDownloadData dyDownloadData = new DYDownloadData (json);

        if (null != OnDownloadingCallBack) 
        {
            OnDownloadingCallBack.Invoke (dyDownloadData);
        }
    }
}
