/*
 * Plays a local video file inside a window. PlayVideo only records the path, sets Preparing and
 * shows the window. The next Update sees a path with bLock clear, sets the latch and calls Play,
 * which activates videoPlayerManager and starts playback. Player events wired in Awake feed
 * ChangeStatus, which stores the status, stamps the start time and toggles the loading tip, while
 * Quit sends report code 7. Quit either exits the app for a single-screen launch or hides the
 * window and clears the latch and path so a later PlayVideo can play again.
 */
using ralrarex.onlinevideo.lib;
using ralrarex.Panorama.List.Scripts.Manager;
using ralrarex.Panorama.Services;
using UnityEngine;
using static Services;
using ralrarex.localvideo;
using com.velnelor.alrolia;
using com.velnelor.alrolia.input;

public class DYVideoWin : OperatableWindow
{
    #region props
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetIns returns null before the window wakes and
    /// after it is destroyed.
    /// </summary>
    private static DYVideoWin ins;
    private OperatableWindow parentWin;
    /// <summary>
    /// 本地视频的真实路径
    /// </summary>
    private string LocalVideoPath;
    private string VideoName;
    public DYVideoPlayerManager videoPlayerManager;
    public DYVideoPlayerWindow videoPlayerWindow;
    public DYHeadControlPlayerControlPanel HeadControlPanel;
    public DYTelvafenPlayerControlPanel TelvafenControlPanel;

    public GameObject LoadingTip;//加载中

    public CenterCross HeadCtrl;
    public IMediaController MediaController;

    /// <summary>
    /// Re-evaluated on every access: the head-control panel when PlayerData.HeadControl is true,
    /// otherwise the Telvafen panel. Status forwarding, loading tips and back confirmation all go
    /// to whichever panel this returns at that moment.
    /// </summary>
    public DYPlayerControlPanelBase ControlPanel
    {
        get { return PlayerData.HeadControl ? (DYPlayerControlPanelBase)HeadControlPanel : TelvafenControlPanel; }
    }

    /// <summary>
    /// 视频播放的状态
    /// </summary>
    private DYVideoPlayStatus _status = DYVideoPlayStatus.None;
    private float _movieTime = 0;
    private bool _isFirstVideo = false;
    /// <summary>
    /// Both start timestamps are filled only by the Start status and passed to every
    /// ReportLocalVideoVV call (codes 1, 2 and 7), so a quit before Start reports the zero and
    /// default values.
    /// </summary>
    private float _playStartTime = 0;   // 开始计时的时间
    private long _FirstShowTime;

    /// <summary>
    /// 影片id
    /// </summary>
    private string videoID = "";
    /// <summary>
    /// 剧集专辑id
    /// </summary>
    private string albumid = "";
    #endregion
    #region 初始化

