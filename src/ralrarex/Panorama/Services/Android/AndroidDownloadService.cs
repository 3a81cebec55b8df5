/*
 * Forwards download requests to static Java methods on the current Android activity and logs each
 * call. The constructor resumes the Java download service at once, so creating the object, as
 * PanoramaServices does in its static constructor, has that side effect.
 */
using System;
using UnityEngine;

namespace ralrarex.Panorama.Services.Android
{
    public class AndroidDownloadService : AndroidServiceBase, IDownloadService
    {
        public AndroidDownloadService()
        {
            StartDownloadService();
        }

        public void StartDownloadService()
        {
            Java.CallStatic("onResumeDownloadService", true);
            DebugHelper.Log("onResumeDownloadService");

        }

        public void DownloadForSubscribe(string json)
        {
            Java.CallStatic("startDownloadForPanorama", json);
            DebugHelper.Log("startDownloadForPanorama,json:" + json);
        }


        public void Download(string id)
        {
            Java.CallStatic("startDownload", id);
            DebugHelper.Log("startdownload, id:" + id);
        }

        public void Download(string id,string json)
        {
            Java.CallStatic("startDownload", id, json);
            DebugHelper.Log("startdownload, id:" + id+",json:"+json);
        }

        public void Pause(string id)
        {
            Java.CallStatic("pauseDownload", id);
            DebugHelper.Log("pauseDownload, id:" + id);
        }

        public void Delete(string id)
        {
            Java.CallStatic("deleteDownloadItemForUnity", id);
            DebugHelper.Log("delect, id:" + id);
        }

        public string GetDownloadResourceFolder(int type)
        {
            // The type is sent as a string, and the folder string from Java is returned unchanged.
            return Java.CallStatic<string>("getDownloadPath", type.ToString());
        }

        public bool IsResourceDownloaded(string id, int type, string title, string suffix)
        {
            var downloadPath = GetDownloadResourceFolder(type);
            // Title and suffix are trimmed, and id must be a decimal integer or int.Parse throws
            // FormatException. Only the exact string "0" from Java counts as downloaded; any other
            // value, or null, gives false.
            var result = Java.CallStatic<string>("isFileExist", downloadPath, title.Trim(), suffix.Trim(), int.Parse(id), type);
            return result == "0";
        }

        public bool CanDownload()
        {
            DebugHelper.Log("can download---------------");
            // Returns the Java boolean as is; the count behind it is kept on the Java side.
            return Java.CallStatic<bool>("isDownloadOverFiveTimes");
        }

        public void AddDownloadTimes()
        {
            DebugHelper.Log("add download times---------------");
            // Counterpart to CanDownload: the count is raised on the Java side.
            Java.CallStatic("addDownloadNum");
        }
    }
}
