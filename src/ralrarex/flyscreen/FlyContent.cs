/*
 * Shows the file and folder listing received for one connected PC in the fly-screen feature,
 * switching between a loading view, a paged content list and an empty or error view. Android-side
 * results arrive as EventManager notifications attached in Awake: content JSON is parsed into
 * FlyContentData and handed to the page manager, error codes and disconnects turn the window empty
 * with a message, and the root-directory event marks navigation as back at the top. Folder clicks
 * and back presses call static methods on the current Android activity to move down or up a
 * directory. The isRootDirectory flag decides whether back navigates folders or leaves the window.
 * The static Instance is set in Awake and used by other panels.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    public class FlyContent : WinBase {
        public enum WINDOW_TYPE {
            content_win,
            refresh_win,
            empty_win
        }

        /*------------静态参数-----------*/
        public static FlyContent Instance {
            get {
                return FlyContent._Instance;
            }
        }
        static FlyContent _Instance;

        /*---------UI-------------------*/
        UILabel titleText;
        GameObject refreshObj;
        GameObject content_empty;
        public WinBase _TitleWin;
        public UILabel _ErrorLabel;
        public WinBase winToolBar;

        /// <summary>
        /// Starts in refresh_win, so the loading view is shown until content or an error arrives.
        /// </summary>
        WINDOW_TYPE winType = WINDOW_TYPE.refresh_win;
        public FlyScreenContentPageManager PageManager;

        ISubject flyScreenContentSubject;
        ISubject flyRootDirectory;
        ISubject webPortSubject;
        ISubject flyScreenError;
        ISubject flyDisContent;
        [HideInInspector]
        public string webPort;
        public ralrarex.localvideo.LocalBottomToolPanel _BottomToolBack;
        public ralrarex.localvideo.LocalBottomToolPanel _DeviceBottomTool;
        /// <summary>
        /// True while the listing shown is the top level. A folder click clears it and only the
        /// rootDirectory event sets it again, and its value decides what back does.
        /// </summary>
        bool isRootDirectory = true;
        string folderUri = string.Empty;

        /// <summary>
        /// Last code from the flyScreenError event; a value of "3" makes back return the whole fly
        /// screen to device search instead of going through the parent window.
        /// </summary>
        string _Error_Code;
        /// <summary>
        /// Allows one page report per SetName: cleared after the first non-empty content load, set
        /// again when a new name is applied.
        /// </summary>
        public bool m_IsFirst = true;

        public WINDOW_TYPE WinType {
            get {
                return winType;
            }
            // Every assignment, even of the current value, reruns UpdateWin so the visible parts
            // follow the type.
            set {
                winType = value;
                Debug.LogWarning(" winType " + winType.ToString());
                UpdateWin();
            }
        }

        /// <summary>
        /// Finds the child objects by path before the first UpdateWin, which needs refreshObj and
        /// content_empty. The event subscriptions made here are released in OnDestroy.
        /// </summary>
        void Awake() {
            _Instance = this;
            titleText = transform.Find("title/text").gameObject.GetComponent<UILabel>();
            refreshObj = transform.Find("refresh").gameObject;
            content_empty = transform.Find("content_empty").gameObject;
            UpdateWin();

            flyScreenContentSubject = EventManager.Instance.Attach("flyScreenContent", flyScreenContent);
            flyRootDirectory = EventManager.Instance.Attach("rootDirectory", rootDirectory);
            webPortSubject = EventManager.Instance.Attach("webPort", OnWebPort);
            flyScreenError = EventManager.Instance.Attach("flyScreenError", OnFlyScreenError);
            flyDisContent = EventManager.Instance.Attach("flyDisContent", OnflyDisContent);

            this.PageManager.ItemSelected = OnClickFoler;

            _BottomToolBack.OnBack = OnBackClick;
            _DeviceBottomTool.OnBack = OnBackClick;
        }

        protected void OnBackClick() {
            OnBackBtn();
        }

        void OnEnable() {
            IsSelected = true;
        }

        IEnumerator DelayQuit() {
            yield return new WaitForSeconds(5);
            OnEmptyWin();
        }

        void OnDestroy() {
            if (flyScreenContentSubject != null) {
                flyScreenContentSubject.Deatch();
            }
            if (flyRootDirectory != null) {
                flyRootDirectory.Deatch();
            }
            if (webPortSubject != null) {
                webPortSubject.Deatch();
            }
            if (flyScreenError != null) {
                flyScreenError.Deatch();
            }
            if (flyDisContent != null) {
                flyDisContent.Deatch();
            }
        }

        /// <summary>
        /// Exactly one of the page list, the loading object and the empty object is active for each
        /// type; the empty type also hands selection from this window to the title window.
        /// </summary>
        void UpdateWin() {
            switch (winType) {
                case WINDOW_TYPE.content_win:
                    PageManager.gameObject.SetActive(true);
                    refreshObj.SetActive(false);
                    content_empty.SetActive(false);
                    break;
                case WINDOW_TYPE.empty_win:
                    PageManager.gameObject.SetActive(false);
                    refreshObj.SetActive(false);
                    content_empty.SetActive(true);
                    _TitleWin.IsSelected = true;
                    IsSelected = false;
                    break;
                case WINDOW_TYPE.refresh_win:
                    PageManager.gameObject.SetActive(false);
                    refreshObj.SetActive(true);
                    content_empty.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Coroutine started by flyScreenContent. It switches to the content view, waits one frame,
        /// then parses. Only a JSON array yields entries: an array of three objects gives three
        /// FlyContentData to the page manager, while an object or an empty array leaves the list
        /// empty and shows the empty message.
        /// </summary>
        IEnumerator SetMovieInfo(String sJson) {
            // Stops a DelayQuit started under that name so its timer cannot empty the window after
            // content has arrived.
            StopCoroutine("DelayQuit");
            WinType = WINDOW_TYPE.content_win;
            yield return 0;
            Debug.LogWarning("set data 1111");
            List<object> datas = new List<object>();

            JsonData jdata = JsonMapper.ToObject(sJson);
            if (jdata.IsArray) {
                for (int i = 0; i < jdata.Count; i++) {
                    FlyContentData data = new FlyContentData();
                    data.Parse(jdata[i]);
                    datas.Add(data);
                }
            }
            PageManager.SetDatas(datas);
            Debug.LogWarning("datas count " + datas.Count);
            if (datas.Count <= 0) {
                OnEmptyWin();
            }else if (m_IsFirst)
            {
                // The page report fires only for the first non-empty list since the last SetName.
                ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.PageReport, "pagetype", "D_flyvideo");
                m_IsFirst = false;
            }
        }

        public int GetCount() {
            return PageManager.PagePanel.TotalItemCount;
        }

        /// <summary>
        /// Marks the view as below root and asks the Android activity to open the folder at
        /// data.uri; the new listing comes back later through the flyScreenContent event.
        /// </summary>
        void OnClickFoler(FlyContentData data) {
            isRootDirectory = false;
            this.folderUri = data.uri;
            DebugHelper.Log("OnClickFoler");
            DebugHelper.Log("forwardDir" + data.uri);
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.CallStatic("forwardDir", data.uri);
            }
        }

        void OnEmptyWin() {
            OnFlyError("一个视频都没有\n快到电脑飞屏里添加吧~");
        }

        void OnFlyError(string text) {
            WinType = WINDOW_TYPE.empty_win;
            _ErrorLabel.text = text;
        }

        void OnflyDisContent(params object[] param) {
            OnFlyError("无法连接服务器");
        }

        /// <summary>
        /// Only codes "1", "2" and "3" change the view; any other code is stored in _Error_Code but
        /// leaves the window as it is.
        /// </summary>
        void OnFlyScreenError(params object[] param) {
            string erroCode = param[0].ToString();
            _Error_Code = erroCode;
            if (erroCode == "1") {
                OnFlyError("PC设备已连接飞屏,\n请断开重新连接飞屏");
            } else if (erroCode == "2") {
                OnFlyError("取消PC端飞屏密码设置");
            }else if (erroCode == "3") {
                OnFlyError("网络已断开");
            }
        }

        void OnWebPort(params object[] param) {
            webPort = (String)param[0];
        }

        void rootDirectory(params object[] param) {
            isRootDirectory = true;
            ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.PageReport, "pagetype", "D_flyvideo");
        }

        void flyScreenContent(params object[] param) {
            Debug.LogWarning("flyScreenContent 1111");
            string m_Json = (String)param[0];
            StartCoroutine(SetMovieInfo(m_Json));
        }

        /// <summary>
        /// Asks Android to reload the resource list of the device whose index DeviceList reports,
        /// then shows the loading view until the content event answers.
        /// </summary>
        public void OnRefreshBtn() {
            Debug.LogWarning("getDeviceResourceList" + DeviceList.Instance.GetIndex());
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.CallStatic("getDeviceResourceList", DeviceList.Instance.GetIndex(), true);
            }
            WinType = WINDOW_TYPE.refresh_win;
        }

        /// <summary>
        /// Below root, back is a directory step on the Android side and returns at once, because
        /// isRootDirectory stays false until the rootDirectory event sets it. At root, back leaves
        /// when there is no Bluetooth input or the parent window already has focus: it goes to
        /// device search if the last error code was "3", otherwise through the parent window. In
        /// every other case it first moves focus from the list to the parent window.
        /// </summary>
        void OnBackBtn() {
            Debug.LogWarning("FlyHelp OnBackBtn");
            if (!isRootDirectory) {
                Debug.LogWarning("backDir");
                using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                    jo.CallStatic("backDir");
                }
                if (!isRootDirectory) {
                    return;
                }
            }
            if (!PTInputManager.isConnectBlueTooth || (PageManager.parentWin != null 
                && PageManager.parentWin.IsSelected)) {
                if (_Error_Code == "3") {
                    FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.search_fly;
                }
                else {
                    PageManager.parentWin.OnBackButtonClick();
                }
            } 
            else {                       
                PageManager.OnBackButtonClick();
                if (PageManager.parentWin != null) {
                    PageManager.PagePanel.SetSelected(false);
                    PageManager.parentWin.IsSelected = true;
                    IsSelected = false;
                }
            }
        }

        /// <summary>
        /// Sets the title and re-arms the one-time page report for the next content load.
        /// </summary>
        public void SetName(string name) {
            m_IsFirst = true;
            titleText.text = name;
        }

        public override bool OnBackButtonClick() {
            OnBackBtn();
            return true;
        }
    }

}
