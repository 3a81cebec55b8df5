/*
 * Declares references to the order, page and set panels and private fields for a video detail, an
 * order and a page range, with no methods of its own.
 */
using ralrarex.onlinevideo;
using UnityEngine;

/// <summary>
/// 详情设置面板，包含排序信息和集数列表
/// </summary>
public class OLDetailSetPanel : MonoBehaviour
{
    private OnlineVideoDetail _videoDetail;
    private OnlineVideoSelectSetOrder? _order;
    private OnlineVideoSelectSetPageItemData _pageData;

    public OnlineVideoSelectSetOrderPanel OrderPanel;
    public OnlineVideoSelectSetPagePanel PagePanel;
    public OnlineVideoSelectSetPanel SelectSetPanel;
}
