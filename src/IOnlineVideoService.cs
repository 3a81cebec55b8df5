using ralrarex.onlinevideo.lib;


/// <summary>
/// 在线视频的相关服务
/// </summary>
public interface IOnlineVideoService
{
    /// <summary>
    /// 加载影片详细信息
    /// </summary>
    /// <param name="movieId"></param>
    void LoadOnlineVideoDetail(int movieId);

    /// <summary>
    /// 开始语音搜索
    /// </summary>
    void StartVoiceSearch();

    /// <summary>
    /// 结束语音搜索
    /// </summary>
    void StopVoiceSearch();

    /// <summary>
    /// Loads one page by index; reset starts the list again from the beginning.
    /// </summary>
    void LoadOnlineVideoData(int index, bool reset);
    
    /// <summary>
    /// 过滤列表(根据影片类型)
    /// </summary>
    void LoadOnlineVideoData(int areaid, int catedid, int yearid, int hdtype);


    void GetPlayHistory(int movieId);
    void SavePlayHistory(string history);

    void DeleteAllHisotries();
    /// <summary>
    /// Asks for movie info with both the current quality and the wanted quality.
    /// </summary>
    void GetScaneMovieInfo(int movieId, string perQuality, string requestQuality);

    //直播
    void GetLiveListInfo();
    void GetLiveSteamInfo(int roomId);

    //合作方直播
    void GetPartnerLiveListInfo();

    //合作方P2P
    void GetPartnerLiveSteamInfo(int roomId);


    //初始化P2P数据//根据视频是否是直播来初始化P2P,live=1;ondemand=2;
    void LiveP2PInit(string url, int resolution, bool isLive);
    //释放P2P资源
    void LiveP2PUnInit();
    //P2P的kb值
    int LiveP2PSpeed();
}
