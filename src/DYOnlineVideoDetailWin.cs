/*
 * Shows the detail page of an online video, filling it from detail data that arrives after Show
 * requests it. Show hides both panels and asks DYManager for details; SetDetailData then reveals
 * either the empty-message label or the filled page. Unlike the local and panorama pages there is
 * no download state machine: the main button only starts online playback once details exist. Back
 * actions hide this window and reopen the parent given to Show.
 */
using System;
using UnityEngine;

public class DYOnlineVideoDetailWin : OperatableWindow
{
    /// <summary>
    /// Last-awakened instance, cleared again in OnDestroy so GetIns then returns null.
    /// </summary>
    private static DYOnlineVideoDetailWin ins;
    public static DYOnlineVideoDetailWin GetIns()
    {
        return ins;
    }

    protected override void Awake()
    {
        base.Awake();
        DYOnlineVideoDetailWin.ins = this;
        // The main button starts playback and the tool panel acts as back.
        ButtonPanel.ItemSelected = OnButtonSelected;
        ToolPanel.ItemSelected = OnBottomButtonClick;
    }

    void Update()
    {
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
    /// Readable from outside but set only by SetDetailData; null until a non-null reply arrives.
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
        NormalPanel.SetActive(false);
        MessageLabel.SetActive(false);

        // 详情数据带回后会调用 SetDetailData 
        DYManager.GetIns().U2P_RequestDetailData(dyItemData.res_type, dyItemData.php_res_type, Convert.ToString(data.res_id), data.album_id);

        // Without head control the button panel gets focus at once.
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
            NDebug.v("DYOnlineDetailWin.SetDetailData", "DetailData==null");
            MessageLabel.SetActive(true);
        }
        else
        {
            // Called for every non-null reply, though ReportOnlineVideoDetailWinPV has an empty
            // body.
            ReportHelper.ReportOnlineVideoDetailWinPV();
            NormalPanel.SetActive(true);
            InitDetailUI();
            NDebug.v("DYOnlineDetailWin.SetDetailData", "设置详情页itmeData状态 Status:" + dyItemData.dyItemStatus);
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
        // The deadline is taken from the list item, not from the fetched detail.
        EndTimeLabel.text = dyItemData.res_deadline_datetime;


        // 隐藏改为显示维度
        string experience = dyItemData.dyPanoramaVideoItemData.dimension;
        H3DFlagLable.gameObject.SetActive(true);
        H3DFlagLable.text = "维度:" + experience;
        // Only the exact string HD shows the flag: HD shows it, while 3D and any other value hide
        // it, and the label reads 维度: followed by the raw value.
        if (experience.Equals("HD"))
        { HdFlag.SetActive(true); } // 高清标记
        else
        { HdFlag.SetActive(false); }
            
        if (experience.Equals("3D"))
        { HdFlag.SetActive(false); }

        // 评分
        RateObject.SetActive(true);
        RateLabel.text = string.Format("{0:0.#}分/{1}人", DetailData.res_grade, DetailData.res_gradeNum);

        // Fewer than one rater drops the count, so grade 3 with 0 raters shows 3分.
        if (DetailData.res_gradeNum < 1)
        {
            RateLabel.text = string.Format("{0:0.#}分", DetailData.res_grade);
        }

        // 星星
        foreach (GameObject obj in Stars)
            obj.SetActive(false);

        // Stars light cumulatively up to five, so a grade of 2 enables Stars[0] and Stars[1].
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


	public void OnBottomButtonClick(OperatableItem item)
	{
		NDebug.v("DYOnlineVideoDetailWin.OnBottomButtonClick", "在线详情页头控返回键按下");
		OnBackButtonClick();
    }

    public override void OnBackButtonClick()
    {
        NDebug.v("DYOnlineVideoDetailWin.OnBackButtonClick", "在线详情页返回键按下");
        base.OnBackButtonClick();
        // ParentWindow comes from Show, so back only works after Show has run.
        ParentWindow.Show(true);
    }
    public override void OnMenuButtonClick()
    {
        DYManager.GetIns().ToggleLockScreenWindow();
    }


    private void OnButtonSelected(OperatableItem operatableItem)
    {
        NDebug.v("DYOnlineDetailWin.OnButtonSelected", "在线详情页按钮按下 按钮为:" + dyItemData.dyItemStatus);

        // Playback waits for detail data; the item's download status plays no part here.
        if (DetailData == null)
        {
            return;
        }

        DYManager.GetIns().PlayOnlineVideo();
    }
}