    protected override void Awake()
    {
        base.Awake();

        ins = this;

        // These callbacks must be attached before the player window raises any event; the window's
        // back action is routed to Quit.
        videoPlayerWindow.MenuCallback = OnMenuCallback;
        videoPlayerWindow.BackCallback = Quit;
        videoPlayerWindow.PauseCallback = OnPauseCallback;
        videoPlayerWindow.ContinueCallback = OnContinueCallback;
        videoPlayerWindow.ChangeStatusCallback = ChangeStatus;
        videoPlayerWindow.VideoStartCallback = OnPlayStart;
        videoPlayerWindow.VideoEndCallback = OnPlayEnd;
        videoPlayerWindow.VideoErrorCallback = OnPlayError;
        videoPlayerWindow.VideoInfoCallback = PlayerStatusChanged;
    }
    public void OnTelvafenInputConnectionChanged(bool connected)
    {
        videoPlayerWindow.OnTelvafenInputConnectionChanged(connected);
        // Pause and mute are read from the current panel before either panel is shown, so both
        // panels receive the same state. The Telvafen panel is shown when connected and the head
        // panel when not.
        var paused = ControlPanel.Paused;
        var mute = ControlPanel.Mute;
        TelvafenControlPanel.Show(connected, paused, mute);
        HeadControlPanel.Show(!connected, paused, mute);
    }
    /// <summary>
    ///  状态回调
    /// </summary>
    /// <param name="status"></param>
    /// <param name="message"></param>
    private void PlayerStatusChanged(int status, object message)
    {
        ControlPanel.PlayerStatusChanged(status,message);
    }
    /// <summary>
    ///  播放错误回调
    /// </summary>
    /// <param name="i"></param>
    private void OnPlayError(int i, int k)
    {
        NDebug.v("DYLocalVideoWin.OnPlayError", "播放错误回调 i:" + i + " k:" + k + " 具体逻辑没处理！！");
        // Only code 10200 moves the window to Failed; every other code is just logged and leaves
        // the status unchanged.
        if (i == 10200)
        {
            ChangeStatus(DYVideoPlayStatus.Failed);
        }
    }
    /// <summary>
    /// 播放结束回调
    /// </summary>
    private void OnPlayEnd()
    {
        videoPlayerWindow.Quit(true);
        NDebug.v("DYLocalVideoWin.OnPlayEnd", "播放结束回调");
    }
    /// <summary>
    /// 播放开始回调
    /// </summary>
    private void OnPlayStart()
    {
        NDebug.v("DYLocalVideoWin.OnPlayStart", "播放开始回调");
        // Any open message box is hidden before the start is reported, so ShowLoadingTip is no
        // longer blocked by it.
        if (MessageBox.Current != null)
            MessageBox.Current.Hide();
        ReportHelper.ReportLocalVideoVV(2, videoID, albumid, _FirstShowTime, _playStartTime);

        // Invoke locates ShowHead by its string name after one second, so renaming that method
        // stops the head from reappearing without any compile error.
        this.Invoke("ShowHead", 1f);
    }
    private void ShowHead()
    {
        // Restores the gaze head that PlayVideo hid, and only in head-control mode.
        if (PlayerData.HeadControl)
        {
            GameObject go = HeadCtrl.GetHead().gameObject;
            if (!go.activeSelf)
            {
                go.SetActive(true);
            }
        }
    }


    /// <summary>
    /// 状态改变
    /// </summary>
    /// <param name="status"></param>
    private void ChangeStatus(DYVideoPlayStatus status)
    {
        NDebug.v("DYLocalVideoWin.ChangeStatus", "状态改变回调，status:" + status.ToString());
        // The status is stored before the switch. Start, LoadingDetail and Preparing show the
        // loading tip, HistoryReady changes nothing, and every other status hides it.
        _status = status;
        switch (status)
        {
            case DYVideoPlayStatus.None:
                {
                    ShowLoadingTip(false);
                    break;
                }
            case DYVideoPlayStatus.Start:
                {
                    // Start resets the timing fields and sends report code 1; later reports reuse
                    // these two timestamps.
                    _playStartTime = Time.time;
                    _FirstShowTime = DateUtil.getTimeStamp();
                    _movieTime = 0;
                    ShowLoadingTip(true);
                    ReportHelper.ReportLocalVideoVV(1, videoID, albumid, _FirstShowTime, _playStartTime);
                    break;
                }
            case DYVideoPlayStatus.HistoryReady:
                {
                    NDebug.v("DYVideoWin.ChangeStatus", "status==HistoryReady");
                    break;
                }
            case DYVideoPlayStatus.LoadingDetail:
                {
                    ShowLoadingTip(true);
                    break;
                }
            case DYVideoPlayStatus.LoadDetailFailed:
                {
                    ShowLoadingTip(false);
                    break;
                }
            case DYVideoPlayStatus.Preparing:
                {
                    //播放器创建之前，显示正在准备状态
                    ShowLoadingTip(true);
                    break;
                }
            case DYVideoPlayStatus.Playing:
                {
                    ShowLoadingTip(false);
                    break;
                }
            case DYVideoPlayStatus.Failed:
                {
                    ShowLoadingTip(false);
                    if (_isFirstVideo)
                    {
                        _isFirstVideo = false;
                    }
                    break;
                }
            case DYVideoPlayStatus.Paused:
                {
                    ShowLoadingTip(false);
                    break;
                }
            case DYVideoPlayStatus.End:
                {
                    ShowLoadingTip(false);
                    break;
                }

        }
    }

    //随着全景视频功能减少，取消菜单的监听处理，一直为打开的状态
    private void OnMenuCallback(bool flag)
    {
        NDebug.v("DYLocalVideoWin.OnMenuCallback", "菜单按下回调，具体逻辑未处理！！");
    }

