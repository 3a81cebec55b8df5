/// <summary>
/// 在线视频直达播放：启动参数写入OLPlayerData，OnlineVideoManager.Start按它直接进入播放，播放结束后退出程序；没有可播放的内容时进入片库
/// </summary>
public class OnlineVideoJumpLogic : JumpLogicBase
{
    /// <summary>
    /// "ov_play_mode" is the PLAY_MODE number (0 on demand, 2 partner live, 3 partner video); partner and scan launches
    /// carry their JSON in "ov_play_info", an on-demand launch the movie id and the episode ("ov_movie_seq", -1 for none).
    /// </summary>
    public override string GetTargetScene()
    {
        OLPlayerData.CurPlayMode = (PLAY_MODE)int.Parse(GetIntentData("ov_play_mode"));
        OLPlayerData.JsonMoviePlayInfo = GetIntentData("ov_play_info");
        OLPlayerData.ScanPlayMode = GetBooleanIntentData("ov_scan");
        OLPlayerData.CurrentOVMovieId = GetIntIntentData("ov_movie_id");
        OLPlayerData.CurrentOVMovieSeq = GetIntIntentData("ov_movie_seq");
        OLPlayerData.CurrentOVMovieType_id = GetIntIntentData("ov_movie_typeid");
        OLPlayerData.VideoName = GetIntentData("ov_video_name");
        OLPlayerData.DirPageType = GetIntentData("ov_page_type");
        // Straight into playback only when the launch carries something to play; else the catalogue opens as usual.
        OLPlayerData.PlayerMovieDirectly = OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive || OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo
            || OLPlayerData.ScanPlayMode || OLPlayerData.CurrentOVMovieId != 0;
        return "OnlineVideo";
    }
}
