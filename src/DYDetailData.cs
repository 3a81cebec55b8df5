/*
 * Parses the detail response for one subscription resource into flat string fields. It uses the
 * same type mapping as list items, so the detail's res_type matches the item's. A status other
 * than "0" logs the message and leaves every field at its default, including a null
 * dyPanoramaDetailData. Only panorama videos get extra data: their play URLs are read from the
 * same data object into dyPanoramaDetailData. The grade fields are not read from this JSON;
 * DYManager fills them from a separate grade request.
 */
using LitJson;

public class DYDetailData
{    
    public int res_id { get; set; }
    public string res_name { get; set;}
    public string res_duration { get; set;}
    public string res_thumbnail { get; set;}
    public string res_double_thumbnail { get; set;}
    public string res_download_url { get ; set;}
    public string res_download_amount { get; set;}
    public string res_description { get; set;}
    public string res_size { get; set;}
    public string php_res_type { get; set;}
    public DYResourceType res_type { get; set; }	// 资源类型
    public string res_type_render { get; set; }	// 资源类型 服务端返回的界面显示
    public string res_definition { get; set; }	// 资源类型 清晰度
    public string res_definition_render { get; set;}	// 资源类型 服务端返回的界面显示
    public string res_deadline { get; set;}		// 资源有效期
    public string res_overdue_state { get; set;}	// 资源逾期状态  0表示未过期 1表示已过期

    public DYPanoramaVideoDetailData dyPanoramaDetailData;
    public int res_grade;       // 资源平均分
    public int res_gradeNum;        // 资源评分总人数

    public string res_subscription_type;

    public DYDetailData(string json)
    {  
        JsonData jd = JsonMapper.ToObject(json);
        string status = jd["status"].ToString();
        if (!status.Equals("0"))
        {
            string msg = jd["msg"].ToString();
            NDebug.v("DYDetailData.DYDetailData", "读取DYDetailData数据失败，status:" + status + " msg:" + msg);
            return;
        }
        JsonData jsonData = jd["data"];
   
        // res_id must be an integer string, or int.Parse throws and the remaining fields stay
        // unset.
        res_id = int.Parse (jsonData["res_id"].ToString ());
        res_name = jsonData["res_name"].ToString();
        res_duration = jsonData["res_duration"].ToString();
        res_thumbnail = jsonData["res_thumbnail"].ToString();
        res_double_thumbnail = jsonData["res_double_thumbnail"].ToString();
        res_download_url = jsonData["res_download_url"].ToString();
        res_download_amount = jsonData["res_download_amount"].ToString();
        res_description = jsonData["res_description"].ToString();
        res_size = jsonData["res_size"].ToString();
        // The server's res_type code is kept raw here. The enum in res_type is derived from it
        // together with res_subtype below.
        php_res_type = jsonData["res_type"].ToString();
        res_type_render = jsonData ["res_type_render"].ToString ();
        res_deadline = jsonData["res_deadline"].ToString();
        res_overdue_state = jsonData["res_overdue_state"].ToString();

        res_subscription_type = jsonData ["res_subtype"].ToString ();
        res_type = DYItemData.GetResType (php_res_type, res_subscription_type); //  执行改变详情中的 res_type; 使其和item的res_type一致
        // 不确定res_subtype会不会为空，如果为空会导致转换资源类型会出错
        switch (res_type)
        {
            case DYResourceType.Game:
            case DYResourceType.PanoramaPicture:
            case DYResourceType.PanoramaRoam:
                NDebug.v("DYDetailData.DYDetailData", "详情特殊数据填充，空实现！ 当前类型为:" + res_type);
                break;
            case DYResourceType.PanoramaVideo:
                // Only this case fills dyPanoramaDetailData, and DYManager.PlayPanoVideo reads its
                // three play URLs from it.
                dyPanoramaDetailData = new DYPanoramaVideoDetailData(jsonData);
                break;
            case DYResourceType.LocalDownloadVideo:
            case DYResourceType.OnlineVideo:
                NDebug.v("DYDetailData.DYDetailData", "详情特殊数据填充，空实现！ 当前类型为本地视频，本地视频不需要特殊数据填充");
                break;
        }			
    }
}
