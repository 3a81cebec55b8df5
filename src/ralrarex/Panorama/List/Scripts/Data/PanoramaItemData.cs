using System;
using System.Collections;
using System.Globalization;
using LitJson;
using UnityEngine;
using System.Collections.Generic;

namespace ralrarex.Panorama.List.Scripts.Data
{
    public class PanoramaItemData
    {
        public bool IsOnline;

        public PanoramaItemData()
        { 
        }


        /// <summary>
        /// Each key is read only if present; missing keys leave the property at its default.
        /// </summary>
        public PanoramaItemData(JsonData json)
        {
            // Read as a dictionary so Contains can test keys before indexing.
            System.Collections.IDictionary str = json;

            if (str.Contains("id"))
            {
                Id = str["id"].ToString();
            }

            if (str.Contains("title"))
            {
                Title = str["title"].ToString();
            }

            if (str.Contains("type"))
            {
                Type = (PanoramaResourceType)(int.Parse(str["type"].ToString()));
            }

            if (str.Contains("size"))
            {
                Size = str["size"].ToString();
            }

            if (str.Contains("hd_video_size"))
            {
                this.hd_video_size = str["hd_video_size"].ToString();
            }

            if (str.Contains("sd_video_size"))
            {
                this.sd_video_size = str["sd_video_size"].ToString();
            }

            if (str.Contains("logourl"))
            {
                LogoUrl = str["logourl"].ToString();
            }

            if (str.Contains("downloadurl"))
            {
                DownloadUrl = str["downloadurl"].ToString();
            }

            if (str.Contains("sd_download_url"))
            {
                SdDownloadUrl = str["sd_download_url"].ToString();
            }

            if (str.Contains("hd_download_url"))
            {
                HdDownloadUrl = str["hd_download_url"].ToString();
            }


            if (str.Contains("gd_play_url"))
            {
                GdPlayUrl = str["gd_play_url"].ToString(); 
            }

            if (str.Contains("sd_play_url"))
            {
                SdPlayUrl = str["sd_play_url"].ToString();
            }

            if (str.Contains("hd_play_url"))
            {
                HdPlayUrl = str["hd_play_url"].ToString();
            }

            if (str.Contains("play_mode"))
            {
                PlayMode = str["play_mode"].ToString();
            }

            if (str.Contains("installnum"))
            {
                // Throws when the count is not an integer.
                DownloadTimes = int.Parse(str["installnum"].ToString());
            }

            if (str.Contains("packagename"))
            {
                PackageName = str["packagename"].ToString();
            }

            if (str.Contains("describe"))
            {
                Description = str["describe"].ToString();
            }

            if (str.Contains("video_dimension"))
            {
                VideoType = str["video_dimension"].ToString();
            }

            if (str.Contains("video_is_local"))
            {
                // Flags stored as strings count as true only when equal to "1".
                IsLocal = str["video_is_local"].ToString() == "1";
            }
            
            // An empty duration string is skipped so float.Parse does not throw.
            if (str.Contains("video_duration") && !string.IsNullOrEmpty(str["video_duration"].ToString()))
            {
                Duration = float.Parse(str["video_duration"].ToString(), CultureInfo.InvariantCulture);
            }
            if (str.Contains("video_is_live"))
            {
                IsLive = (str["video_is_live"].ToString() == "1");
            }
            if (str.Contains("video_live_type"))
            {
                IsRealLive = str["video_live_type"].ToString() == "1";
            }
            if (str.Contains("video_live_stime"))
            {
                LiveStartTime = str["video_live_stime"].ToString();
            }

            if (str.Contains("pov_heading"))
            {
                POV_Head = str["pov_heading"].ToString();
            }
                if (str.Contains("video_live_etime"))
            {
                LiveEndTime = str["video_live_etime"].ToString();
            }
            if (str.Contains("expire_time"))
            {
                LiveExpireTime = str["expire_time"].ToString();
            }

            if (str.Contains("is_payment"))
            {
                // Only "3" and "4" mark an item as paid; the raw value is kept in IsPaymentAdd.
                IsPayment = str["is_payment"].ToString() == "3" || str["is_payment"].ToString() == "4";
            }

            if (str.Contains("is_payment"))
            {
                IsPaymentAdd = str["is_payment"].ToString();
            }
            else
            {
                // Defaults to "0" when the key is absent.
                IsPaymentAdd = "0";
            }

            if (str.Contains("payment")&& !string.IsNullOrEmpty(str["payment"].ToString()))
            {
                Price = float.Parse(str["payment"].ToString(), CultureInfo.InvariantCulture);
            }

            if (str.Contains("isBuy"))
            {
                // Throws unless the value parses as true or false.
                IsPaied = bool.Parse(str["isBuy"].ToString());
            }

            if (str.Contains("new_flag"))
            {
                IsNewRes = str["new_flag"].ToString() == "1";
            }

            if (str.Contains("rate"))
            {
                Rate = str["rate"].ToString();
            }

            if (str.Contains("rate_times"))
            {
                RateTimes = str["rate_times"].ToString();
            }

            if (str.Contains("business_id"))
            {
                BusinessId = str["business_id"].ToString();
            }

            if (str.Contains("business_name"))
            {
                BusinessName = str["business_name"].ToString();
            }


            if (str.Contains("version"))
            {
                Version = str["version"].ToString();
            }

            if (str.Contains("versioncode"))
            {
                VersionCode = str["versioncode"].ToString();
            }

           
            if (str.Contains("is_complete"))
            {
                // Here "0" means completed, the opposite of the other flags.
                IsCompleted = str["is_complete"].ToString() == "0";
            }

            if (str.Contains("is_panorama"))
            {
                IsPanorama = str["is_panorama"].ToString();
            }

            if (str.Contains("res_playback_id"))
            {
                PlaybackId = str["res_playback_id"].ToString(); 
            }
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public PanoramaResourceType Type { get; set; }

        public string hd_video_size { get; set; }

        public string sd_video_size { get; set; } 
  
        public string Size { get; set; } 

        public string LogoUrl { get; set; }

        public string DownloadUrl { get; set; }

        public string SdDownloadUrl { get; set; }

        public string HdDownloadUrl { get; set; }


        public string GdPlayUrl { get; set; }

        public string SdPlayUrl { get; set; }

        public string HdPlayUrl { get; set; }

        public string PlayMode { get; set; }

        public int DownloadTimes { get; set; }

        public string PackageName { get; set; }

        public string Description { get; set; }

        public bool IsFriday { get; set; }

        public string VideoType { get; set; }

        public string POV_Head { get; set; }

        public bool IsLocal { get; set; }

        public float Duration { get; set; }

        public bool IsLive { get; set; }

        public bool IsRealLive { get; set; }

        public string LiveStartTime { get; set; }

        public string LiveEndTime { get; set; }

        public string LiveExpireTime { get; set; }

        public bool IsPayment { get; set; }

        public string IsPaymentAdd { get; set; }

        public float Price { get; set; }

        public bool IsPaied { get; set; }

        public bool IsNewRes { get; set; }

        public string Rate { get; set; }

        public string RateTimes { get; set; }

        public string BusinessId { get; set; }

        public string BusinessName { get; set; }

        public string TypeName { get; set; }

        public string Version { get; set; }

        public string VersionCode { get; set; }

        public bool IsCompleted { get; set; }

        public PanoramaItemStatus Status { get; set; }

        public float DownloadProgress { get; set; } 

        public bool IsEditMode { get; set; }

        public bool IsChecked { get; set; }

        public bool Initialized { get; set; }

        /// <summary>
        /// 是否全景
        /// </summary>
        public string IsPanorama { get; set; }

        public string PlaybackId { get; set; }

        /// <summary>
        /// Built by hand from strings; quotes and backslashes in values are escaped.
        /// Size and LogoUrl are written under two keys each.
        /// </summary>
        public string DownloadParameter
        {
            get
            {
                return JoinJson(new string[] { "type", ((int)Type).ToString(), 
                                "title", Title, 
                                "image", LogoUrl,
                                "packages", PackageName,
                                "id", Id,
                                "sizes", this.Size,
                                "dimension", this.VideoType,
                                "is_panorama", IsPanorama,
                                "download", this.ResourceDownloadUrl,
                                "sd_download_url", this.SdDownloadUrl,
                                "hd_download_url", this.HdDownloadUrl,
                                "size", this.Size,
                                "logourl", this.LogoUrl,
                                "gd_play_url", this.GdPlayUrl,
                                "sd_play_url", this.SdPlayUrl,
                                "hd_play_url", this.HdPlayUrl,
                                "play_mode", this.PlayMode,
                                "installnum", this.DownloadTimes.ToString(),
                                "packagename", this.PackageName,
                                "describe", this.Description,
                                "pov_heading", this.POV_Head,
                                "video_duration", this.Duration.ToString(),
                                "video_live_stime", this.LiveStartTime,
                                "video_live_etime", this.LiveEndTime,
                                "expire_time", this.LiveExpireTime,
                                "payment", this.Price.ToString(),
                                "rate",this.Rate,
                                "rate_times", this.RateTimes,
                                "business_id",this.BusinessId,
                                "business_name",this.BusinessName,
                                "version",this.Version,
                                "versioncode",this.VersionCode,
                                "hd_video_size", this.hd_video_size,
                                "sd_video_size", this.sd_video_size});
            }
        }
        public bool IsHd
        {
            get
            {
                // Only non-live panorama videos can be HD, and only when an HD download link is
                // present.
                if (this.Type == PanoramaResourceType.PanoramaVideo && !this.IsLive)
                {
                    return !String.IsNullOrEmpty(this.HdDownloadUrl);
                }
                return false;
            }
        }

        public bool Is3D
        {
            get
            {
                // Only the exact string "3D" counts; "3d" does not.
                if (this.VideoType != "3D")
                {
                    return false;
                }
                return true;
            }
        }

        public string FileSuffix
        {
            get
            {
                string url = string.Empty;

                // For non-live video the SD link is preferred, then HD, then the plain download
                // link; live video has no suffix.
                if (this.Type == PanoramaResourceType.PanoramaVideo)
                {
                    if (!this.IsLive)
                    {
                        url = this.SdDownloadUrl;
                        if (string.IsNullOrEmpty(url))
                        {
                            url = this.HdDownloadUrl;
                        }
                        if (string.IsNullOrEmpty(url))
                        {
                            url = this.DownloadUrl;
                        }
                    }
                    else
                    {
                        url = string.Empty;
                    }
                }
                else
                {
                    url = this.DownloadUrl;
                }

                if (!string.IsNullOrEmpty(url))
                {
                    // Takes the text after the last dot, so "a/b.mp4" gives ".mp4"; a URL with no
                    // dot returns the whole URL after a dot.
                    var parts = url.Split('.');
                    if (parts.Length > 0)
                    {
                        return "." + parts[parts.Length - 1];
                    }
                }

                return string.Empty;
            }
        }

        public int ReportType
        {
            get
            {
                // Other types report their own enum value.
                switch (this.Type)
                {
                    case PanoramaResourceType.PanoramaVideo:
                        {
                            if (this.IsLive)
                            {
                                return 2;
                            }
                            else
                            {
                                return 1;
                            }
                        }
                    case PanoramaResourceType.PanoramaPicture:
                        {
                            return 5;
                        }
                    case PanoramaResourceType.PanoramaRoam:
                        {
                            return 3;
                        }
                    default:
                        {
                            return (int)this.Type;
                        }
                }
            }
        }

        private string JoinJson(string[] param)
        {
            string json = "{";
            // Entries are key and value pairs; an odd-length array would throw on the last key.
            for (int i = 0; i < param.Length; i += 2)
            {
                json += "\"" + param[i] + "\":\"" + EscapeJson(param[i + 1]) + "\"";
                // A comma goes after every pair except the last, so two pairs give
                // {"a":"1","b":"2"}.
                if (i < param.Length - 2)
                {
                    json += ",";
                }
            }
            json += "}";
            return json;
        }

        private static string EscapeJson(string value)
        {
            if (value == null)
            {
                return null;
            }
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        private string ResourceDownloadUrl
        {
            get
            {
                string url = this.DownloadUrl;
                return url;
            }
        }
    }
}
