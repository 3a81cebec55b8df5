/*
 * Receives Android's replies as messages to a GameObject named PanoramaAndroidInterface, turns
 * each JSON string into its data object and hands it to whatever callback the current scene has
 * set. Each handler does nothing when its callback is unset, and a reply whose parsing throws
 * reaches the callback as null.
 */
using System;
using ralrarex.Panorama.List.Scripts.Data;
using UnityEngine;

namespace ralrarex.Panorama.List.Scripts
{
    /// <summary>
    /// Android端的回调：Java用UnitySendMessage("PanoramaAndroidInterface", 方法名, json)送回列表、购买、下载进度、详情和服务器时间
    /// </summary>
    public class PanoramaAndroidInterface : MonoBehaviour
    {
        private static PanoramaAndroidInterface _instance;

        /// <summary>
        /// Made on first use in the current scene; the callbacks are set by whoever uses it there.
        /// </summary>
        public static PanoramaAndroidInterface Instance
        {
            get
            {
                // Unity's == treats a destroyed object as null, so after a scene change a new
                // receiver is made here.
                if (_instance == null)
                {
                    // The Android side reaches the handlers below by this GameObject's name, so
                    // the name must stay as it is.
                    _instance = new GameObject("PanoramaAndroidInterface").AddComponent<PanoramaAndroidInterface>();
                }
                return _instance;
            }
        }

        public Action<PanoramaData> OnListDataCallBack;
        public Action<PanoramaPayData> PayCallBack;
        public Action<PanoramaDownLoadingData> OnDoloadingDataCallBack;
        public Action<string> GetServerTimeCallBack;
        public Action<PanoramaDetailData> OnPanoramaDetailCallback;

        //列表数据
        public void listDataCallBack(string json)
        {
            if (OnListDataCallBack != null) OnListDataCallBack(Parse(json, j => new PanoramaData(j)));
        }

        //购买结果
        public void payCallBack(string json)
        {
            if (PayCallBack != null) PayCallBack(Parse(json, j => new PanoramaPayData(j)));
        }

        //下载进度
        public void downloadingCallBack(string json)
        {
            if (OnDoloadingDataCallBack != null) OnDoloadingDataCallBack(Parse(json, j => new PanoramaDownLoadingData(j)));
        }

        //详情
        public void detailCallBack(string json)
        {
            if (OnPanoramaDetailCallback != null) OnPanoramaDetailCallback(Parse(json, j => new PanoramaDetailData(j)));
        }

        //服务器时间
        public void serverTimeCallBack(string time)
        {
            // The time is passed on as the raw string, unparsed.
            if (GetServerTimeCallBack != null) GetServerTimeCallBack(time);
        }

        /// <summary>
        /// A reply that doesn't parse is passed on as null.
        /// </summary>
        private static T Parse<T>(string json, Func<string, T> make) where T : class
        {
            // The data constructors do the parsing, so any exception they throw is logged and
            // turned into null; every callback must accept null.
            try
            {
                return make(json);
            }
            catch (Exception e)
            {
                DebugHelper.Log("panorama reply not understood: " + e.Message);
                return null;
            }
        }
    }
}
