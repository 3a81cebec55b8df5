/// <summary>
/// 视频类型，前四个同OnlineVideo.ItemType的值
/// </summary>
public enum OnlineVideoItemType
{
    /// <summary>
    /// The order must stay: the first four values match OnlineVideo.ItemType, and Replay has no
    /// match there.
    /// </summary>
    Video,          //点播
    Live,           //直播
    PartnerLive,    //融合直播
    PartnerVideo,   //融合点播
    Replay,         //回放
}
