/*
 * Builds request URLs under one fixed domain and queues them on DataRequestManager, routing each
 * JSON reply to the matching OnlineVideoAndroidInterface loader. It keeps the current list's
 * index, page and filter, so each list call fetches the next page. It also keeps the latest detail
 * id, so late detail replies are dropped.
 */
using System;
using UnityEngine;

/// <summary>
/// 在线视频的网络请求：拼出列表、过滤、详情、直播和合作方的URL，经DataRequestManager请求，
/// 把返回的JSON交给OnlineVideoAndroidInterface
/// </summary>
public class OLRequestInterface : MonoBehaviour
{
    const string m_Domain = "http://vod.example/android/";

    /// <summary>
    /// Awake overwrites this, so the last instance to wake wins.
    /// </summary>
    private static OLRequestInterface instance;

    // 当前列表：index、已请求到的页码，过滤请求时是过滤条件("区域_类型_年代_画质")，否则为null
    private int m_ListIndex = -1;
    /// <summary>
    /// Starts at 0, and LoadListPage increments it before building the path, so the first request
    /// asks for page 1.
    /// </summary>
    private int m_ListPage;
    private string m_Filter;
    private int m_CurrentMovieId;

    public static OLRequestInterface Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(OLRequestInterface)) as OLRequestInterface;
                if (instance == null)
                {
                    Debug.LogError("OLRequestInterface:instance = null!");
                }
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 按index加载列表的下一页；reset或换了列表时从第一页开始。过滤结果的下一页也由这里请求，
    /// 因为表格翻页时只知道当前标签的index
    /// </summary>
    public void loadingListData(int index, bool reset)
    {
        // For example, loadingListData(2, false) called twice asks for list/2/1.js and then
        // list/2/2.js; switching to index 3 restarts at page 1 and drops any filter.
        if (reset || index != m_ListIndex)
        {
            m_ListIndex = index;
            m_ListPage = 0;
            m_Filter = null;
        }
        LoadListPage();
    }

    /// <summary>
    /// 按条件过滤当前标签的列表，从第一页开始
    /// </summary>
    public void loadingListData(int areaid, int catedid, int yearid, int hdtype)
    {
        // The filter keeps m_ListIndex, so with area 1, category 0, year 0 and quality 2 the first
        // page is filter/<index>/1_0_0_2/1.js for the current tab.
        m_Filter = string.Format("{0}_{1}_{2}_{3}", areaid, catedid, yearid, hdtype);
        m_ListPage = 0;
        LoadListPage();
    }

    public void loadingDetailData(int movieId)
    {
        m_CurrentMovieId = movieId;
        Request("detail/" + movieId + ".js", DetailJsonObjectCallback);
    }

    public void loadLiveListInfo()
    {
        Request("live/list.js", (url, json) => OnlineVideoAndroidInterface.Instance.LoadLiveListData(json));
    }

    public void LoadLiveSteamInfo(int roomId)
    {
        Request("live/" + roomId + ".js", (url, json) => OnlineVideoAndroidInterface.Instance.LoadLiveSteamData(json, false));
    }

    public void loadpartenerLiveListInfo()
    {
        Request("partner/live/list.js", (url, json) => OnlineVideoAndroidInterface.Instance.LoadPartnerLiveListData(json));
    }

    public void LoadPartnerLiveSteamInfo(int roomId)
    {
        Request("partner/live/" + roomId + ".js", (url, json) => OnlineVideoAndroidInterface.Instance.LoadLiveSteamData(json, true));
    }

    /// <summary>
    /// 筛选窗口的条件列表
    /// </summary>
    public void loadFilterInfo()
    {
        Request("filter.js", (url, json) => OnlineVideoAndroidInterface.Instance.LoadFilterData(json));
    }

    private void LoadListPage()
    {
        ++m_ListPage;
        // The index is copied into a local, so the reply is tagged with the list it was asked for
        // even if m_ListIndex changes before it arrives.
        int index = m_ListIndex;
        string path = m_Filter == null
            ? string.Format("list/{0}/{1}.js", index, m_ListPage)
            : string.Format("filter/{0}/{1}/{2}.js", index, m_Filter, m_ListPage);
        Request(path, (url, json) => OnlineVideoAndroidInterface.Instance.LoadListData(json, index));
    }

    private void DetailJsonObjectCallback(string url, string json)
    {
        // A reply for a movie other than the latest one asked for is stale and dropped.
        if (url != m_Domain + "detail/" + m_CurrentMovieId + ".js")
        {
            return;
        }
        OnlineVideoAndroidInterface.Instance.LoadDetailData(json);
    }

    private void Request(string path, Action<string, string> callback)
    {
        DataRequestManager.RequestData data = new DataRequestManager.RequestData();
        // Callbacks receive this full URL, which is what DetailJsonObjectCallback compares
        // against.
        data.m_url = m_Domain + path;
        data.m_callBack = callback;
        DataRequestManager.Instance.AddRequest(data);
    }
}
