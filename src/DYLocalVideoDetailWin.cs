/*
 * Shows the detail page of a locally downloadable video and drives its download-and-play button.
 * Show records the item and parent window, hides both content panels and asks DYManager for detail
 * data. The reply arrives later through SetDetailData, which either reveals the empty-message
 * label or fills the page through InitDetailUI. OnButtonSelected moves dyItemData.dyItemStatus
 * through not-downloaded, downloading, paused and downloaded by calling DYManager, then repaints
 * the button. OnDownloadingCallback repaints progress that is pushed from elsewhere. Back actions
 * hide this window and reopen the parent passed to Show, so Show must run before any back press.
 */
using System;
using UnityEngine;

public class DYLocalVideoDetailWin : OperatableWindow
{
    /// <summary>
    /// Holds whichever instance last ran Awake; GetIns returns null before that and again after
    /// OnDestroy clears it.
    /// </summary>
    private static DYLocalVideoDetailWin ins;
    public static DYLocalVideoDetailWin GetIns()
    {
        return ins;
    }

    protected override void Awake()
    {
        base.Awake();
        DYLocalVideoDetailWin.ins = this;
        // Routes the main button panel to the status switch and the bottom tool panel to the back
        // action.
        ButtonPanel.ItemSelected = OnButtonSelected;
        ToolPanel.ItemSelected = OnBottomButtonClick;
    }

    void Update()
    {
        // Escape acts as back only while PlayerData.HeadControl is set; otherwise the key is
        // ignored here.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerData.HeadControl)
        {   
            OnBackButtonClick();
        }
    }

    void OnDestroy()
    {
        ins = null;
    }

    /// <summary>
    /// Set by Show and reopened by OnBackButtonClick, so it is null until the first Show.
    /// </summary>
    private OperatableWindow ParentWindow;
    private DYItemData dyItemData;
    /// <summary>
    /// Stays null until SetDetailData receives a non-null reply; OnButtonSelected does nothing
    /// while it is null.
    /// </summary>
    private DYDetailData DetailData;

    public UILabel TitleLabel;
    public UILabel TypeLabel;
    public GameObject HdFlag;
    public GameObject RateObject;
    public UILabel RateLabel;
    public GameObject[] Stars;
    public GameObject TimeObject;
    public UILabel StartTimeLabel;
    public UILabel EndTimeLabel;
    public UILabel DescriptionLabel;
    public UILabel DownloadTitleLabel;
    public UILabel DownloadLabel;
    public OperatablePanel ButtonPanel;
    public OperatablePanel ToolPanel;
    public DYDetailButton DetailButton;

    public OnlinePicture OnlinePicture;
    public GameObject NormalPanel;
    public GameObject MessageLabel;
    public GameObject LoadingSprite;

    public void Show(OperatableWindow parent, DYItemData data)
    {
        base.Show();
        dyItemData = data;
        ParentWindow = parent;
        // Both panels start hidden so nothing from an earlier item shows until SetDetailData
        // decides which one to reveal.
        NormalPanel.SetActive(false);
        MessageLabel.SetActive(false);

        // 详情数据带回后会调用 SetDetailData 
        DYManager.GetIns().U2P_RequestDetailData(dyItemData.res_type, dyItemData.php_res_type, Convert.ToString(data.res_id), data.album_id);

        // Without head control the button panel is selected right away, so the first button press
        // reaches OnButtonSelected.
        if (!PlayerData.HeadControl)
        {
            SetSelectedPanel(this.ButtonPanel);
        } 
    }

    public void SetDetailData(DYDetailData detail)
    {
        DetailData = detail;

        if (DetailData == null)
        {
            // 显示没有内容的界面
            NDebug.v("DYPanoramaDetailWin.SetDetailData", "DetailData==null");
            MessageLabel.SetActive(true);
        }
        else
        {
            // The page view is reported only when detail data exists, once for each reply.
            ReportHelper.ReportLocalVideoDetailWinPV(dyItemData.res_id, dyItemData.res_subscription_type);
            NormalPanel.SetActive(true);
            InitDetailUI();
            NDebug.v("DYPanoramaDetailWin.SetDetailData", "设置详情页itmeData状态 Status:" + dyItemData.dyItemStatus);
        }
    }


