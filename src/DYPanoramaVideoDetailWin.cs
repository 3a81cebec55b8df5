/*
 * Shows the detail page of a downloadable panorama video and drives its download, pause, resume
 * and play button. Show stores the item and parent, hides both panels and requests details from
 * DYManager; SetDetailData later reveals either the empty message or the page built by
 * InitDetailUI. OnButtonSelected advances dyItemData.dyItemStatus, gating a first download on the
 * device's HD test result, then repaints the button. OnDownloadingCallback lets progress from
 * other places reach this page while it is selected. Back actions reopen the parent passed to
 * Show.
 */
using System;
using UnityEngine;

public class DYPanoramaVideoDetailWin : OperatableWindow
{
    /// <summary>
    /// Holds the last-awakened instance; null before Awake and after OnDestroy.
    /// </summary>
    private static DYPanoramaVideoDetailWin ins;
    public static DYPanoramaVideoDetailWin GetIns()
    {
        return ins;
    }

    protected override void Awake()
    {
        base.Awake();
        DYPanoramaVideoDetailWin.ins = this;
        // The main button panel drives the status switch and the tool panel acts as back.
        ButtonPanel.ItemSelected = OnButtonSelected;
        ToolPanel.ItemSelected = OnBottomButtonClick;
    }

    void Update()
    {
        // Escape triggers back only under head control.
        if (Input.GetKeyDown(KeyCode.Escape) && PlayerData.HeadControl)
        {   
            OnBackButtonClick();
        }
    }

    void OnDestroy()
    {
        ins = null;
    }

    private OperatableWindow ParentWindow;
    private DYItemData dyItemData { set; get; }
    /// <summary>
    /// Null until SetDetailData gets a non-null reply; while null it blocks OnButtonSelected, and
    /// once set it is handed to PlayPanoVideo when playing.
    /// </summary>
    public DYDetailData DetailData { private set; get; }

    public UILabel TitleLabel;
    public UILabel TypeLabel;
    public GameObject HdFlag;
    public UILabel H3DFlagLable;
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
        // Panels start hidden until the detail reply decides which one to show.
        NormalPanel.SetActive(false);
        MessageLabel.SetActive(false);

        // 详情数据带回后会调用 SetDetailData 
        DYManager.GetIns().U2P_RequestDetailData(dyItemData.res_type, dyItemData.php_res_type, Convert.ToString(data.res_id), data.album_id);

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
            // The page view report carries the resource id and subscription type and is sent only
            // for non-null replies.
            ReportHelper.ReportPanoVideoDetailWinPV(dyItemData.res_id, dyItemData.res_subscription_type);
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

        TitleLabel.text = DetailData.res_name;
        TypeLabel.text = "视频";
        DescriptionLabel.text = StringHelper.Truncate(DetailData.res_description, 130);

        // 时间
        TimeObject.SetActive(true);
        // The deadline comes from the list item rather than the detail reply.
        EndTimeLabel.text = dyItemData.res_deadline_datetime;


        // 隐藏改为显示维度
        string experience = dyItemData.dyPanoramaVideoItemData.dimension;
        H3DFlagLable.gameObject.SetActive(true);
        H3DFlagLable.text = "维度:" + experience;
        // HD shows the flag; 3D and any other dimension hide it, and the label shows 維度 text 维度:
        // followed by the raw dimension.
        if (experience.Equals("HD"))
        { HdFlag.SetActive(true); } // 高清标记
        else
        { HdFlag.SetActive(false); }
            
        if (experience.Equals("3D"))
        { HdFlag.SetActive(false); }

        // 评分
        RateObject.SetActive(true);
        // Grade 5 with 30 raters reads 5分/30人; zero raters reduce it to 5分.
        RateLabel.text = string.Format("{0:0.#}分/{1}人", DetailData.res_grade, DetailData.res_gradeNum);

        if (DetailData.res_gradeNum < 1)
        {
            RateLabel.text = string.Format("{0:0.#}分", DetailData.res_grade);
        }

        // 星星
        foreach (GameObject obj in Stars)
            obj.SetActive(false);

