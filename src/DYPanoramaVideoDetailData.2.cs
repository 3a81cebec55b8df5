/*
 * Panorama video detail built from JSON: the three play URLs and the dimension come from
 * res_-prefixed fields.
 */
using LitJson;

/// <summary>
/// 全景视频展示详细数据.
/// </summary>
public class DYPanoramaVideoDetailData
{
    public string gd_playurl;

    public string sd_playurl;

    public string hd_playurl;

    public string localpath;

    /// <summary>
    /// These flags are strings rather than bools, and the constructor never sets them, so they keep
    /// these defaults.
    /// </summary>
    public string is_live = "false";

    public string is360Hd = "1";

    public string isOnline = "1";

    public string dimension = string.Empty;

    public DYPanoramaVideoDetailData(JsonData jsonData)
    {
        gd_playurl = jsonData["res_gd_playurl"].ToString();
        sd_playurl = jsonData["res_sd_playurl"].ToString();
        hd_playurl = jsonData["res_hd_playurl"].ToString();
        dimension = jsonData["res_dimension"].ToString();
    }
}
