namespace ralrarex.localvideo
{

    /// <summary>
    /// Same members and order as DYVideoPlayStatus.
    /// </summary>
    public enum VideoPlayStatus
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
        /// 视频准备中
        /// </summary>
        Preparing,

        /// <summary>
        /// 视频播放中
        /// </summary>
        Playing,

        /// <summary>
        /// 视频播放失败
        /// </summary>
        Failed,

        /// <summary>
        /// 视频暂停播放
        /// </summary>
        Paused,

        /// <summary>
        /// 视频播放结束
        /// </summary>
        End
    }

    /// <summary>
    /// 视频播放器控制状态
    /// </summary>
    public enum VideoPlayerControlStatus
    {
        /// <summary>
        /// 视频开始播放
        /// </summary>
        Started,
        /// <summary>
        /// 视频正在播放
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
        /// 视频结束
        /// </summary>
        End
    }

}