        // Cumulative stars: grade 4 enables Stars[0] through Stars[3], and grades of 5 or more
        // need five entries in Stars.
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
        // Updates are dropped unless this window is selected and the id matches res_id; the status
        // shown still comes from dyItemData.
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
		NDebug.v("DYPanoVideoDetailWin.OnBottomButtonClick", "详情页头控返回键按下");
		OnBackButtonClick();
    }

    public override void OnBackButtonClick()
    {
        NDebug.v("DYPanoVideoDetailWin.OnBackButtonClick", "详情页返回键按下");
        base.OnBackButtonClick();
        // Reopens the parent stored by Show after the base class hides this window.
        ParentWindow.Show(true);
    }
    public override void OnMenuButtonClick()
    {
        DYManager.GetIns().ToggleLockScreenWindow();
    }


    private void OnButtonSelected(OperatableItem operatableItem)
    {
        NDebug.v("DYPanoramaDetailWin.OnButtonSelected", "详情页按钮按下 按钮为:" + dyItemData.dyItemStatus);

        // No action and no UI refresh happen until detail data exists.
        if (DetailData == null)
        {
            return;
        }
        switch (dyItemData.dyItemStatus)
        {

            // 状态  购买
            case (DYItemStatus.NotBuy):
                NDebug.v("DYPanoramDetailWin.OnButtonSelected", "购买操作，目前为空操作！");
                break;


            // 状态  下载
            case (DYItemStatus.NotDownloaded):
                //检查高清3D能力
                
                switch (Services.GlobalService.GetHdTestResult())
                {
                    // Only TEST_OK starts a download; TEST_FAIL and TEST_NOT_ENOUGH show different
                    // prompts and leave the status NotDownloaded, and any other result does
                    // nothing.
                    case Services.HdTestLevel.TEST_FAIL:
                        MessageBox.ShowPromptMessage("通过高清测试后，解锁全新3D全景模式");
                        break;
                    case Services.HdTestLevel.TEST_OK:
                        // The download type is the integer 7, parsed from a string, the same value
                        // the resume branch uses.
                        int productType = int.Parse("7");
                        ReportHelper.ReportPanoVideoButtonClick(dyItemData.res_id, dyItemData.res_subscription_type, "download");

                        // Hand-built payload with eight quoted fields and an empty packages value;
                        // the status changes to Downloading only if U2A_RequestDownload returns
                        // true.
                        string downLoadExecute = "{" + string.Format("\"type\":\"{0}\",\"title\":\"{1}\",\"image\":\"{2}\",\"download\":\"{3}\",\"packages\":\"{4}\",\"id\":\"{5}\",\"sizes\":\"{6}\",\"album_id\":\"{7}\"", 
                            productType, dyItemData.res_name, dyItemData.res_double_thumbnail, dyItemData.res_download_url, string.Empty, dyItemData.res_id, dyItemData.res_size, dyItemData.album_id) + "}";
                        if (DYManager.GetIns().U2A_RequestDownload(downLoadExecute))
                        {
                            dyItemData.dyItemStatus = DYItemStatus.Downloading;
                        }
                        break;
                    case Services.HdTestLevel.TEST_NOT_ENOUGH:
                        MessageBox.ShowPromptMessage("当前机型暂不支持播放高清3D");
                        break;
                }
                break;

            // 状态 下载中 暂停下载
            case (DYItemStatus.Downloading):
                DYManager.GetIns().U2A_RequestDownloadPause(dyItemData.res_id);
                // Pause is recorded regardless of the pause request's outcome.
                dyItemData.dyItemStatus = DYItemStatus.Pause;
                break;
            
                // 状态 暂停 继续下载
            case (DYItemStatus.Pause):
                int downLoadType = int.Parse("7");
                // Resuming resends the full eight-field payload, as a new download does, but
                // without the HD test and without a click report.
                string execute = "{" + string.Format("\"type\":\"{0}\",\"title\":\"{1}\",\"image\":\"{2}\",\"download\":\"{3}\",\"packages\":\"{4}\",\"id\":\"{5}\",\"sizes\":\"{6}\",\"album_id\":\"{7}\"", downLoadType, dyItemData.res_name, dyItemData.res_double_thumbnail, dyItemData.res_download_url, string.Empty, dyItemData.res_id, dyItemData.res_size, dyItemData.album_id) + "}";
                if (DYManager.GetIns().U2A_RequestDownloadContinue(execute))
                {
                    dyItemData.dyItemStatus = DYItemStatus.Downloading;
                }
                break;

            //状态 下载完毕 播放视频
            case (DYItemStatus.Downloaded):
                // Playback receives both the list item and the detail data; the window then hides
                // without reopening the parent.
                DYManager.GetIns().PlayPanoVideo(dyItemData, DetailData);
                Hide();
                break;

            default:
                // Unknown statuses are only logged and the window stays open, unlike the local
                // page, which hides.
                NDebug.v("DYPanoramaVideoDetailWin.OnButtonSelected", "点击button时类型为null，这里为null实现");
                break;
        }

        // 更新详情页的按钮ui （列表页的updateui 统一跳过， 不暂停会消失事件响应）
        DetailButton.UpdateButtonUI(dyItemData.dyItemStatus);
    }
}
