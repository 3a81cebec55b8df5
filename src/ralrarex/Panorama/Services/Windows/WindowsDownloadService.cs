/*
 * Download service without Java: Download raises an NGUI broadcast, IsResourceDownloaded always
 * reports true, and the other calls do nothing or return fixed values.
 */
using UnityEngine;

namespace ralrarex.Panorama.Services.Windows
{
    public class WindowsDownloadService : WindowsServiceBase, IDownloadService
    {
        /// <summary>
        /// Starts at 3, and CanDownload allows downloads while the count is below 5: true at 3 and
        /// 4, false after two AddDownloadTimes calls.
        /// </summary>
        private int _downloadTimes = 3;

        public WindowsDownloadService()
        {
        }

        public void StartDownloadService()
        {
        }


        public void Download(string id)
        {
            // Only raises the TestForDownload broadcast.
            NGUITools.Broadcast("TestForDownload");
        }

        public void DownloadForSubscribe(string json)
        {
        }

        public void Download(string id, string json)
        {
            
        }

        public void Pause(string id)
        {
        }

        public void Delete(string id)
        {
        }

        public string GetDownloadResourceFolder(int type)
        {
            return string.Empty;
        }

        public bool IsResourceDownloaded(string id, int type, string title, string suffix)
        {
            return true;
        }

        public bool CanDownload()
        {
            return _downloadTimes < 5;
        }

        public void AddDownloadTimes()
        {
            _downloadTimes++;
        }
    }
}
