/*
 * Shows a pop-out info card with a video's year, directors, actors, area and category, each cut to
 * 44 characters. Selecting the Play-typed item toggles the card. While the card is open, back
 * closes it and down goes only to child windows. Under head control, opening the card or leaving
 * AutoHidItem starts a 3-second timer that closes it, and focus on AutoHidItem stops that timer.
 */
using ralrarex.onlinevideo;
using UnityEngine;

public class OLDetailTVInfoPanel : UIWindow
{
    public GameObject PanelObj;
    public GameObject ArrowObj;

    public UILabel InfoLabel;
    public UILabel DirectorLabel;
    public UILabel StarLabel;
    public UILabel AreaLabel;
    public UILabel TypeLabel;

    protected OnlineVideoDetail VideoDetail;

    public UIItem ShowInfoItem;
    public UIItem CloseInfoItem;
    public UIItem AutoHidItem;
    private bool AutoHid;
    /// <summary>
    /// Time.time when the auto-hide timer was last reset. Update closes the card once more than 3
    /// seconds have passed under head control.
    /// </summary>
    private float LastTime;

    public bool ShowInfo
    {
        get { return PanelObj.activeInHierarchy; }
    }

    public override void OnInit()
    {
        base.OnInit();

        var items = new System.Collections.Generic.List<UIItem>();
        items.Add(CloseInfoItem);
        AddItems(items);
        AutoHidItem.GotFocuseCallback = AutoHidCallBack;
        AutoHidItem.LostFocusCallback = StopAutoHidCallBack;
    }

    //列表信息悬浮在列表上
    void AutoHidCallBack(UIItem item)
    {
        AutoHidPanel(false);
    }
    //停止列表信息的悬浮状态回调
    void StopAutoHidCallBack(UIItem item)
    {
        AutoHidPanel(true);
    }
    //列表信息自动隐藏
    void Update()
    {
        if (AutoHid && PlayerData.HeadControl && (Time.time - LastTime) > 3)
        {
            CloseInfoPanel();
            AutoHid = false;
        }
    }
    //关闭列表信息调用
    public void CloseInfoPanel()
    {
        PanelObj.SetActive(false);
        ArrowObj.SetActive(false);
        if (!PlayerData.HeadControl && IsSelected)
        {
            ShowInfoItem.IsSelected = true;
        }
        else
        {
            ShowInfoItem.LostFocus();
        }
        ShowInfoItem.BottomWin = null;
    }
    //列表设置选中
    public override void SetSelected(bool selected)
    {
        //如果选中且是隔空模式
        if (selected && (!PlayerData.HeadControl))
        {
            Items[0].GotFocus();
        }
        else
        {
            ClearItemFocus();
        }
        base.SetSelected(selected);
    }
    //物品被选中调用
    protected override void OnItemSelected(UIItem operatableItem)
    {
        base.OnItemSelected(operatableItem);

        // Items do nothing until UpdatePanelInfo has set a detail.
        if (VideoDetail == null)
            return;

        var item = (OLDetailItem)operatableItem;
        switch (item.Type)
        {
            case OLDetailItem.OnlineVideoDetailItemType.Play:
                ShowPanelInfo();
                break;
            case OLDetailItem.OnlineVideoDetailItemType.Back:
                OnBackButtonClick();
                break;
        }
    }
    //打开列表信息面板调用
    void ShowPanelInfo()
    {
        // Selecting Play while the card is open closes it through the back handler, so the item
        // toggles the card.
        if(PanelObj.activeInHierarchy)
        {
            OnBackButtonClick();
            return;
        }
        AutoHidPanel(true);
        PanelObj.SetActive(true);
        ArrowObj.SetActive(true);
        UpdatePanelInfo(VideoDetail);
        ShowInfoItem.BottomWin = null;
    }
    //是否是自动隐藏信息面板
    void AutoHidPanel(bool auto)
    {
        AutoHid = auto;
        LastTime = Time.time;
    }
    //向下按钮被点击
    public override bool OnDownButtonClick()
    {
        if (PanelObj.activeInHierarchy)
        {
            // While the card is open, down is offered to child windows and reported handled even
            // when none takes it, unless this window cannot handle events.
            if (!canDoEvent)
                return false;
            foreach (WinBase child in _Childs)
            {
                if (child.canDoEvent && child.OnDownButtonClick())
                    return true;
            }
            return true;
        }
        return base.OnDownButtonClick();
    }

    //Handle the back on a detail tv remote signal
    public override bool OnBackButtonClick()
    {
        if (PanelObj.activeInHierarchy)
        {
            CloseInfoPanel();
            return true;
        }
        return base.OnBackButtonClick();
    }

    public void UpdatePanelInfo(OnlineVideoDetail detail)
    {
        VideoDetail = detail;
        InfoLabel.text = StringHelper.Truncate(string.Format("上映年代：{0}", VideoDetail.PlayTime), 44);
        DirectorLabel.text = StringHelper.Truncate(string.Format("导演：{0}", VideoDetail.Directors), 44);
        StarLabel.text = StringHelper.Truncate(string.Format("主演：{0}", VideoDetail.Actors), 44);
        AreaLabel.text = StringHelper.Truncate(string.Format("地区：{0}", VideoDetail.Area), 44);
        TypeLabel.text = StringHelper.Truncate(string.Format("类型：{0}", VideoDetail.Category), 44);
    }
}
