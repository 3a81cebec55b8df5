/*
 * Fetches game list and detail JSON through DataRequestManager and hands the text to
 * GameAndroidInterface. Awake stores the singleton and picks the list and detail base URLs from
 * PlayerData.IsOnline, so it must run before any request. Page sizes 0 and 1, or any page before a
 * version is known, fetch new.js. The page-size-1 reply's version is stored, and later pages build
 * their URL from it. Each new request overwrites the stored page data or resource id, and detail
 * replies for an older id are dropped.
 */
using UnityEngine;
using System;
using LitJson;
using ralrarex;

namespace ralrarex.game
{
public class GameRequestInterface : MonoBehaviour
{
    /// <summary>
    /// Parameters of the latest list request, read back when its reply arrives.
    /// </summary>
    public struct RequestPageData
    {
        public int m_ResourceType;  // 数据类型
        public int m_Index;
        public int m_PageSize;  // 页码

        public RequestPageData(int type, int index, int pageSize)
        {
            this.m_ResourceType = type;
            this.m_Index = index;
            this.m_PageSize = pageSize;
        }

    }

	/// <summary>
	/// Used only to build cache keys, never to fetch.
	/// </summary>
	const string m_GameCacheDomain = "http://gameplatform.example/resource/android/list/";

    private enum GameDomain : System.Int32
    {
        Null,
        ListDomain,
        DetailDomain
    }

    private static GameRequestInterface instance;
    private string m_GameListDomain ;
    private string m_GameListVersion;
    private string m_GameDetailDomain;
    private long m_CurrentResourceID;
    private RequestPageData m_CurrentRequestPageData;  // 当前页的参数（类型，index，pagesize）

    /// <summary>
    /// Falls back to a scene search if Awake has not run yet. It logs an error and returns null
    /// when no instance exists.
    /// </summary>
    public static GameRequestInterface Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(GameRequestInterface)) as GameRequestInterface;
                if (instance == null)
                {
                    Debug.LogError("GameRequestInterface:instance = null!");
                }
            }

            return instance;
        }

    }

    void Awake()
    {
        instance = this;
        m_GameListDomain = GetGameDomain(GameDomain.ListDomain);
        m_GameDetailDomain =GetGameDomain(GameDomain.DetailDomain);
    }

    /// <summary>
    /// 根据页码加载游戏列表JSON数据
    /// </summary>
    /// <param name="resType">1:全景 2:游戏 3:图片</param>
    /// <param name="index"></param>
    /// <param name="pagesize"></param>
    public void LoadJsonDataForUnity(int resType, int index, int pagesize)
    {
        // Only index 0 is served; any other index returns without a reply.
        if (index != 0)
        {
            return;
        }
        m_CurrentRequestPageData = new RequestPageData(resType, index, pagesize);
        Action<string, string> callback = ListJsonObjectCallback;
        string url = GetListURL(index, pagesize, m_GameListDomain);
        // With index 0, only a negative page size yields an empty URL, which is reported at once
        // as empty data.
        if (string.IsNullOrEmpty(url))
        {
            GameAndroidInterface.Instance.loadJSONObjectData(string.Empty);
        }
        else
        {
            DataRequestManager.RequestData data = new DataRequestManager.RequestData();
            data.m_url = url;
            data.m_callBack = callback;

            if (pagesize == 1)//游戏json
            {
                data.m_cache = true;
                // The key is built from the fixed cache domain, so it stays the same whichever
                // list domain is active.
                data.m_cacheKey = GetListURL(index, pagesize, m_GameCacheDomain);
            }

            DataRequestManager.Instance.AddRequest(data);
        }
    }

    /// <summary>
    /// 加载游戏详情
    /// </summary>
    /// <param name="resId"></param>
    public void LoadResourceDetail(long resId)
    {
        string url = GetDetailURL(resId);
        if (string.IsNullOrEmpty(url))
        {
            GameAndroidInterface.Instance.GameDesktopDetailObjectData(string.Empty);
        }
        else
        {
            // Remembered so DetailJsonObjectCallback can ignore replies for earlier ids.
            m_CurrentResourceID = resId;
            DataRequestManager.RequestData data = new DataRequestManager.RequestData();
            data.m_url = url;
            data.m_callBack = DetailJsonObjectCallback;

            DataRequestManager.Instance.AddRequest(data);
        }
    }

    /// <summary>
    /// For index 0: page size 0 or 1, or no version yet, gives domain plus new.js. Page size 3 with
    /// a version gives the list domain, the version, then /3.js, or a cache-domain key for any
    /// other domain. A nonzero index or negative page size gives an empty string.
    /// </summary>
    private string GetListURL(int index, int pagesize, string domain)
    {
        string url = string.Empty;

        if (index == 0 && pagesize >= 0)
        {
            if (pagesize != 0 && pagesize != 1 && !string.IsNullOrEmpty(m_GameListVersion))
            {
                if(domain == m_GameListDomain)
                {
                    url = m_GameListDomain + m_GameListVersion + "/" + pagesize + ".js";
                }
                else
                {
                    url = m_GameCacheDomain + "/" + pagesize + ".js";//cache
                }
            }
            else
            {
                url = domain + "new.js";
            }
        }

        return url;
    }

    private string GetDetailURL(long resourceID)
    {
        return m_GameDetailDomain + resourceID.ToString() + ".js";
    }

    private void ListJsonObjectCallback(string url, string jsonObject)
    {
        // Missing replies or replies under two characters are passed on as empty data.
        if (jsonObject == null || jsonObject.Length < 2)
        {
            GameAndroidInterface.Instance.loadJSONObjectData(string.Empty);
            return;
        }

        // Only the page-size-1 reply carries the version used for later page URLs.
        if (m_CurrentRequestPageData.m_PageSize == 1)
        {
            JsonData jsonData = JsonMapper.ToObject(jsonObject);
            m_GameListVersion = jsonData["version"].ToString();
        }

        GameAndroidInterface.Instance.loadJSONObjectData(jsonObject, m_CurrentRequestPageData.m_Index);
    }

    /// <summary>
    /// 详情回调
    /// </summary>
    /// <param name="url"></param>
    /// <param name="jsonObject"></param>
    private void DetailJsonObjectCallback(string url, string jsonObject)
    {
        string curReqUrl = GetDetailURL(m_CurrentResourceID);
        // A reply whose URL does not match the latest detail request is discarded.
        if (!url.Equals(curReqUrl))
        {
            return;
        }


        if (jsonObject == null)
        {
            GameAndroidInterface.Instance.GameDesktopDetailObjectData(string.Empty);
            return;
        }

        GameAndroidInterface.Instance.GameDesktopDetailObjectData(jsonObject);
    }

    /// <summary>
    /// Chooses between two fixed bases by the online flag. Any other enum value gives an empty
    /// string.
    /// </summary>
    private string GetGameDomain(GameDomain type)
    {
        string domain = string.Empty;

        switch (type)
        {
            case GameDomain.ListDomain:
                {
                    if (PlayerData.IsOnline.Value)
                    {
                        domain = "http://game-cms.example/20160412/resource/android/list/gamejingnei/";
                    }
                    else
                    {
                        domain = "http://192.168.12.58:3333/20160412/resource/android/list/gamejingnei/";
                    }
                }
                break;
            case GameDomain.DetailDomain:
                {
                    if (PlayerData.IsOnline.Value)
                    {
                        domain = "http://game-cms.example/20160412/resource/detail/";
                    }
                    else
                    {
                        domain = "http://192.168.12.58:3333/20160412/resource/detail/";
                    }
                }
                break;
            default:
                break;
        }

        return domain;
    }
}
}