    /// <summary>
    /// 退出视频播放
    /// </summary>
    /// <param name="flag"></param>
    private void Quit(bool flag)
    {
        // Report code 7 is sent on both exit paths.
        ReportHelper.ReportLocalVideoVV(7, videoID, albumid, _FirstShowTime, _playStartTime);
        if (DYManager.BeLaunchVideo)
        {
            NDebug.v("DYVideoWin.OnBackButtonClick", "视频播放需求来自单屏，直接退出Unity");

            // The single-screen launch data is cleared before GlobalService.Quit, so nothing from
            // this video is left in SubscriptionJumpLogic.
            DYManager.BeLaunchVideo = false;
            SubscriptionJumpLogic.VideoIs3D = null;
            SubscriptionJumpLogic.VideoPath = null;
            SubscriptionJumpLogic.VideoName = null;
            SubscriptionJumpLogic.VideoType = -1;
            SubscriptionJumpLogic.VideoID = null;
            SubscriptionJumpLogic.VideoAlbumID = null;
            SubscriptionJumpLogic.SingleScreenType = null;
            GlobalService.Quit();
        }
        else
        {
            // Re-enables the battery and temperature warnings that PlayVideo turned off.
            SceneInitializer.Instance.EnableBatteryAndTempWarn = true;
            Hide();

            // The latch and path are reset together. With bLock false and a path still set, the
            // next Update would start playback again.
            bLock = false;
            LocalVideoPath = null;
            // Passing false keeps the list window's previous selection instead of resetting focus
            // to its title panel.
            DYManager.GetIns().ShowDYWin(false);
        }
    }
    /// <summary>
    /// 暂停播放回调
    /// </summary>
    private void OnPauseCallback()
    {
        NDebug.v("DYLocalVideoWin.OnPauseCallback", "暂停播放回调");
        ChangeStatus(DYVideoPlayStatus.Paused);
    }
    /// <summary>
    /// 继续播放回调
    /// </summary>
    private void OnContinueCallback()
    {
        NDebug.v("DYLocalVideoWin.OnContinueCallback", "继续播放回调");
        ChangeStatus(DYVideoPlayStatus.Playing);
    }
    /// <summary>
    /// 显示加载中的提示
    /// </summary>
    /// <param name="show"></param>
    private void ShowLoadingTip(bool show)
    {
        // While a message box is open the tip is always hidden, whatever show asks for.
        if (MessageBox.Current != null)
        {
            ControlPanel.InfoPanel.HidLoadingTip();
            return;
        }
        if (show)
        {
            ControlPanel.InfoPanel.ShowLoadingTip(string.Empty);
        }
        else
        {
            ControlPanel.InfoPanel.HidLoadingTip();
        }
    }
    #endregion

    #region public

    public static DYVideoWin GetIns()
    {
        return ins;
    }


    #endregion

    #region 继承
    public override void OnBackButtonClick()
    {
        NDebug.v("DYVideoWin.OnBackButtonClick", "视频播放android返回键1");
        // Back does not quit directly; the current control panel decides through ConfirmAndBack.
        ControlPanel.ConfirmAndBack();
    }

    public override void OnLeftButtonClick()
    {
        NDebug.v("DYVideoWin.OnLeftButtonClick", "按下播放器左键");
        videoPlayerManager.OnLeftButtonClick();
    }

    public override void OnRightButtonClick()
    {
        NDebug.v("DYVideoWin.OnRightButtonClick", "按下播放器右键");
        videoPlayerManager.OnRightButtonClick();
    }

    public override void OnUpButtonClick()
    {
        NDebug.v("DYVideoWin.OnUpButtonClick", "按下播放器上键");
        videoPlayerManager.OnUpButtonClick();
    }

    public override void OnDownButtonClick()
    {
        NDebug.v("DYVideoWin.OnDownButtonClick", "按下播放器下键");
        videoPlayerManager.OnDownButtonClick();
    }

    public override void OnLeftButtonUp()
    {
        NDebug.v("DYVideoWin.OnLeftButtonUp", "播放器左键抬起");
        // Key releases are forwarded only for left and right; up and down have click handlers
        // only.
        videoPlayerManager.OnLeftButtonUpClick();
    }

    public override void OnRightButtonUp()
    {
        NDebug.v("DYVideoWin.OnRightButtonUp", "播放器右键抬起");
        videoPlayerManager.OnRightButtonUpClick();
    }

    public override void OnOkButtonClick()
    {
        // The base OK handling runs before the player manager receives the key.
        base.OnOkButtonClick();
        videoPlayerManager.OnOkButtonClick();
    }
    #endregion

    #region private

