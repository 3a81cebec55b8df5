/*
 * Holds one panorama resource read from a LitJson object. Only keys that are present are copied,
 * so missing ones leave strings null and numbers or flags at their defaults. The derived
 * properties pick a download URL, file suffix, report code and HD or 3D flags from the parsed
 * fields. DownloadParameter writes a chosen set of fields back into a flat JSON string through
 * JoinJson and EscapeJson.
 */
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
        /// <summary>
        /// Not filled from JSON here; it keeps its default until assigned.
        /// </summary>
        public bool IsOnline;

        public PanoramaItemData()
        { 
        }


        public PanoramaItemData(JsonData json)
        {
            // Read through IDictionary so that Contains can test for a key before it is read.
            System.Collections.IDictionary dict = json;

            if (dict.Contains("id"))
            {
                Id = dict["id"].ToString();
            }

            if (dict.Contains("title"))
            {
                Title = dict["title"].ToString();
            }

            if (dict.Contains("type"))
            {
                // Parsed as an int and cast, so a number outside the enum is still stored.
                Type = (PanoramaResourceType)(int.Parse(dict["type"].ToString()));
            }

            if (dict.Contains("size"))
            {
                Size = dict["size"].ToString();
            }

            if (dict.Contains("hd_video_size"))
            {
                this.hd_video_size = dict["hd_video_size"].ToString();
            }

            if (dict.Contains("sd_video_size"))
            {
                this.sd_video_size = dict["sd_video_size"].ToString();
            }

            if (dict.Contains("logourl"))
            {
                LogoUrl = dict["logourl"].ToString();
            }

            if (dict.Contains("downloadurl"))
            {
                DownloadUrl = dict["downloadurl"].ToString();
            }

            if (dict.Contains("sd_download_url"))
            {
                SdDownloadUrl = dict["sd_download_url"].ToString();
            }

            if (dict.Contains("hd_download_url"))
            {
                HdDownloadUrl = dict["hd_download_url"].ToString();
            }


            if (dict.Contains("gd_play_url"))
            {
                GdPlayUrl = dict["gd_play_url"].ToString(); 
            }

            if (dict.Contains("sd_play_url"))
            {
                SdPlayUrl = dict["sd_play_url"].ToString();
            }

            if (dict.Contains("hd_play_url"))
            {
                HdPlayUrl = dict["hd_play_url"].ToString();
            }

            if (dict.Contains("play_mode"))
            {
                PlayMode = dict["play_mode"].ToString();
            }

            if (dict.Contains("installnum"))
            {
                // int.Parse throws FormatException on text that is not an integer.
                DownloadTimes = int.Parse(dict["installnum"].ToString());
            }

            if (dict.Contains("packagename"))
            {
                PackageName = dict["packagename"].ToString();
            }

            if (dict.Contains("describe"))
            {
                Description = dict["describe"].ToString();
            }

            if (dict.Contains("video_dimension"))
            {
                VideoType = dict["video_dimension"].ToString();
            }

            if (dict.Contains("video_is_local"))
            {
                // These flags are true only for the exact text "1"; "0", "true" or an empty value
                // give false.
                IsLocal = dict["video_is_local"].ToString() == "1";
            }
            
            // Empty text is skipped. The invariant culture makes "12.5" parse as 12.5 whatever the
            // device locale.
            if (dict.Contains("video_duration") && !string.IsNullOrEmpty(dict["video_duration"].ToString()))
            {
                Duration = float.Parse(dict["video_duration"].ToString(), CultureInfo.InvariantCulture);
            }
            if (dict.Contains("video_is_live"))
            {
                IsLive = (dict["video_is_live"].ToString() == "1");
            }
            if (dict.Contains("video_live_type"))
            {
                IsRealLive = dict["video_live_type"].ToString() == "1";
            }
            if (dict.Contains("video_live_stime"))
            {
                LiveStartTime = dict["video_live_stime"].ToString();
            }

            if (dict.Contains("pov_heading"))
            {
                POV_Head = dict["pov_heading"].ToString();
            }
                if (dict.Contains("video_live_etime"))
            {
                LiveEndTime = dict["video_live_etime"].ToString();
            }
            if (dict.Contains("expire_time"))
            {
                LiveExpireTime = dict["expire_time"].ToString();
            }

            if (dict.Contains("is_payment"))
            {
                // True only for "3" or "4". IsPaymentAdd keeps the raw text, so "4" gives true and
                // "4", "1" gives false and "1", and a missing key gives false and "0".
                IsPayment = dict["is_payment"].ToString() == "3" || dict["is_payment"].ToString() == "4";
            }

            if (dict.Contains("is_payment"))
            {
                IsPaymentAdd = dict["is_payment"].ToString();
            }
            else
            {
                IsPaymentAdd = "0";
            }

            if (dict.Contains("payment")&& !string.IsNullOrEmpty(dict["payment"].ToString()))
            {
                Price = float.Parse(dict["payment"].ToString(), CultureInfo.InvariantCulture);
            }

            if (dict.Contains("isBuy"))
            {
                // bool.Parse accepts only true or false text.
                IsPaied = bool.Parse(dict["isBuy"].ToString());
            }

            if (dict.Contains("new_flag"))
            {
                IsNewRes = dict["new_flag"].ToString() == "1";
            }

            if (dict.Contains("rate"))
            {
                Rate = dict["rate"].ToString();
            }

            if (dict.Contains("rate_times"))
            {
                RateTimes = dict["rate_times"].ToString();
            }

            if (dict.Contains("business_id"))
            {
                BusinessId = dict["business_id"].ToString();
            }

            if (dict.Contains("business_name"))
            {
                BusinessName = dict["business_name"].ToString();
            }


            if (dict.Contains("version"))
            {
                Version = dict["version"].ToString();
            }

            if (dict.Contains("versioncode"))
            {
                VersionCode = dict["versioncode"].ToString();
            }

           
            if (dict.Contains("is_complete"))
            {
                // IsCompleted is true when the value is "0".
                IsCompleted = dict["is_complete"].ToString() == "0";
            }

            if (dict.Contains("is_panorama"))
            {
                IsPanorama = dict["is_panorama"].ToString();
            }

            if (dict.Contains("res_playback_id"))
            {
                PlaybackId = dict["res_playback_id"].ToString(); 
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

        /// <summary>
        /// Not filled from JSON here, like TypeName, Status, DownloadProgress, IsEditMode,
        /// IsChecked and Initialized below; they keep their defaults until assigned.
        /// </summary>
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
                // Pairs must alternate key and value. Every value becomes a quoted JSON string,
                // numbers included, so installnum 20 is written as "installnum":"20". A null value
                // is concatenated as empty text, so a null Title is written as "title":"".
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
                // Only non-live panorama video can be HD, and only when an HD download URL is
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
                // The comparison is exact and case-sensitive, so "3d" gives false.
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

                // Non-live video tries the SD, HD and plain download URLs in that order; live
                // video has no suffix; every other type uses DownloadUrl.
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
                    // The last dot-separated piece is kept, so "a/clip.mp4" gives ".mp4" and
                    // "x.mp4?t=1" gives ".mp4?t=1". Split always returns at least one element, so
                    // a URL without a dot returns the whole URL after a dot.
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
                // Non-live video gives 1, live video 2, roaming 3 and pictures 5. Any other type
                // reports its enum value as an int.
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

        /// <summary>
        /// param needs an even length, because each step reads param[i + 1]. A comma follows every
        /// pair but the last: for four elements, i = 0 adds one and i = 2 does not. Keys are
        /// written without escaping.
        /// </summary>
        private string JoinJson(string[] param)
        {
            string json = "{";
            for (int i = 0; i < param.Length; i += 2)
            {
                json += "\"" + param[i] + "\":\"" + EscapeJson(param[i + 1]) + "\"";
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
            // Backslashes are doubled first so the backslashes added before quotes are not doubled
            // again; a"b\ becomes a\"b\\.
            return value.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        /// <summary>
        /// Supplies the "download" value in DownloadParameter; it is DownloadUrl unchanged.
        /// </summary>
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
