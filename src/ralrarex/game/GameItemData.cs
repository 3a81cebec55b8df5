/*
 * Holds one game entry for the game list, built from a LitJson object read as an IDictionary. It
 * also carries UI state that other code sets later: status, download progress, and the edit and
 * check flags. The constructor's index argument picks between two spellings for the title, size,
 * logo, download URL and package name keys; the other keys are the same for both. A field is set
 * only when its key is present, so absent keys leave the defaults.
 */
using LitJson;
using System;
using System.Globalization;
//娓告垙鐘舵€?
public enum GameItemStatus
{
    /// <summary>
    /// As the first member, NotDownloaded is value 0, so a new GameItemData starts with this
    /// status.
    /// </summary>
    NotDownloaded,  //鏈笅杞斤紙 鍚殑鐢ㄣ€傦級
    Downloading,    //涓嬭浇涓?
    Pause,          //鏆傚仠
    Downloaded,     //宸蹭笅杞姐€傦紙鍏嶈垂鐨勬湭涓嬭浇鏃讹紝杩斿洖 鍏嶈垂 锛?
    NotBuy         //鏈喘涔?
}

namespace ralrarex.game
{
    /// <summary>
    /// 娓告垙鍒楄〃鐨勫崟涓厓绱犳暟鎹?
    /// </summary>
    public class GameItemData
    {
        /// <summary>
        /// Leaves every field at its default: null strings, false flags, price 0 and NotDownloaded
        /// status.
        /// </summary>
        public GameItemData()
        {
        }

        public GameItemData(JsonData json, int index)
        {
            var dic = json as System.Collections.IDictionary;
            // Index 5 reads the short keys (title, size, logourl, downloadurl, packagename). Every
            // other index reads the underscored keys, such as title_chs and app_size.
            if (index == 5)
            {
                if (dic.Contains("title"))
                    Title = dic["title"].ToString();
                if (dic.Contains("size"))
                    Size = dic["size"].ToString();
                if (dic.Contains("logourl"))
                    LogoUrl = dic["logourl"].ToString();
                if (dic.Contains("downloadurl"))
                    DownloadUrl = dic["downloadurl"].ToString();
                if (dic.Contains("packagename"))
                    PackageName = dic["packagename"].ToString();
            }
            else
            {
                if (dic.Contains("title_chs"))
                    Title = dic["title_chs"].ToString();
                if (dic.Contains("app_size"))
                    Size = dic["app_size"].ToString();
                if (dic.Contains("logo_url"))
                    LogoUrl = dic["logo_url"].ToString();
                if (dic.Contains("download_url"))
                    DownloadUrl = dic["download_url"].ToString();
                if (dic.Contains("package_name"))
                    PackageName = dic["package_name"].ToString();
            }
            if (dic.Contains("id"))
                Id = dic["id"].ToString();
            // Only the exact text "1" counts as true. "0", "true" or an empty value give false.
            if (dic.Contains("is_payment"))
                IsPayment = dic["is_payment"].ToString() == "1";
            // Parsed with the invariant culture, so "12.5" reads as 12.5 whatever the device
            // locale. An empty or missing payment leaves Price at 0.
            if (dic.Contains("payment") && !string.IsNullOrEmpty(dic["payment"].ToString()))
                Price = float.Parse(dic["payment"].ToString(), CultureInfo.InvariantCulture);
            if (dic.Contains("new_flag"))
                IsNewRes = dic["new_flag"].ToString() == "1";
            if (dic.Contains("game_is_self_made"))
                Is_Selfmade =dic["game_is_self_made"].ToString()=="1";
        }

        public string Id { get; set; }

        public string Title { get; set; }

        public string Size { get; set; }

        public string LogoUrl { get; set; }

        public string DownloadUrl { get; set; }

        public string PackageName { get; set; }


        public bool IsPayment { get; set; }

        public float Price{ get; set; }

        /// <summary>
        /// 鏄惁鏄柊璧勬簮
        /// </summary>
        public bool IsNewRes{ get; set; }

        public GameItemStatus Status { get; set; }

        /// <summary>
        /// 涓嬭浇杩涘害 0-1
        /// </summary>
        public float DownloadProgress { get; set; }

        /// <summary>
        /// 鏄惁澶勪簬缂栬緫妯″紡
        /// </summary>
        public bool IsEditMode { get; set; }

        /// <summary>
        /// 鏄惁楂樻竻
        /// </summary>
        public bool IsHd { get { return false; } }

        /// <summary>
        /// 鏄惁琚€変腑锛堝鎴</summary>
        public bool IsChecked { get; set; }

        public int ReportType { get { return 6; } }

        /// <summary>
        /// 鏄惁琚垵濮嬪寲锛岀敤浜庨槻姝㈤噸澶嶈繘琛屽垵濮嬪寲<
        /// </summary>
        public bool Initialized { get; set; }

        public bool Is_Selfmade { get; set; }

    }
}
