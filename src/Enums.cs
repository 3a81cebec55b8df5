/// <summary>
/// 播放类型
/// </summary>
public enum VideoPlayType
{
    None,            // 无

    Online,			// 在线
    FlyScreen,		// 飞屏
	Local,			// 本地
	LocalList,
	OutSideLocal,	// 外部播放
	OutSideFly,		// 外部播放
	StreamingMedia, // 流媒体
};
public enum DYPlayerHeadControlItemType
{

    /// <summary>
    /// Each comment gives the gaze action, then the single-screen action, then the implicit enum
    /// value.
    /// </summary>
    Backward,//回退 单屏前D  0
    Forward,//前进 单屏后退 1
    Pause,//暂停 暂停  2
    Continue,//继续 继续 3
    Settings,//设置 logo移动速度调节 4
    DecreaseVolume,//减少音量     5
    AddVolume,//增加音量              6
    Mute,//静音   静音  7
    ShowToolbar,//显示工具条                        8
    Cancel,//取消                                 9
    FocusPanel,//聚焦到选项条，默认选中快进十秒       10
    HidePanel
}
public enum DYVideoPlayStatus
{
    /// <summary>
    /// 无
    /// </summary>
    None,
    /// <summary>
    /// 开始
    /// </summary>
    Start,
    /// <summary>
    /// 历史记录准备
    /// </summary>
    HistoryReady,
    /// <summary>
    /// 加载详细信息
    /// </summary>
    LoadingDetail,
    /// <summary>
    /// 加载详细信息失败
    /// </summary>
    LoadDetailFailed,
    /// <summary>
    /// 播放解码器准备
    /// </summary>
    Preparing,
    /// <summary>
    /// 播放
    /// </summary>
    Playing,
    /// <summary>
    /// 播放失败
    /// </summary>
    Failed,
    /// <summary>
    /// 暂停
    /// </summary>
    Paused,
    /// <summary>
    /// 视频播放结束
    /// </summary>
    End
}
public enum DYResourceType
{
    //分类: 1.视频 2.游戏 3.图片 4.广告 5.运营-视频 6.漫游图片 7.视频-本地化
    PanoramaVideo = 1, PanoramaPicture = 3, Game = 2, PanoramaRoam = 6, LocalDownloadVideo = 7,OnlineVideo=8,UnKnow=9
}
/// <summary>
/// 全景
/// </summary>
public enum PanoramaResourceType
{
    /// <summary>
    /// Uses the same numbers as the matching DYResourceType members, so the two can be cast to each
    /// other.
    /// </summary>
    PanoramaVideo = 1, PanoramaPicture = 3,  PanoramaRoam = 6
}

public enum DYOnlineVideoTitleType
{
    HD,		//高清
    Movie,	//电影
    TV,		//电视剧
    ThreeD,	//3D
    Show,	//综艺
    Cartoon,//动漫
    History,//播放历史	M:MyM_History(删除播放历史)

    BackScene,//场景
    Filter,     //过滤
    VoiceSearch,//语音
    Delete, //删除历史记录
}

public enum DYItemStatus
{
    None,
    NotBuy,
    NotDownloaded,
    Downloading,
    Pause,
    Downloaded
}
public enum NetworkStatus
{
    Unknown = 0,
    SecondG = 1,
    ThirdG = 2,
    ForthG = 3,
    Wifi = 4,
    // The Android side's answer when no network is connected.
    NotReachable = -1,
    NoneOrUnknown = NotReachable, // 无网络
}
public enum PanoramaProductType
{


    /// <summary>
    /// Values are explicit and the descriptions are Chinese labels for each product type.
    /// </summary>
    [System.ComponentModel.Description("空类型")]
    None = 0,

    [System.ComponentModel.Description("广告")]
    AD = 1,

    [System.ComponentModel.Description("漫游")]
    Roaming = 2,

    [System.ComponentModel.Description("下载的图片")]
    DownloadImage = 3,

    [System.ComponentModel.Description("在线的图片")]
    OnlineImage = 4,

    [System.ComponentModel.Description("下载的3D图片")]
    Download3DImage = 5,

    [System.ComponentModel.Description("在线的3D图片")]
    Online3DImage = 6,

    [System.ComponentModel.Description("下载的2D视频")]
    Download2DVideo = 7,

    [System.ComponentModel.Description("本地的2D视频")]
    Local2DVideo = 8,

    [System.ComponentModel.Description("2D直播")]
    Live2DVideo = 9,

    [System.ComponentModel.Description("在线的2D视频")]
    Online2DVideo = 10,

    [System.ComponentModel.Description("下载的3D视频180度")]
    Download3DVideo_180 = 11,

    [System.ComponentModel.Description("本地的3D视频180度")]
    Local3DVideo_180 = 12,

    [System.ComponentModel.Description("3D直播180度")]
    Live3DVideo_180 = 13,

    [System.ComponentModel.Description("在线的3D视频180度")]
    Online3DVideo_180 = 14,

    [System.ComponentModel.Description("下载的3D视频360度")]
    Download3DVideo_360 = 15,

    [System.ComponentModel.Description("本地的3D视频360度")]
    Local3DVideo_360 = 16,

    [System.ComponentModel.Description("3D直播360度")]
    Live3DVideo_360 = 17,

    [System.ComponentModel.Description("在线的3D视频360度")]
    Online3DVideo_360 = 18,

}
public enum GuideType
{
    StartPageEnter,
    List2Title,
    OLPlayerControl,
    OLHeadControlUnlock,
    OLHeadControlProgress,
    OLPartnerArea,
}
