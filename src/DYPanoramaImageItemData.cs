/*
 * Panorama image list entry holding only dimension, taken as the string form of the JSON field.
 */
using LitJson;

/// <summary>
/// 全景图列表项数据.
/// </summary>
public class DYPanoramaImageItemData
{
    public string dimension;

    public DYPanoramaImageItemData()
    {
    }

    public DYPanoramaImageItemData(JsonData jsonData)
    {
        dimension = jsonData["dimension"].ToString();
    }
}