    // 初始化详情页ui显示状态（仅显示在初始化，其他地方调用这个方法 会破坏包下载状态）
    private void InitDetailUI()
    {
        // 下载进度为 0
        DetailButton.UpdateDownloadProgress(0f);

        // 图像
        this.OnlinePicture.SetPictureUrl(DetailData.res_double_thumbnail);

        // Title and description come from the fetched detail, while the deadline below comes from
        // the list item passed to Show.
        TitleLabel.text = DetailData.res_name;
        TypeLabel.text = "视频";
        // The description is shortened through StringHelper.Truncate with a limit of 130.
        DescriptionLabel.text = StringHelper.Truncate(DetailData.res_description, 130);

        // 时间
        RateObject.SetActive(true);
        TimeObject.SetActive(true);
        EndTimeLabel.text = dyItemData.res_deadline_datetime;

        // 评分
        RateLabel.text = string.Format("{0:0.#}分/{1}人", DetailData.res_grade, DetailData.res_gradeNum);

        // With fewer than one rater only the grade is kept; for example grade 4 with 120 raters
        // reads 4分/120人, but with 0 raters it reads 4分.
        if (DetailData.res_gradeNum < 1)
        {
            RateLabel.text = string.Format("{0:0.#}分", DetailData.res_grade);
        }

        // 星星
        foreach (GameObject obj in Stars)
            obj.SetActive(false);
        
        // Stars light cumulatively: a grade of 3 enables Stars[0] to Stars[2], and any grade of 5
        // or more enables five, so Stars needs at least five entries then; grades below 1 leave
        // all hidden.
        int iGrade = DetailData.res_grade;

        if (iGrade >= 1)
            Stars[0].SetActive(true);
        if (iGrade >= 2)
            Stars[1].SetActive(true);
        if (iGrade >= 3)
            Stars[2].SetActive(true);
        if (iGrade >= 4)
            Stars[3].SetActive(true);
        if (iGrade >= 5)
            Stars[4].SetActive(true);

        //更新下载状态
        DetailButton.UpdateButtonUI(dyItemData.dyItemStatus);
    }

    

    // 针对详情页已经打开，在另外位置暂停以后照成的apk 回调
    public void OnDownloadingCallback(DYDownloadData downloadingData)
    {
        // Ignores progress while this window is not selected or when the update belongs to another
        // resource id; the button state is taken from dyItemData, not from the update.
        if (this.Selected == false || downloadingData.Id != dyItemData.res_id)
        {
            return;
        }
        DetailButton.UpdateButtonUI(dyItemData.dyItemStatus);
        DetailButton.UpdateDownloadProgress(downloadingData.Progress);
    }

	//点击头控OK时，判断DetailPanel当前位置，跳回Button、hidewindow
	public void OnBottomButtonClick(OperatableItem item)
	{
		NDebug.v("DYLocalVideoDetailWin.OnBottomButtonClick", "详情页头控返回键按下");
		OnBackButtonClick();
    }

    public override void OnBackButtonClick()
    {
        NDebug.v("DYLocalVideoDetailWin.OnBackButtonClick", "详情页返回键按下");
        // Hides through the base class first, then reopens the parent with Show(true).
        base.OnBackButtonClick();
        ParentWindow.Show(true);
    }
    public override void OnMenuButtonClick()
    {
        // The menu button toggles the lock screen instead of navigating.
        DYManager.GetIns().ToggleLockScreenWindow();
    }


