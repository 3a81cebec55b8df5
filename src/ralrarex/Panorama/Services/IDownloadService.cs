/*
 * Download operations on resources keyed by a string id, including a JSON overload, pause and
 * delete, a folder lookup by integer type, and download-permission checks.
 */
namespace ralrarex.Panorama.Services
{
	public interface IDownloadService
	{
		void StartDownloadService();
		void Download(string id);
		void DownloadForSubscribe(string json);
		void Download(string id, string json);
		void Pause(string id);
		void Delete(string id);
		string GetDownloadResourceFolder(int type);
		bool IsResourceDownloaded(string id,int type,string title,string suffix);
		bool CanDownload();
        void AddDownloadTimes();
	}
}
