/*
 * Sends single HTTP requests through Unity's WWW and hands back the response text or error through
 * callbacks. The component stores itself as a static instance in Awake and clears it in OnDestroy,
 * so GetIns returns null before the component exists or after it is destroyed. POST uses the
 * address stored by SetUrl, so SetUrl must run first; GET takes its address as an argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class HttpNetwork : MonoBehaviour
{
    private string URL;

    #region 组件singleton
    private static HttpNetwork ins;
    #endregion

    #region 回调函数
    public System.Action<string> ReceiveCallback { get; set; }
    public System.Action<string> ErrorCallback { get; set; }
    #endregion

    public static HttpNetwork GetIns()
    {
        return ins;
    }

    /// <summary>
    /// AddComponent调用
    /// </summary>
    private void Awake()
    {
        ins = this;
    }

    private void OnDestroy()
    {
        ins = null;
    }

    public void SetUrl(string url)
    {
        this.URL = url;
    }

    public void SendPostMsg(string msg, System.Action<string> receiveCallback, System.Action<string> errorCallback)
    {
        //设置回调函数
        this.ReceiveCallback = receiveCallback;
        this.ErrorCallback = errorCallback;

        NDebug.v("HttpNetwork.SendPostMsg", string.Format("HTTP发送SEND msg:{0} url:{1}", msg, this.URL));

        byte[] bytes = Encoding.UTF8.GetBytes(msg);
        this.StartCoroutine(Post(bytes));
    }
    public void SendGetMsg(string URL, System.Action<string> receiveCallback, System.Action<string> errorCallback)
    {
        //设置回调函数
        this.ReceiveCallback = receiveCallback;
        this.ErrorCallback = errorCallback;

        NDebug.v("HttpNetwork.SendGetMsg", string.Format("HTTP发送GET url:{0}", URL));

        this.StartCoroutine(Get(URL));
    }

    Hashtable headInfo = null;
    private IEnumerator Post(byte[] bytes)
    {
        // StartCoroutine runs this body up to its first yield at once, so the callbacks are copied
        // before a later send can replace them, and each request reports to its own callbacks.
        System.Action<string> receiveCallback = this.ReceiveCallback;
        System.Action<string> errorCallback = this.ErrorCallback;
        headInfo = new Hashtable();
        headInfo.Add("CONTENT_TYPE", "text/plain");
        // Passing a body makes WWW issue a POST.
        WWW www = new WWW(URL, bytes, headInfo);
        yield return www;
        if (www.error != null)
        {
            // Exactly one of the two callbacks runs; a null one throws NullReferenceException
            // here.
            errorCallback.Invoke(www.error);
        }
        else
        {
            receiveCallback.Invoke(www.text);
        }
    }

    private IEnumerator Get(string URL)
    {        
        System.Action<string> receiveCallback = this.ReceiveCallback;
        System.Action<string> errorCallback = this.ErrorCallback;
        headInfo = new Hashtable();
        headInfo.Add("CONTENT_TYPE", "text/plain");
        WWW www = new WWW(URL);
        yield return www;
        if (www.error != null)
        {
            errorCallback.Invoke(www.error);
        }
        else
        {
            receiveCallback.Invoke(www.text);
        }
    }
  
}
