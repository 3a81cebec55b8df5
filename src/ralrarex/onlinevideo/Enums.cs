/// <summary>
/// 在线播放器标题选项
/// </summary>
public enum OnlineVideoTitleType
{
    HD,		//高清

    Movie,	//电影
    TV,		//电视剧
    ThreeD,	//3D
    Show,	//综艺
    Cartoon,//动漫
    History,//播放历史	M:MyM_History(删除播放历史)
    Partner,    //合作方直播
    BackScene,//场景
    Filter, //过滤
    VoiceSearch, //语音搜索
    Delete,//删除播放历史
    AdjustView//调整视角
}
public enum PLAY_MODE
{
    PlayVideo,  //视频点播
    playLive,   //直播
    partnerLive, //合作方直播
    partnerVideo, //合作方视频
}
/// <summary>
/// 在线播放器选集选项
/// </summary>
public enum OnlineVideoSelectSetOrder
{
    Ascend,
    Descend,
    Back
}
/// <summary>
/// 在线播放器工具条选项
/// </summary>
public enum OLPlayerControlItemType
{
    Backward,
    Forward,
    Pause,
    Continue,
    Settings,
    DecreaseVolume,
    AddVolume,
    Mute,
    ShowToolbar,
    Cancel,
    FocusPanel,
    HidePanel,//Disappear
    AdjustView,
    LockView,
    None,
    Guide,
    HideToolbar,
    RefreshPlay
}

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// 视频播放状态
    /// </summary>
    public enum OLVideoPlayStatus
    {
        None,
        /// <summary>
        /// 视频流刚开始时，出现
        /// </summary>
        Start,
        /// <summary>
        /// 历史记录准备
        /// </summary>
        HistoryReady,
        /// <summary>
        /// 加载影片详细信息
        /// </summary>
        LoadingDetail,
        /// <summary>
        /// 影片加载失败
        /// </summary>
        LoadDetailFailed,
        /// <summary>
        /// 视频准备中
        /// </summary>
        Preparing,
        /// <summary>
        /// 播放中
        /// </summary>
        Playing,
        /// <summary>
        /// 视频播放失败
        /// </summary>
        Failed,
        /// <summary>
        /// 视频暂停
        /// </summary>
        Paused,
        /// <summary>
        /// 视频播放结束
        /// </summary>
        End
    }

    /// <summary>
    /// UI层级。
    /// </summary>
    public enum UI_TYPE
    {
        UI_TYPE_ELEMENT,
        UI_TYPE_ITEM,
        UI_TYPE_WINDOW
    }
}

/// <summary>
/// 影院模式
/// </summary>
public enum OLTheaterModeType
{
    /// <summary>
    /// Null is -1, so the real modes start at Theater = 0 and TotalNum gives the count of modes, 5.
    /// </summary>
    Null = -1,//空属性

    Theater = 0,//影院

    None,//无影院(环境)
    Forest,//森林环境
    Moon,//月球环境
    Plants,//植物墙环境
    TotalNum,
}

public enum TheaterModeType
{
    Theater = 0,//影院环境
    None,//无影院环境(环境)
    Forest,//影院环境(环境)
    Default = Theater,
}