    /// <summary>
    /// 开始播放
    /// </summary>
    private void Play(string videoName, string path, string quality = "", bool is3d = false, int startTime = 0, bool isSoft = true)
    {
        NDebug.v("DYLocalVideoWin.Play", "开始播放本地视频3");
        // The manager's GameObject is activated before StartPlay is called on it. Note that the
        // argument order changes here: quality comes before path.
        videoPlayerManager.gameObject.SetActive(true);
        videoPlayerManager.StartPlay(videoName, quality, path, is3d, startTime, isSoft);
    }

    #endregion

    #region VideoMediaCallbackInterface相关方法
    private void OnDestroy()
    {
        ins = null;
    }

    private void Update()
    {
        // A one-shot latch that defers playback by a frame. For example, PlayVideo("a.mp4", …)
        // sets the path; on the next frame bLock is false, so it becomes true and Play runs once
        // with empty quality, 2D, start time 0 and the default isSoft true.
        if (!bLock && LocalVideoPath != null)
        {
            bLock = true;
            Play(VideoName, LocalVideoPath, "", false, 0);
        }
    }

    private bool bLock = false;

    /// <summary>
    /// A second call while bLock is still true replaces the path and IDs but plays nothing until
    /// Quit clears the latch.
    /// </summary>
    public void PlayVideo(string path, string videoName, string videoID, string albumid, OperatableWindow parentWin)
    {
        NDebug.v("DYLocalVideoWin.PlayVideo", "正常启动视频页 path:" + path);
        LocalVideoPath = path;
        VideoName = videoName;
        this.parentWin = parentWin;
        this.videoID = videoID;
        this.albumid = albumid;

        // The gaze head is hidden while the video prepares; ShowHead shows it again one second
        // after playback starts.
        if (PlayerData.HeadControl)
        {
            GameObject go = HeadCtrl.GetHead().gameObject;
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }

        // Preparing shows the loading tip before the window appears. The warnings stay off until
        // Quit.
        ChangeStatus(DYVideoPlayStatus.Preparing);
        Show();
        SceneInitializer.Instance.EnableBatteryAndTempWarn = false;

        // Resets the pause button sprites to their pause images for the new video.
        if (null != HeadControlPanel)
        {
            HeadControlPanel.PauseButtonSprite.spriteName = "Pause1";
            HeadControlPanel.PauseButtonFocusSprite.spriteName = "Pause1_Focus";
        }
    }

    /// <summary>
    /// 单屏启动视频页
    /// </summary>
    /// <param name="path"></param>
    /// <param name="videoName"></param>
    public void PlayVideo(string path, string videoName)
    {
        NDebug.v("DYLocalVideoWin.PlayVideo", "单屏启动视频页 path:" + path);
        LocalVideoPath = path;
        VideoName = videoName;
        // In the single-screen path the IDs come from SubscriptionJumpLogic. Unlike the
        // five-argument overload, it stores no parentWin and does not reset the pause sprites.
        this.videoID = SubscriptionJumpLogic.VideoID;
        this.albumid = SubscriptionJumpLogic.VideoAlbumID;
        if (PlayerData.HeadControl)
        {
            GameObject go = HeadCtrl.GetHead().gameObject;
            if (go.activeSelf)
            {
                go.SetActive(false);
            }
        }

        ChangeStatus(DYVideoPlayStatus.Preparing);
        Show();
        SceneInitializer.Instance.EnableBatteryAndTempWarn = false;
    }

    #endregion


    #region android调用

    // 在C#中通过AndroidJavaObject调用java中的某方法
    //获取本地历史记录
    private void GetLocalHistory(string strPath)
    {
        // Gets the current Android activity through UnityPlayer and calls a static Java method on
        // its class. The using blocks dispose of the JNI references when the call returns.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.LogWarning("getLocalHistory " + strPath);
                jo.CallStatic("getLocalHistory", strPath);
            }
        }
    }
    //是否需要使用android播放器播放
    private bool IsSoftPlayer(string strUrl, string bytesize)
    {
        // If the Java side answers "true", the system player is needed and the result is false.
        // Any other answer, including null, yields true.
        string strResult = "true";
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                Debug.LogWarning("localVideoIsNeedSystemPlay");
                strResult = jo.CallStatic<string>("localVideoIsNeedSystemPlay", strUrl, bytesize);
            }
        }
        bool bIsSoft = true;
        if (strResult == "true")
        {
            bIsSoft = false;
        }
        else
        {
            bIsSoft = true;
        }
        return bIsSoft;
    }

    #endregion
}
