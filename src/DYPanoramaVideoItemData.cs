/*
 * Panorama video list entry keeping only res_dimension, which DYTableItem compares with "3D".
 */
using LitJson;

/// <summary>
/// 全景视频列表项数据.
/// </summary>
public class DYPanoramaVideoItemData
{
    public string dimension;

    public DYPanoramaVideoItemData ( JsonData jsonData)
    {
        dimension = jsonData["res_dimension"].ToString();
    }
}
