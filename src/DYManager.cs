/*
 * Coordinates the subscription screens: it owns the list, detail and video windows, sends list,
 * detail and grade requests over HTTP, and forwards download, pause and status requests to
 * DYAndroidInterface. A list request ends in DYWin.SetListData. A detail request is followed by a
 * grade request, and only when that one returns is the busy flag hidden and the detail passed to
 * the window matching the resource type. Download progress from Android fans out to the list
 * window and to the panorama and local video detail windows. Start relies on DYAndroidInterface
 * and every window being awake already, since it fetches their shared instances.
 */
using UnityEngine;
using System;
using System.Globalization;
using LitJson;

/// <summary>
/// 订阅内外接口管理器
/// 1：与android进行接口功能交流
/// 2：与订阅窗口进行接口功能交流
/// </summary>
public class DYManager : WindowManagerBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetIns returns null outside that span.
    /// </summary>
    static DYManager ins = null;

    AndroidJavaClass javaClass;
    AndroidJavaObject javaObject;

    private DYWin dyWin;
    private DYPanoramaVideoDetailWin dyPanoramaDetailWin;
    private DYGameDetailWin dyGameDetailWin;
    private DYOnlineVideoDetailWin dyOnlineVideoDetailWin;
    private DYLocalVideoDetailWin dyLocalVideoDetailWin;
    private DYVideoWin dyLocalVideoWin;

    public CenterCross mHeadControl;

    /// <summary>
    /// When true, Start plays the video described by SubscriptionJumpLogic instead of opening the
    /// list.
    /// </summary>
    public static bool BeLaunchVideo = false;

    public static DYManager GetIns()
    {
        return ins;
    }
	
    protected override void Awake()
    {
        base.Awake ();
        ins = this;

        // This logs the bOnlineURL value from before the Java call below replaces it with the one
        // the Android side reports.
        NDebug.v ("DYManager.Awake", "当前发布环境为 bOnlineURL" + HttpHelper.bOnlineURL + " ver:0219_1706");

        javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        javaObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
        HttpHelper.bOnlineURL = javaObject.CallStatic<bool>("getCurrentHuanjing");
    }

    protected override void OnDestroy()
    {
        ins = null;
        base.OnDestroy();
    }


    protected override void Start ()
    {
        dyWin = DYWin.GetIns ();
        dyPanoramaDetailWin = DYPanoramaVideoDetailWin.GetIns ();
        dyOnlineVideoDetailWin = DYOnlineVideoDetailWin.GetIns ();
        dyGameDetailWin = DYGameDetailWin.GetIns ();
        dyLocalVideoWin = DYVideoWin.GetIns ();
        dyLocalVideoDetailWin = DYLocalVideoDetailWin.GetIns ();


        // Windows are registered with the base manager first and then hidden. The list window is
        // shown again at the end of Start unless a video is launched directly.
        AddWindow (dyWin);
        AddWindow (dyPanoramaDetailWin);
        AddWindow (dyOnlineVideoDetailWin);
        AddWindow (dyGameDetailWin);
        AddWindow (dyLocalVideoDetailWin);
        AddWindow (dyLocalVideoWin);


        dyWin.gameObject.SetActive (false);
        dyPanoramaDetailWin.gameObject.SetActive (false);
        dyOnlineVideoDetailWin.gameObject.SetActive (false);
        dyGameDetailWin.gameObject.SetActive (false);
        dyLocalVideoWin.gameObject.SetActive (false);
        dyLocalVideoDetailWin.gameObject.SetActive (false);


        // Assigning rather than adding replaces any earlier progress handler on the shared
        // interface.
        DYAndroidInterface.GetIns ().OnDownloadingCallBack = A2U_ReturnDownloadingCallback;


        // Without a Bluetooth controller, head control is switched on and applied to mHeadControl
        // when one is assigned.
        if (!PTInputManager.isConnectBlueTooth) 
        {
            PlayerData.HeadControl = true;
            if (null != mHeadControl) {
                mHeadControl.EnableControl (PlayerData.HeadControl);
            }
        }

        if (BeLaunchVideo) {
            int videoType = SubscriptionJumpLogic.VideoType;
            // VideoType is cast straight to the enum. Only LocalDownloadVideo is played; any other
            // value is logged, and the list is not opened either because of the return below.
            DYResourceType dYResType = (DYResourceType)videoType;
            switch (dYResType) {
                case DYResourceType.LocalDownloadVideo:
                    NDebug.v ("DYManager.Start", "启动：从单屏直接视频 videoPath:" + SubscriptionJumpLogic.VideoPath);
                    PlayLocalVideo (SubscriptionJumpLogic.VideoPath, SubscriptionJumpLogic.VideoName);
                    break;
                default:
                    NDebug.v ("DYManager.Start", "启动：从单屏直接视频 类型错误 type=" + dYResType);
                    break;
            }
            return;
        }

        NDebug.v ("DYManager.Start", "启动：从普通接口进入");
        // Opening from the normal entry resets the list selection to the first item.
        DYWin.ContentItemIndex = 0;
        ShowDYWin (true);
    }


    protected override void OnMenuButtonClick ()
    {
        ToggleLockScreenWindow ();
    }

    protected override  void OnTelvafenInputConnectionChanged(bool connected) {
        base.OnTelvafenInputConnectionChanged (connected);

        // Only an active player window receives the connection change.
        if (dyLocalVideoWin.videoPlayerWindow.gameObject.activeSelf) {
            dyLocalVideoWin.OnTelvafenInputConnectionChanged (connected);
        } 
    }

    public void ShowDYWin(bool bFirstShow)
    {
        dyWin.ShowDYWin (bFirstShow);
    }

    public void ShowDYPanoramaDetailWin(OperatableWindow parent, DYItemData data)
    {
        dyPanoramaDetailWin.Show (parent, data);
    }

    public void ShowDYLocalVideoDetailWin(OperatableWindow parent, DYItemData data)
    {
        dyLocalVideoDetailWin.Show (parent, data);
    }

    public void ShowDYOnlineVideoDetailWin(OperatableWindow parent, DYItemData data)
    {
        dyOnlineVideoDetailWin.Show (parent, data);
    }

    public void PlayOnlineVideo()
    {
       
    }

    public void PlayLocalVideo(string localVideoUrl, string videoName,string videoid,string albumid)
    {             
        dyLocalVideoWin.PlayVideo (localVideoUrl, videoName,videoid,albumid, dyWin);
    }

    public void PlayLocalVideo(string localVideoUrl, string videoName)
    {
        dyLocalVideoWin.PlayVideo (localVideoUrl, videoName);
    }

    public void PlayPanoImage(DYItemData itemData)
    {
        NDebug.v ("DYPanoramaDetailWin.OnButtonSelected", "下载完成状态，点击播放，播放全景图片！");
        
        // 全景图片			
        // 这个string 是file:///data/yunos/downloads/recipes/5065/超级厨神_5065.png file:// 前缀在C#端补全
        string picLocalPath = string.Format("file://{0}/{1}{2}", DYAndroidInterface.GetIns().GetDownloadResourceFolder("3"), itemData.res_name, itemData.FileSuffix);

        /// create parameter 
        PanoramaPictureParameter parameter = new PanoramaPictureParameter();

					
        parameter.Id = Convert.ToString(itemData.res_id );
					
        parameter.Title = itemData.res_name;
        parameter.ResourceType = PanoramaResourceType.PanoramaPicture;
        parameter.PageType = string.Empty;
        parameter.FromPage = string.Empty;
        parameter.POVHead = "0";
        parameter.IsOnline = true;

        parameter.Dimension = itemData.dyPanoramaImageItemData.dimension;						
        parameter.LocalPath = picLocalPath;
        parameter.Url = itemData.res_download_url;

        parameter.LogoUrl = itemData.res_double_thumbnail;

        /// other parameter
        JsonData otherParam = new JsonData();
        otherParam["res_type"] = 3;
        otherParam["res_title"] = itemData.res_name;
        otherParam["res_thumb"] = itemData.res_double_thumbnail;
        otherParam["res_download_url"] = itemData.res_download_url;
        otherParam["res_id"] = Convert.ToString(itemData.res_id);
        otherParam["res_filesize"] = itemData.res_size_render;

        parameter.OtherParameters = otherParam.ToJson();
					
        /// jump scene
        PanoramaJumpLogic.SetPanoramaPictureParameters(parameter);
        PanoramaJumpLogic.JumpScene();

        PanoramaJumpLogic.LastSceneName = "Subscription";
    }


    public void PlayPanoVideo(DYItemData dyItemData, DYDetailData DetailData)
    {

        NDebug.v ("DYPanoramaDetailWin.OnButtonSelected", "下载完成状态，点击播放，播放视频！");

        ReportHelper.ReportPanoVideoButtonClick(dyItemData.res_id,dyItemData.res_subscription_type,"play");

        // The folder comes from Android for type "7" and the item's album. An empty result is
        // logged, but the method continues, which gives a path starting with "/".
        string folderPath = DYAndroidInterface.GetIns ().GetDownloadResourceFolder ("7", dyItemData.res_name, dyItemData.album_id, dyItemData.FileSuffix);

        if (folderPath.Equals (string.Empty)) {
            Debug.LogError ("全景视频播放路径为空串，找王小明,传入参数为 type:7 name:" + dyItemData.res_name + " albumid:"+dyItemData.album_id +" suffix:" + dyItemData.FileSuffix, null);
        }

        string videosubPath = DYEnum.GetVideoNameFromDownloadURL(dyItemData.res_download_url,DetailData.res_name);

        string Path = folderPath + "/" + videosubPath;

        NDebug.v ("DYManager.PlayPanoVideo", "videoLocalURL:" + Path);

        PanoramaVideoParameter parameter = new PanoramaVideoParameter();
        
        parameter.POVHead = "0";
        parameter.IsPanorama = "1";
        parameter.Dimension = dyItemData.dyPanoramaVideoItemData.dimension;         
        // dyPanoramaDetailData exists only when DYDetailData mapped the resource to PanoramaVideo;
        // for any other detail it is null here.
        parameter.GdPlayUrl = DetailData.dyPanoramaDetailData.gd_playurl;
        parameter.HdPlayUrl = DetailData.dyPanoramaDetailData.hd_playurl;
        parameter.SdPlayUrl = DetailData.dyPanoramaDetailData.sd_playurl;
        parameter.Id = Convert.ToString (dyItemData.res_id);

        // IsHd is true only for dimension "HD", and IsOnline is false only for "3D". An HD item is a
        // flat online video, passed as "2D" with IsHd as the panorama list passes it.
        if (parameter.Dimension.Equals ("HD")) {
            parameter.IsHd = true;
            parameter.Dimension = "2D";
        } else {
            parameter.IsHd = false; 
        }

        parameter.IsLive = false;


        if (parameter.Dimension.Equals ("3D")) {
            parameter.IsOnline = false;
        } else {
            parameter.IsOnline = true;
        }


        parameter.ResourceType = PanoramaResourceType.PanoramaVideo;
        parameter.Title = dyItemData.res_name;
        // The downloaded file is passed as a file URL, alongside the three online play URLs.
        parameter.LocalPath = "file://" + Path;
        parameter.PageType = string.Empty;
        parameter.FromPage = string.Empty;

        PanoramaJumpLogic.SetPanoramaVideoParameters(parameter);
        PanoramaJumpLogic.JumpScene();

        PanoramaJumpLogic.LastSceneName = "Subscription";
    }

    /// <summary>
    /// Hides the busy flag shown by U2P_RequestListData before handing the parsed list to the list
    /// window.
    /// </summary>
    public void P2U_ReturnListDataCallback(DYData dyData)
    {
        ShowBusyFlag (false);
        dyWin.SetListData (dyData);
    }
    /// <summary>
    /// Posts the list request with a fixed requester and resource type "7", the current timestamp
    /// and the user id from Android.
    /// </summary>
    public void U2P_RequestListData(int index)
    {
        BusyFlag.transform.localPosition = Vector3.zero;
        ShowBusyFlag (true);
        HttpNetwork.GetIns().SetUrl(HttpHelper.GetDataListURL());
        string requester = "U3D";
        string reqResType = Convert.ToString (7);
        string requestTime = HttpHelper.GetTimeStamp (true);
        string uid = DYAndroidInterface.GetIns ().GetUID ();
        // Fields are joined as form text, such as requester=U3D&res_type=7&sub_time=stamp&uid=id,
        // and then encoded by GetNetStr before posting.
        string param = string.Format ("requester={0}&res_type={1}&sub_time={2}&uid={3}",requester,reqResType,requestTime,uid);
        string encodeString = HttpHelper.GetNetStr (param);
        Action<string> successCallBack = (string s) => {
            NDebug.v ("DYManager.U2A_RequestListData", "收到列表:" + s);
            DYData dyData = new DYData (s);
            P2U_ReturnListDataCallback (dyData);
        };
        Action<string> errorCallBack = (string s) => {
            NDebug.v ("DYManager.U2A_RequestListData", "收到列表错误:" + s);
            ShowBusyFlag (false);
            // The network message is turned on only when the window has one and it is currently
            // hidden.
            if (null != dyWin.NetMsgLableGo && false == dyWin.NetMsgLableGo.activeSelf) { 
                dyWin.NetMsgLableGo.SetActive (true);
            }
        };

        NDebug.v ("DYManager.U2A_RequestListData", "请求列表 uid:" + uid );
        HttpNetwork.GetIns().SendPostMsg (encodeString, successCallBack, errorCallBack);

    }

    /// <summary>
    /// Called once the detail has been parsed. It fetches the resource's grade and only then gives
    /// the detail to the window for resType, so the busy flag raised by U2P_RequestDetailData stays
    /// up until the grade reply or error arrives.
    /// </summary>
    public void P2U_ReturnDetailDataCallback(DYDetailData data,DYResourceType resType)
    {
        Action<string> successCallBack = (string s) => {
            NDebug.v ("DYManager.A2U_ReturnDetailDataCallback", "收到评分:" + s);
            ShowBusyFlag (false);

            JsonData g = JsonMapper.ToObject (s);
            JsonData d = g ["data"];
            string avgScore = string.Empty;
            string peopleCount = string.Empty;
            // Both fields must be present to be used; otherwise grade and count fall back to "0".
            if (null != d ["avg_scores"] && null != d ["people_count"]) {
                avgScore = d ["avg_scores"].ToString ();
                peopleCount = d ["people_count"].ToString ();
            } else {
                avgScore = "0";
                peopleCount = "0";
            }
            switch (resType) {
                case DYResourceType.LocalDownloadVideo:
                    // The average is rounded half up to an int: "3.6" becomes 4.1 and then 4,
                    // while "3.4" becomes 3.9 and then 3. Invariant-culture parsing keeps a dot
                    // decimal working under any device locale.
                    data.res_grade = (int)(Convert.ToSingle (avgScore, CultureInfo.InvariantCulture) + 0.5);
                    data.res_gradeNum = Convert.ToInt32 (peopleCount);
                    dyLocalVideoDetailWin.SetDetailData (data);
                    break;
                case DYResourceType.PanoramaVideo:
                    data.res_grade = (int)(Convert.ToSingle (avgScore, CultureInfo.InvariantCulture) + 0.5);
                    data.res_gradeNum = Convert.ToInt32 (peopleCount);
                    dyPanoramaDetailWin.SetDetailData (data);
                    break;
                case DYResourceType.OnlineVideo:
                    data.res_grade = (int)(Convert.ToSingle (avgScore, CultureInfo.InvariantCulture) + 0.5);
                    data.res_gradeNum = Convert.ToInt32 (peopleCount);
                    dyOnlineVideoDetailWin.SetDetailData (data);
                    break;
                default:
                    NDebug.v ("DYManager.A2U_ReturnDetailDataCallback", "收到未定义资源类型，空实现");
                    break;
            }

        };
        Action<string> errorCallBack = (string s) => {
            NDebug.v ("DYManager.A2U_ReturnDetailDataCallback", "收到评分失败" + s);
            ShowBusyFlag (false);
            // A failed grade request still shows the detail, with grade and count set to zero.
            data.res_grade = 0;
            data.res_gradeNum = 0;
            switch (resType) 
            {
                case DYResourceType.LocalDownloadVideo:
                    dyLocalVideoDetailWin.SetDetailData (data);
                    break;
                case DYResourceType.PanoramaVideo:
                    dyPanoramaDetailWin.SetDetailData (data);
                    break;
                case DYResourceType.OnlineVideo:
                    dyOnlineVideoDetailWin.SetDetailData (data);
                    break;
                default:
                    NDebug.v ("DYManager.A2U_ReturnDetailDataCallback", "收到未定义资源类型，空实现");
                    break;
            }
        };
        int page = 1;
        int id = data.res_id;
        int pageNum = 10;
        // php_res_type must be an integer string, or Convert.ToInt32 throws; a null string gives
        // 0.
        int res_type = Convert.ToInt32(data.php_res_type);



        string secretKeyString = HttpHelper.GRADE_KEY;

        string preMd5Text = string.Empty;
        string preMd5Text2 = string.Empty;

            // The signed text is page, id, page size and type concatenated without separators,
            // then the grade key. For example, page 1, id 42, size 10 and type 7 give "142107"
            // followed by the key, and the MD5 of that is lower-cased.
            preMd5Text = Convert.ToString(page) +
                Convert.ToString(id) +
                Convert.ToString(pageNum) +
                Convert.ToString(res_type) +
                secretKeyString;

        preMd5Text2 = HttpHelper.Md5 (preMd5Text).ToLower();

        string sign = preMd5Text2;
        NDebug.v ("DYManager.A2U_ReturnDetailDataCallback", "评分sign:" + sign);

        string requestUrl = HttpHelper.GetGradeURL ();
        string param = string.Format("&page={0}&res_id={1}&page_num={2}&res_type={3}&sign={4}"
            , page, id, pageNum, res_type, sign);
        // The query fields are appended to the grade URL, each introduced by "&", in the same
        // order as the signed text.
        requestUrl += param;

        NDebug.v ("DYManager.A2U_ReturnDetailDataCallback", "请求评分");

        HttpNetwork.GetIns ().SendGetMsg (requestUrl, successCallBack,errorCallBack);
    }

    public void U2P_RequestDetailData(DYResourceType resType, string php_res_type, string res_id, string album_id)
    {

       
        // For the detail screen the busy flag is placed with y set to 50, unlike the centred
        // position used for the list.
        Vector3 pos = BusyFlag.transform.position;
        pos.y = 50f;
        BusyFlag.transform.localPosition = pos;
        ShowBusyFlag (true);
        HttpNetwork.GetIns ().SetUrl (HttpHelper.GetDetailURL ());
        string resId = res_id;
        string requestTime = HttpHelper.GetTimeStamp (true);
        string uid = DYAndroidInterface.GetIns ().GetUID ();
        string param = string.Format ("album_id={0}&id={1}&res_type={2}&sub_time={3}&uid={4}", album_id,
                           resId, php_res_type, requestTime, uid);
        string encodeString = HttpHelper.GetNetStr (param);

        Action<string> successCallBack = (string s) => {
            NDebug.v ("DYManager.U2A_RequestDetailData", "收到详情:" + s);
            // DYDetailData is built even for a status other than "0", in which case its fields
            // stay at their defaults when the grade request is made.
            DYDetailData dydata = new DYDetailData (s);
            P2U_ReturnDetailDataCallback (dydata, resType);
        };
        // A failed detail request shows the message label of the matching detail window. For other
        // types it only hides the busy flag.
        Action<string> errorCallBack = (string s) => {
            NDebug.v ("DYManager.U2A_RequestDetailData", "收到详情失败:" + s);
            ShowBusyFlag (false);
            switch (resType)
            {
                case DYResourceType.LocalDownloadVideo:
                    dyLocalVideoDetailWin.MessageLabel.SetActive(true);
                    break;
                case DYResourceType.PanoramaVideo:
                    dyPanoramaDetailWin.MessageLabel.SetActive(true);
                    break;
                case DYResourceType.OnlineVideo:
                    dyOnlineVideoDetailWin.MessageLabel.SetActive(true);
                    break;
            }
        };

        NDebug.v ("DYManager.U2A_RequestDetailData", "请求详情: uid:" + uid );
        HttpNetwork.GetIns().SendPostMsg (encodeString, successCallBack,errorCallBack);
    }


    /// <summary>
    /// dyWin is called without a null check, so the list window must exist; the detail windows are
    /// skipped when missing.
    /// </summary>
    public void A2U_ReturnDownloadingCallback(DYDownloadData downloadingData)
    {
        dyWin.OnDownloadingCallback (downloadingData);

        if (null != dyPanoramaDetailWin) 
        {
            dyPanoramaDetailWin.OnDownloadingCallback (downloadingData);
        }

        if (null != dyLocalVideoDetailWin) 
        {
                dyLocalVideoDetailWin.OnDownloadingCallback(downloadingData);	
        }

    }

    /// <summary>
    /// A guest may download only while CanDownload allows it, and each guest download that starts
    /// increments the count on the Android side. A logged-in user is limited only by the network
    /// check. Returns true only when the download request was sent.
    /// </summary>
    public bool U2A_RequestDownload(string json)
    {
        if (!PlayerData.UserLogin)
        {
            bool canDownload = DYAndroidInterface.GetIns().CanDownload();
            if (!canDownload)
            {
                MessageBox.ShowPromptMessage("登录后下载更多精彩内容", "确定");
                return false;
            }
            else
            {
                if (CheckNetwork())
                {
                    // The count is raised only after the network check passes, so a download
                    // refused for mobile data does not use up a guest download.
                    DYAndroidInterface.GetIns().AddDownloadTimes();

                    // json格式见documents\全景视频1.txt							
                    DYAndroidInterface.GetIns().Download(json);
                    return true;
                }
            }
        }
        else
        {
 
            if (CheckNetwork())
            {
                // json格式见documents\全景视频1.txt							
                DYAndroidInterface.GetIns().Download(json);

                return true;
            }
        }

        return false;
    }

    private bool CheckNetwork()
    {
        // Downloads are refused only when mobile-data downloads are disallowed and the device is
        // on a carrier network. Wi-Fi, or no connection at all, passes this check.
        if (!Services.GlobalService.IsAllowGprsDownload() && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            MessageBox.ShowPromptMessage("您已禁止使用数据流量下载", "确定");
            return false;	
        }

        return true;
    }

    public bool U2A_RequestDownloadPause(int id)
    {
        NDebug.v("DYManager.U2A_RequestDownloadPause", "下载暂停");
        // The int id is turned into a string here and parsed back to an int by
        // DYAndroidInterface.Pause.
        DYAndroidInterface.GetIns().Pause(Convert.ToString(id));
        return true;
    }

    /// <summary>
    /// Continuing sends the item's download JSON again through the same Java call used to start a
    /// download.
    /// </summary>
    public bool U2A_RequestDownloadContinue(string json)
    {
        NDebug.v("DYManager.U2A_RequestDownloadContinue", "继续下载 json:" + json);
        // json格式见documents\全景视频1.txt
        DYAndroidInterface.GetIns().Download(json);
            
        return true;
    }


    public void U2A_RequestStartDownload()
    {
        DYAndroidInterface.GetIns().StartDownloadService();
    }


    public bool U2A_CheckDownloadState( DYItemData data )
    {
        // AlbumID must be set first because IsResourceDownloaded reads this static value to
        // resolve the folder.
        DYAndroidInterface.AlbumID = data.album_id;

        bool result = DYAndroidInterface.GetIns().IsResourceDownloaded(Convert.ToString(data.res_id), data.php_res_type, data.res_name, data.FileSuffix);


        return result;
    }
}
