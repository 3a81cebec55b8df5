/*
 * Runs a first-in, first-out queue of HTTP GETs one at a time on a single coroutine, so callbacks
 * come in the order requests were added. AddRequest enqueues and starts the coroutine only when
 * none is running. StartCoroutine runs the body up to its first yield at once, so m_Running is
 * already true when AddRequest returns, and requests added mid-run join the same loop. A failed
 * cached request falls back to the last text saved under m_cacheKey, or null if none was saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 网络数据请求队列：按加入的顺序逐个GET，回调传回请求的url和返回的文本，失败时文本为null。
/// 要缓存的请求成功后按m_cacheKey保存到PlayerPrefs，请求失败时用保存的文本回调
/// </summary>
public class DataRequestManager : MonoBehaviour
{
    public class RequestData
    {
        public string m_url;
        public Action<string, string> m_callBack;
        public bool m_cache;
        public string m_cacheKey;
    }

    private static DataRequestManager instance;
    private readonly Queue<RequestData> m_Requests = new Queue<RequestData>();
    private bool m_Running;

    public static DataRequestManager Instance
    {
        get
        {
            // Made on first use in whichever scene asks, so no scene has to hold one.
            if (instance == null)
            {
                instance = new GameObject("DataRequestManager").AddComponent<DataRequestManager>();
            }
            return instance;
        }
    }

    /// <summary>
    /// A DataRequestManager placed in a scene takes over the singleton when it wakes.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    public void AddRequest(RequestData data)
    {
        m_Requests.Enqueue(data);
        if (!m_Running)
        {
            StartCoroutine(RunRequests());
        }
    }

    IEnumerator RunRequests()
    {
        m_Running = true;
        while (m_Requests.Count > 0)
        {
            RequestData data = m_Requests.Dequeue();
            WWW www = new WWW(data.m_url);
            yield return www;
            // Any error text, even with a body, counts as failure and gives null.
            string text = string.IsNullOrEmpty(www.error) ? www.text : null;
            if (data.m_cache)
            {
                if (text != null)
                {
                    PlayerPrefs.SetString(data.m_cacheKey, text);
                    PlayerPrefs.Save();
                }
                else if (PlayerPrefs.HasKey(data.m_cacheKey))
                {
                    text = PlayerPrefs.GetString(data.m_cacheKey);
                }
            }
            if (data.m_callBack != null)
            {
                data.m_callBack(data.m_url, text);
            }
        }
        m_Running = false;
    }
}
