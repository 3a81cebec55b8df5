/// <summary>
/// Android上的在线视频服务：播放历史、语音搜索、扫码信息和P2P由Android端处理，结果经UnitySendMessage回到
/// OnlineVideoAndroidInterface；列表、详情和直播请求同Windows版一样经OLRequestInterface发出
/// </summary>
public class AndroidOnlineVideoService : AndroidServiceBase, IOnlineVideoService
{
    // 播放历史列表的index(OnlineVideoTitleType.History)，由Android端保存
    private const int HistoryIndex = 6;

    public void LoadOnlineVideoData(int index, bool reset)
    {
        // Only this index is served by the Android side; reset is passed on for every other index
        // but has no effect on the history request.
        if (index == HistoryIndex)
        {
            Java.CallStatic("getPlayHistoryList");
        }
        else
        {
            OLRequestInterface.Instance.loadingListData(index, reset);
        }
    }

    /// <summary>
    /// The filtered list always goes through OLRequestInterface, and none of the four ids is
    /// checked here.
    /// </summary>
    public void LoadOnlineVideoData(int areaid, int catedid, int yearid, int hdtype)
    {
        OLRequestInterface.Instance.loadingListData(areaid, catedid, yearid, hdtype);
    }

    public void LoadOnlineVideoDetail(int movieId)
    {
        OLRequestInterface.Instance.loadingDetailData(movieId);
    }

    public void StartVoiceSearch()
    {
        Java.CallStatic("startVoiceSearch");
    }

    public void StopVoiceSearch()
    {
        Java.CallStatic("stopVoiceSearch");
    }

    public void GetPlayHistory(int movieId)
    {
        Java.CallStatic("getPlayHistory", movieId);
    }

    public void SavePlayHistory(string history)
    {
        Java.CallStatic("savePlayHistory", history);
    }

    /// <summary>
    /// The Java method called is deleteAllPlayHistories, whose name differs from this method's.
    /// </summary>
    public void DeleteAllHisotries()
    {
        Java.CallStatic("deleteAllPlayHistories");
    }

    /// <summary>
    /// Both quality strings go to getScanMovieInfo unchanged; scan info and play history are the
    /// Android side's, while live lists and streams below go to OLRequestInterface.
    /// </summary>
    public void GetScaneMovieInfo(int movieId, string perQuality, string requestQuality)
    {
        Java.CallStatic("getScanMovieInfo", movieId, perQuality, requestQuality);
    }

    public void GetLiveListInfo()
    {
        OLRequestInterface.Instance.loadLiveListInfo();
    }

    public void GetLiveSteamInfo(int roomId)
    {
        OLRequestInterface.Instance.LoadLiveSteamInfo(roomId);
    }

    public void GetPartnerLiveListInfo()
    {
        OLRequestInterface.Instance.loadpartenerLiveListInfo();
    }

    public void GetPartnerLiveSteamInfo(int roomId)
    {
        OLRequestInterface.Instance.LoadPartnerLiveSteamInfo(roomId);
    }

    /// <summary>
    /// The url, resolution and live flag are passed unchanged to liveP2PInit.
    /// </summary>
    public void LiveP2PInit(string url, int resolution, bool isLive)
    {
        Java.CallStatic("liveP2PInit", url, resolution, isLive);
    }

    public void LiveP2PUnInit()
    {
        Java.CallStatic("liveP2PUnInit");
    }

    /// <summary>
    /// Unlike the void calls here, this reads its value back at once as the int the Java call
    /// returns.
    /// </summary>
    public int LiveP2PSpeed()
    {
        return Java.CallStatic<int>("liveP2PSpeed");
    }
}
