/// <summary>
/// 在线播放器的状态：直接启动播放时的参数(由启动意图设置)、当前播放模式和影院环境
/// </summary>
public static class OLPlayerData
{
    /// <summary>
    /// Set by OnlineVideoJumpLogic when the launch carries something to play; playback then starts
    /// without the catalogue.
    /// </summary>
    public static bool PlayerMovieDirectly;
    public static string JsonMoviePlayInfo;
    public static bool ScanPlayMode;
    public static int CurrentOVMovieId;
    public static int CurrentOVMovieSeq;
    public static int CurrentOVMovieType_id;
    public static string VideoName;
    public static string DirPageType;

    public static PLAY_MODE CurPlayMode { get; set; }

    public static OLTheaterModeType TheaterMode { get; set; }

    public static bool IsLivePlayMode
    {
        // Both the own and the partner live modes count as live.
        get { return CurPlayMode == PLAY_MODE.playLive || CurPlayMode == PLAY_MODE.partnerLive; }
    }
}
