/*
 * Holds one entry of the subscription list, parsed from a JSON object of the response's res_list.
 * Every listed key must be present, and res_id and res_size must be integer strings, since each is
 * read without checks. The resource type is derived from the server's code and subtype by
 * GetResType. Panorama videos and panorama pictures then get a type-specific helper object, and
 * the other helper fields stay null. FileSuffix derives the file extension from the download URL
 * for building local paths.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class DYItemData
{
    public DYTableItem dyTableItem;
    public DYGameItemData dyGameItemData;
    public DYOnlineVideoItemData dyOnlineItemData;
    public DYPanoramaVideoItemData dyPanoramaVideoItemData;
    public DYPanoramaImageItemData dyPanoramaImageItemData;
    public DYLocalVideoItemData dyLocalVideoItemData;
    public DYItemStatus dyItemStatus;
    public float DownloadProgress;

    public int res_id;
    public string album_id;
    public DYResourceType res_type;
    // PHP后台定义的两套资源类型， type字段，有个汉字描述，有个代码描述，传给安卓的是代码描述
    public string php_res_type;		// php定义的资源类型，与res_type一一对应
    // type字段，有个汉字描述，有个代码描述，传给安卓的是代码描述 End

    public string res_subscription_type; // 目前主要用到单屏本地视频还是全景视频，为什么分不出来呢，因为都是php_res_type 7


    public string res_name;
    public string res_duration;
    public string res_thumbnail;
    public string res_double_thumbnail;
    public string res_download_url;
    public string res_download_amount;
    public string res_overdue_state;
    public int res_size;
    public string res_size_render;
    public string res_deadline;
    public string res_deadline_datetime;

    private static Dictionary<string, int> lb;

    public DYItemData(JsonData jsonData)
    {
        res_id = int.Parse(jsonData["res_id"].ToString());
        res_size = int.Parse(jsonData["res_size"].ToString());
        album_id = jsonData["album_id"].ToString ();
        php_res_type = jsonData["res_type"].ToString();
        res_name = jsonData["res_name"].ToString();
        res_duration = jsonData["res_duration"].ToString();
        res_thumbnail = jsonData["res_thumbnail"].ToString();
        res_double_thumbnail = jsonData["res_double_thumbnail"].ToString();
        res_download_url = jsonData["res_download_url"].ToString();
        res_download_amount = jsonData["res_download_amount"].ToString();
        res_overdue_state = jsonData["res_overdue_state"].ToString();
        res_size_render = jsonData["res_size_render"].ToString();
        res_deadline = jsonData["res_deadline"].ToString();
        res_deadline_datetime = jsonData["res_deadline_datetime"].ToString();
        res_subscription_type = jsonData ["res_subtype"].ToString ();

        res_type = GetResType(php_res_type, res_subscription_type);
			
        switch (res_type)
        {
            case DYResourceType.Game:
                dyGameItemData = new DYGameItemData(jsonData);
                break;
            case DYResourceType.PanoramaVideo:
                dyPanoramaVideoItemData = new DYPanoramaVideoItemData(jsonData);
                break;
            case DYResourceType.PanoramaPicture:
                dyPanoramaImageItemData = new DYPanoramaImageItemData(jsonData);
                break;				
            case DYResourceType.PanoramaRoam:
                NDebug.v("DYData.DYItemData", "全景漫游数据填充，空实现！");
                break;
            case DYResourceType.LocalDownloadVideo:
            case DYResourceType.OnlineVideo:
			
                break;
        }		
    }

    public string FileSuffix
    {
        get
        {
            string dUrl = res_download_url;
            if (!string.IsNullOrEmpty(dUrl))
            {
                string[] strArr = dUrl.Split('.');
                if (strArr.Length > 0)
                {
                    return "." + strArr[strArr.Length - 1];
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Code "7" is split by subtype: "1" gives LocalDownloadVideo and "2" gives PanoramaVideo,
    /// while code "8" gives PanoramaPicture. Any other pair, such as "7" with subtype "3", is
    /// logged and falls back to LocalDownloadVideo, so Game, OnlineVideo and PanoramaRoam are never
    /// returned. A null code throws on Equals.
    /// </summary>
    public static DYResourceType GetResType(string php_res_type, string res_subscription_type)
    {
        if (php_res_type.Equals ("7")) {
            switch (res_subscription_type) {
                case "1":
                    return DYResourceType.LocalDownloadVideo;
                case "2":
                    return DYResourceType.PanoramaVideo;
            }   
        } else if (php_res_type.Equals ("8")) {
            return DYResourceType.PanoramaPicture;
        }
        NDebug.v ("DYData.GetResType", "资源类型异常");
        return DYResourceType.LocalDownloadVideo;
    }
}
