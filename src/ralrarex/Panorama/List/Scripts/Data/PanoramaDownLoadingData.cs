/*
 * Reads a download progress update from JSON into a fraction, an id and a state code, and exposes
 * the state code as paused and waiting flags.
 */
namespace ralrarex.Panorama.List.Scripts.Data
{
    using LitJson;

    public class PanoramaDownLoadingData
    {
        public PanoramaDownLoadingData()
        {
        }

        public PanoramaDownLoadingData(string json)
        {
            var data = JsonMapper.ToObject(json);
            // Contains tests the raw JSON text for the word, not the key set. A field that is
            // missing leaves its property at its default.
            if (json.Contains("progress"))
            {
                // Converts a percentage to a fraction; for example "45" gives 0.45.
                Progress = float.Parse(data["progress"].ToString()) / 100f;
            }

            if (json.Contains("id"))
            {
                Id = data["id"].ToString();
            }

            if (json.Contains("downloadstate"))
            {
                DownloadStatus = data["downloadstate"].ToString();
            }
        }

        #region Property

        public float Progress { get; set; }

        public string Id { get; set; }

        public string DownloadStatus { get; set; }

        public bool IsPaused
        {
            get
            {
                // State code "1" means paused and "4" means waiting; any other code makes both
                // flags false.
                return DownloadStatus == "1";
            }
        }

        public bool IsWaite
        {
            get
            {
                return DownloadStatus == "4";
            }
        }

        #endregion
    }
}
