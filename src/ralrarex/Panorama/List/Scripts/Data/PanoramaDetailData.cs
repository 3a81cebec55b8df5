/*
 * Turns one JSON resource record into flat properties for a detail view. The constructor reads the
 * fields every resource shares and maps the numeric res_type to a PanoramaResourceType. It then
 * calls exactly one type-specific parser, which fills only the members that kind needs: download
 * and play URLs, counts and, for live video, schedule times. Members a branch does not touch keep
 * their defaults (null, 0 or false). The parameterless constructor leaves every property at its
 * default, for callers that set them by hand.
 */
namespace ralrarex.Panorama.List.Scripts.Data
{
    using System.Collections;
    using System.Globalization;

    using LitJson;

    public class PanoramaDetailData
    {
        public PanoramaDetailData()
        {
        }

        public PanoramaDetailData(string json)
        {
            // The parsed JsonData is also viewed as IDictionary so that optional keys can be
            // tested with Contains before they are read. Keys read without such a test are
            // expected in every record.
            var data = JsonMapper.ToObject(json);

            var dict = data as IDictionary;
            Id = data["res_id"].ToString();
            // res_type arrives as a number in text. For example "4" becomes PanoramaRoam, while an
            // unknown code such as "3" falls through to PanoramaPicture.
            Type = ConvertType(int.Parse(data["res_type"].ToString()));
            Title = data["res_title"].ToString();
            LogoUrl = data["res_thumb"].ToString();
            Description = data["res_describe"].ToString();
            // Only the exact text "1" counts as paid; "0", "true" or an empty value all give
            // false.
            IsPayment = data["res_is_payment"].ToString() == "1";
            // Invariant culture keeps the dot as the decimal separator whatever the device locale,
            // so "9.9" parses to 9.9 instead of failing.
            Price = float.Parse(data["res_payment"].ToString(), CultureInfo.InvariantCulture);
            IsNewRes = data["res_new_flag"].ToJson() == "1";
            Rate = float.Parse(data["res_score"].ToString(), CultureInfo.InvariantCulture);
            RateTimes = int.Parse(data["res_score_count"].ToString());

            // The next three keys are optional. When one is absent its property stays null, which
            // for VideoType makes Is3D false.
            if (dict.Contains("res_pov_heading"))
            {
                POV_Head = data["res_pov_heading"].ToString();
            }

            if (dict.Contains("res_is_panorama"))
            {
                IsPanorama = data["res_is_panorama"].ToString();
            }

            if (dict.Contains("res_video_dimension"))
            {
                VideoType = data["res_video_dimension"].ToString();
            }

            // Video records split again on res_video_is_live, so a video is parsed either as live
            // or as on-demand, never both. No other type reads the live keys.
            switch (Type)
            {
                case PanoramaResourceType.PanoramaVideo:
                    IsLive = data["res_video_is_live"].ToString() == "1";
                    if (IsLive)
                    {
                        ParsePanoramaLive(data);
                    }
                    else
                    {
                        ParsePanoramaVideo(data);
                    }

                    break;
                case PanoramaResourceType.PanoramaPicture:
                    ParsePanoramaPicture(data);
                    break;
                case PanoramaResourceType.PanoramaRoam:
                    ParsePanoramaRoam(data);
                    break;
            }
        }

        #region Property

        public string Id { get; set; }

        public string Title { get; set; }

        public PanoramaResourceType Type { get; set; }

        public string Size { get; set; }

        public string Dimension { get; set; }

        public string LogoUrl { get; set; }

        public string DownloadUrl { get; set; }

        public string SdDownloadUrl { get; set; }

        public string HdDownloadUrl { get; set; }

        public string GdPlayUrl { get; set; }

        public string SdPlayUrl { get; set; }

        public string HdPlayUrl { get; set; }

        public string PlayMode { get; set; }

        public int DownloadTimes { get; set; }

        public string Description { get; set; }

        public float Duration { get; set; }

        public bool IsLive { get; set; }

        public string LiveStartTime { get; set; }

        public string LiveEndTime { get; set; }

        public string LiveExpireTime { get; set; }

        public bool IsPayment { get; set; }

        public float Price { get; set; }

        public bool IsNewRes { get; set; }

        public float Rate { get; set; }

        public int RateTimes { get; set; }

        public string POV_Head { get; set; }

        public string IsPanorama { get; set; }

        public string PlaybackId { get; set; }

        public string VideoType { get; set; }

        public bool Is3D
        {
            // This is an exact, case-sensitive match, so "3d" or a null VideoType gives false.
            get { return VideoType == "3D"; }
        }

        #endregion

        #region Json

        /// <summary>
        /// Maps server type codes: 2 is video, 4 is roam, and every other value, including unknown
        /// ones, is treated as a picture.
        /// </summary>
        private PanoramaResourceType ConvertType(int resType)
        {
            switch (resType)
            {
                case 2:
                    return PanoramaResourceType.PanoramaVideo;
                case 4:
                    return PanoramaResourceType.PanoramaRoam;
                default:
                    return PanoramaResourceType.PanoramaPicture;
            }
        }

        /// <summary>
        /// Fills the on-demand video members. Size prefers the HD file size and falls back to SD;
        /// with neither key present, Size stays null.
        /// </summary>
        private void ParsePanoramaVideo(IDictionary json)
        {
            if (json.Contains("res_HD_filesize"))
            {
                Size = json["res_HD_filesize"].ToString();
            }
            else if (json.Contains("res_SD_filesize"))
            {
                Size = json["res_SD_filesize"].ToString();
            }

            SdDownloadUrl = json["res_downloadSD_url"].ToString();
            HdDownloadUrl = json["res_downloadHD_url"].ToString();
            // Dimension is read here without a Contains test, although the constructor treats the
            // same key as optional for VideoType.
            Dimension = json["res_video_dimension"].ToString();
            PlayMode = json["res_video_play_mode"].ToString();
            Duration = float.Parse(json["res_video_duration"].ToString(), CultureInfo.InvariantCulture);
            DownloadTimes = int.Parse(json["res_download_count"].ToString());
            GdPlayUrl = json["res_general_playurl"].ToString();
            SdPlayUrl = json["res_standard_playurl"].ToString();
            HdPlayUrl = json["res_high_playurl"].ToString();
        }

        private void ParsePanoramaLive(IDictionary json)
        {
            IsLive = true;
            GdPlayUrl = json["res_general_playurl"].ToString();
            SdPlayUrl = json["res_standard_playurl"].ToString();
            HdPlayUrl = json["res_high_playurl"].ToString();
            // Live records are read for an online view count rather than a download count, and
            // that count is stored in DownloadTimes.
            DownloadTimes = int.Parse(json["res_onlineview_count"].ToString());
            // The schedule times are kept as raw text and are not parsed here.
            LiveStartTime = json["res_video_live_stime"].ToString();
            LiveEndTime = json["res_video_live_etime"].ToString();
            LiveExpireTime = json["res_expire_time"].ToString();
        }

        /// <summary>
        /// Roam records carry a single download URL and a download count.
        /// </summary>
        private void ParsePanoramaRoam(IDictionary json)
        {
            DownloadUrl = json["res_download_url"].ToString();
            DownloadTimes = int.Parse(json["res_download_count"].ToString());
        }

        /// <summary>
        /// Reads the same two fields as the roam parser.
        /// </summary>
        private void ParsePanoramaPicture(IDictionary json)
        {
            DownloadUrl = json["res_download_url"].ToString();
            DownloadTimes = int.Parse(json["res_download_count"].ToString());
        }

        #endregion
    }
}
