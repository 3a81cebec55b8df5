/*
 * Turns JSON from two sources into OnlineVideo data objects and hands each to its public callback:
 * replies to OLRequestInterface requests, and messages that the Android side sends by name to this
 * object's methods. While live waiting is on, a list page is held until the live-room list
 * arrives. It is then released, with those rooms attached if its index matches theirs. Filter
 * lists are requested once at Start and kept as properties.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 在线视频的回调中心：Android端的消息(UnitySendMessage到本物体)和OLRequestInterface的网络返回都以JSON到达这里，
/// 解析成OnlineVideo的数据对象后交给各个回调。高清和合作方列表要等直播间列表到达，作为首页的拼接视频一起交出
/// </summary>
public class OnlineVideoAndroidInterface : MonoBehaviour
{
    // 列表的index，同OnlineVideoTitleType
    private const int HDIndex = 0;
    /// <summary>
    /// HistoryIndex tags history pages from the Android side; PartnerIndex pages are re-read with
    /// the partner reader, and partner live rooms wait under this index.
    /// </summary>
    private const int HistoryIndex = 6;
    private const int PartnerIndex = 7;

    private static OnlineVideoAndroidInterface instance;

    public static OnlineVideoAndroidInterface Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<OnlineVideoAndroidInterface>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Any of these may be null; every raise checks before calling.
    /// </summary>
    public Action<OnlineVideoListData> GetOnlineVideoCallback;
    public Action<List<OnlineVideo>> VoiceSearchResultCallback;
    public Action<string> VoiceSearchStageCallback;
    public Action<string> VoiceSearchTipsCallback;
    public Action<OnlineVideoDetail> GetOnlineVideoDetailCallback;
    public Action<OnlineVideoPlayHistory> PlayHistoryCallback;
    public Action<OnlineVideoDetail> GetScanInfoCallback;
    public Action<LiveSteamInfo> GetLiveSteamInfoCallback;
    public Action<NetworkStatus> NetworkStatusChangedCallback;
    public Action<int, string> OnP2PState;

    public List<SearchFilter> MovieCategoryFilters { get; private set; }
    public List<SearchFilter> MovieAreaFilters { get; private set; }
    public List<SearchFilter> TvCategoryFilters { get; private set; }
    public List<SearchFilter> TvAreaFilters { get; private set; }
    public List<SearchFilter> CartoonCategoryFilters { get; private set; }
    public List<SearchFilter> CartoonAreaFilters { get; private set; }
    public List<SearchFilter> ShowCategoryFilters { get; private set; }
    public List<SearchFilter> ShowAreaFilters { get; private set; }
    public List<SearchFilter> YearsFilters { get; private set; }
    public List<SearchFilter> QualityFilters { get; private set; }

    /// <summary>
    /// m_WaitLiveInfo, m_LiveVideos and m_HeldList form one gate, which SetWaitLiveInfo resets
    /// together.
    /// </summary>
    private bool m_WaitLiveInfo;
    // 等待中收到的直播间(null表示还没到)和它们所属列表的index
    private List<OnlineVideo> m_LiveVideos;
    private int m_LiveIndex;
    // 直播间到达前先收到的列表
    private OnlineVideoListData m_HeldList;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        OLRequestInterface.Instance.loadFilterInfo();
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// 切到高清或合作方时为true：之后的列表要等直播间列表到达后再交出
    /// </summary>
    public void SetWaitLiveInfo(bool wait)
    {
        m_WaitLiveInfo = wait;
        // Resetting drops the rooms and any held page from the previous tab, so stale rooms never
        // attach to the new tab's list.
        m_LiveVideos = null;
        m_HeldList = null;
    }

    #region 网络返回
    /// <summary>
    /// 一页列表：{"total":n,"data":[...]}，json为null时是网络错误(total -1)。index是请求的列表，
    /// 过滤请求也带当前标签的index，表格按它认领
    /// </summary>
    public void LoadListData(string json, int index)
    {
        // A missing reply becomes an empty page with total -1, so the callback still gets a list
        // object to react to.
        JsonData data = JsonMapper.ToObject(string.IsNullOrEmpty(json) ? "{\"total\":-1,\"data\":[]}" : json);
        // index and cache are written into the JSON before OnlineVideoListData parses it, so the
        // list carries its index; cache is always the string False here.
        data["index"] = index;
        data["cache"] = "False";
        var list = new OnlineVideoListData(data.ToJson());
        if (index == PartnerIndex)
        {
            // Partner pages set Videos from the partner reader, and each video is stamped with the
            // page index.
            list.Videos = ReadVideos(data["data"], (video, item) => video.ReadPartnerVideoInfo(item));
            list.Videos.ForEach(video => video.m_Index = index);
        }
        RaiseListData(list);
    }

    public void LoadLiveListData(string json)
    {
        // Non-partner live rooms are filed under the HD list index.
        SetLiveVideos(HDIndex, ReadVideos(ToArray(json), (video, item) => video.ReadLiveInfo(item.ToJson())));
    }

    public void LoadPartnerLiveListData(string json)
    {
        SetLiveVideos(PartnerIndex, ReadVideos(ToArray(json), (video, item) => video.ReadPartnerLiveInfo(item)));
    }

    public void LoadDetailData(string json)
    {
        OnlineVideoDetail detail = null;
        // An empty reply gives the callback null rather than an empty detail.
        if (!string.IsNullOrEmpty(json))
        {
            detail = new OnlineVideoDetail();
            detail.ReadDetail(JsonMapper.ToObject(json));
        }
        if (GetOnlineVideoDetailCallback != null)
        {
            GetOnlineVideoDetailCallback(detail);
        }
    }

    /// <summary>
    /// 直播流信息，合作方直播的字段不同
    /// </summary>
    public void LoadLiveSteamData(string json, bool partner)
    {
        LiveSteamInfo steam = null;
        if (!string.IsNullOrEmpty(json))
        {
            steam = new LiveSteamInfo();
            if (partner)
            {
                steam.ReadSongbar(json);
            }
            else
            {
                steam.ReadJson(json);
            }
        }
        if (GetLiveSteamInfoCallback != null)
        {
            GetLiveSteamInfoCallback(steam);
        }
    }

    /// <summary>
    /// 筛选条件：{"movie":{"category":[{"id":0,"text":"全部"}...],"area":[...]},"tv":{...},"cartoon":{...},"show":{...},"year":[...],"quality":[...]}
    /// </summary>
    public void LoadFilterData(string json)
    {
        // An empty reply leaves earlier filters untouched; before any reply arrives, the
        // properties are null.
        if (string.IsNullOrEmpty(json))
        {
            return;
        }
        JsonData data = JsonMapper.ToObject(json);
        MovieCategoryFilters = ReadFilters(data["movie"]["category"]);
        MovieAreaFilters = ReadFilters(data["movie"]["area"]);
        TvCategoryFilters = ReadFilters(data["tv"]["category"]);
        TvAreaFilters = ReadFilters(data["tv"]["area"]);
        CartoonCategoryFilters = ReadFilters(data["cartoon"]["category"]);
        CartoonAreaFilters = ReadFilters(data["cartoon"]["area"]);
        ShowCategoryFilters = ReadFilters(data["show"]["category"]);
        ShowAreaFilters = ReadFilters(data["show"]["area"]);
        YearsFilters = ReadFilters(data["year"]);
        QualityFilters = ReadFilters(data["quality"]);
    }
    #endregion

    #region Android端的消息
    /// <summary>
    /// 播放历史列表，格式同LoadListData
    /// </summary>
    void PlayHistoryList(string json)
    {
        // History arrives in the list format and goes through the same gate and callback as
        // network pages.
        LoadListData(json, HistoryIndex);
    }

    /// <summary>
    /// 一部影片的播放历史，空文本表示没有
    /// </summary>
    void PlayHistory(string json)
    {
        OnlineVideoPlayHistory history = string.IsNullOrEmpty(json) ? null : new OnlineVideoPlayHistory(JsonMapper.ToObject(json));
        if (PlayHistoryCallback != null)
        {
            PlayHistoryCallback(history);
        }
    }

    void VoiceSearchStage(string stage)
    {
        if (VoiceSearchStageCallback != null)
        {
            VoiceSearchStageCallback(stage);
        }
    }

    void VoiceSearchTips(string tips)
    {
        if (VoiceSearchTipsCallback != null)
        {
            VoiceSearchTipsCallback(tips);
        }
    }

    /// <summary>
    /// 语音搜索结果：[{"movieid","title","hpic","3d"}...]，空文本表示搜索失败
    /// </summary>
    void VoiceSearchResult(string json)
    {
        List<OnlineVideo> videos = string.IsNullOrEmpty(json) ? null : ReadVideos(ToArray(json), (video, item) => video.ReadVoiceSearch(item));
        if (VoiceSearchResultCallback != null)
        {
            VoiceSearchResultCallback(videos);
        }
    }

    void ScanMovieInfo(string json)
    {
        var detail = new OnlineVideoDetail();
        // Unlike detail replies, scan info is parsed even when the text is empty.
        detail.ReadScanDetail(json);
        if (GetScanInfoCallback != null)
        {
            GetScanInfoCallback(detail);
        }
    }

    void NetworkStatusChanged(string status)
    {
        if (NetworkStatusChangedCallback != null)
        {
            // The status text is parsed as an integer and cast to NetworkStatus; a non-numeric
            // text makes int.Parse throw.
            NetworkStatusChangedCallback((NetworkStatus)int.Parse(status));
        }
    }

    /// <summary>
    /// "状态,播放地址"，状态2表示可以播放该地址
    /// </summary>
    void P2PState(string text)
    {
        // For example, "2,abc" gives state 2 and address abc, while "3" with no comma gives state
        // 3 and an empty address.
        int comma = text.IndexOf(',');
        if (OnP2PState != null)
        {
            OnP2PState(int.Parse(comma < 0 ? text : text.Substring(0, comma)), comma < 0 ? string.Empty : text.Substring(comma + 1));
        }
    }
    #endregion

    private void RaiseListData(OnlineVideoListData list)
    {
        // A page that arrives before the rooms is stored, not raised; a later page replaces it, so
        // only the newest waits.
        if (m_WaitLiveInfo)
        {
            if (m_LiveVideos == null)
            {
                m_HeldList = list;
                return;
            }
            // Rooms attach only to a page of the list they were loaded for; other pages pass
            // through unchanged.
            if (list.Index == m_LiveIndex)
            {
                list.JointVideos = m_LiveVideos;
            }
        }
        if (GetOnlineVideoCallback != null)
        {
            GetOnlineVideoCallback(list);
        }
    }

    private void SetLiveVideos(int index, List<OnlineVideo> videos)
    {
        // Rooms that arrive while not waiting are ignored, so a late reply after leaving the tab
        // changes nothing.
        if (!m_WaitLiveInfo)
        {
            return;
        }
        m_LiveIndex = index;
        m_LiveVideos = videos;
        if (m_HeldList != null)
        {
            // The held slot is cleared before raising, and m_LiveVideos is now set, so the nested
            // RaiseListData call goes straight through.
            OnlineVideoListData held = m_HeldList;
            m_HeldList = null;
            RaiseListData(held);
        }
    }

    private static JsonData ToArray(string json)
    {
        // Empty text reads as an empty array, so callers get an empty list.
        return JsonMapper.ToObject(string.IsNullOrEmpty(json) ? "[]" : json);
    }

    private static List<OnlineVideo> ReadVideos(JsonData items, Action<OnlineVideo, JsonData> read)
    {
        var videos = new List<OnlineVideo>();
        // A null items ends the loop at once, giving an empty list.
        for (int i = 0; items != null && i < items.Count; ++i)
        {
            var video = new OnlineVideo();
            read(video, items[i]);
            videos.Add(video);
        }
        return videos;
    }

    private static List<SearchFilter> ReadFilters(JsonData items)
    {
        var filters = new List<SearchFilter>();
        for (int i = 0; i < items.Count; ++i)
        {
            // Each id goes through ToString and int.Parse, so it may be a JSON number or a numeric
            // string.
            filters.Add(new SearchFilter(int.Parse(items[i]["id"].ToString()), items[i]["text"].ToString()));
        }
        return filters;
    }
}