    private void OnButtonSelected(OperatableItem operatableItem)
    {
        NDebug.v("DYPanoramaDetailWin.OnButtonSelected", "详情页按钮按下 按钮为:" + dyItemData.dyItemStatus);

        // Presses before the detail reply arrives, or after an empty reply, change nothing, not
        // even the button UI.
        if (DetailData == null)
        {
            return;
        }
        // productType is 7, parsed from a string; the play path lookup below passes the same value
        // as the string "7".
        int productType = int.Parse("7");
        string downLoadExecute;
        switch (dyItemData.dyItemStatus)
        {
            // 状态  购买
            case (DYItemStatus.NotBuy):
                NDebug.v("DYPanoramDetailWin.OnButtonSelected", "购买操作，目前为空操作！");
                break;

            // 状态  下载
            case (DYItemStatus.NotDownloaded):
                ReportHelper.ReportLocalVideoButtonClick(dyItemData.res_id, dyItemData.res_subscription_type, "download");

                // Builds a JSON-like request by hand with eight quoted fields, packages always
                // empty; for example id 12 and album_id a1 yield ..."id":"12",..."album_id":"a1"}.
                // The status becomes Downloading only if DYManager accepts the request.
                downLoadExecute = "{" + string.Format("\"type\":\"{0}\",\"title\":\"{1}\",\"image\":\"{2}\",\"download\":\"{3}\",\"packages\":\"{4}\",\"id\":\"{5}\",\"sizes\":\"{6}\",\"album_id\":\"{7}\"", 
                    productType, dyItemData.res_name, dyItemData.res_double_thumbnail, dyItemData.res_download_url, string.Empty, dyItemData.res_id, dyItemData.res_size, dyItemData.album_id) + "}";
                if (DYManager.GetIns().U2A_RequestDownload(downLoadExecute))
                {
                    dyItemData.dyItemStatus = DYItemStatus.Downloading;
                }
                break;

            // 状态 下载中 暂停下载
            case (DYItemStatus.Downloading):
                // Pausing sets Pause without checking the result of the pause request.
                DYManager.GetIns().U2A_RequestDownloadPause(dyItemData.res_id);
                dyItemData.dyItemStatus = DYItemStatus.Pause;
                break;
            
                // 状态 暂停 继续下载
            case (DYItemStatus.Pause):
                // Resuming sends the same eight-field payload as a fresh download and switches to
                // Downloading only when accepted.
                downLoadExecute = "{" + string.Format("\"type\":\"{0}\",\"title\":\"{1}\",\"image\":\"{2}\",\"download\":\"{3}\",\"packages\":\"{4}\",\"id\":\"{5}\",\"sizes\":\"{6}\",\"album_id\":\"{7}\"", productType, dyItemData.res_name, dyItemData.res_double_thumbnail, dyItemData.res_download_url, string.Empty, dyItemData.res_id, dyItemData.res_size, dyItemData.album_id) + "}";
                if (DYManager.GetIns().U2A_RequestDownloadContinue(downLoadExecute))
                {
                    dyItemData.dyItemStatus = DYItemStatus.Downloading;
                }
                break;

            //状态 下载完毕 播放视频
            case (DYItemStatus.Downloaded):
                ReportHelper.ReportLocalVideoButtonClick(dyItemData.res_id, dyItemData.res_subscription_type, "play");
                // The play path joins the download folder with a file name derived from the
                // download URL and the detail name, so folder f and name v.mp4 give f/v.mp4.
                string localFolderName = DYAndroidInterface.GetIns().GetDownloadResourceFolder("7", dyItemData.res_name, dyItemData.album_id, dyItemData.FileSuffix);
                // An empty folder is only logged as an error; playback still goes ahead with a
                // path that starts with a slash.
                if (localFolderName.Equals(string.Empty)) Debug.LogError("全景视频播放路径为空串，找王磊");
                string localVideoName = DYEnum.GetVideoNameFromDownloadURL(dyItemData.res_download_url,DetailData.res_name);
				string playPath = localFolderName + "/" +localVideoName;
                DYManager.GetIns().PlayLocalVideo(playPath, localVideoName, Convert.ToString(dyItemData.res_id), dyItemData.album_id);

                NDebug.v("DYLocalVideoDetailWin.OnButtonSelected", "播放视频 文件夹名:" + localFolderName + " 视频名:" + localVideoName + " 播放地址:" + playPath);
                // The window hides after handing playback to DYManager; the parent is not reopened
                // here.
                Hide();
                break;

            default:
                // Any other status is logged and the window hides.
                NDebug.v("DYLocalVideoDetailWin.OnButtonSelected", "类型错误 res_type:" + dyItemData.dyItemStatus);
                Hide();
                break;
        }

        // 更新详情页的按钮ui （列表页的updateui 统一跳过， 不暂停会消失事件响应）
        DetailButton.UpdateButtonUI(dyItemData.dyItemStatus);
    }
}
