/*
 * Connects a page controller panel, a tool panel of paging buttons and an optional scroll bar.
 * Awake subscribes to the page panel's count, page and init events and takes over the tool panel's
 * selection callback. Page-up, page-down and back items drive the page panel or OnBackClick, and
 * every selection is then passed on to ToolItemSelected. The scroll bar is reset to the start on
 * init, shown only when the list has items, and afterwards tracks the current index as a fraction
 * of the total.
 */
using UnityEngine;
using UnityCommonLibs;
using System;

public class PageManager : MonoBehaviour
{
    public OperatablePanel ToolPanel;
    public PageControllerPanel PagePanel;

    public UIScrollBar ScrollBar;

    private int _totalNumber;

    public Action OnBackClick;

    public Action<OperatableItem> ToolItemSelected;

    void Awake()
    {
        this.PagePanel.PageNumChanged += OnPageNumChange;
        this.PagePanel.PageChanged += this.PageChanged;
        this.PagePanel.InitCallback += this.InitCallback;

        this.ToolPanel.ItemSelected = OnToolPanelItemSelected;
    }

    private void InitCallback(int totalNum)
    {
        _totalNumber = totalNum;
        if (this.ScrollBar != null)
        {
            this.ScrollBar.value = 0;
            this.ScrollBar.gameObject.SetActive(_totalNumber > 0);
        }
        
    }

    private void OnPageNumChange(int totalPageNum, int currPageNum)
    {
        // With no pages the whole manager is hidden; the next change that reports at least one
        // page shows it again.
        if (totalPageNum == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);

        if(!PlayerData.HeadControl 
            && currPageNum == 2)
        {
            var isFinished = PlayerData.IsGuideFinished(GuideType.List2Title);
            if(!isFinished 
                && UITipBar.Instance != null)
            {
                PlayerData.FinishGuide(GuideType.List2Title);
                UITipBar.Instance.ShowTip("按遥控器返回键，可快速回到导航栏", 5);
            }
        }
    }

    private void OnToolPanelItemSelected(OperatableItem operatableItem)
    {
        if (operatableItem.Id == (int)FilterType.PageUp)
            PagePanel.GotoPreviousPage();
        else if (operatableItem.Id == (int)FilterType.PageDown)
            PagePanel.GotoNextPage();
        else if (operatableItem.Id == (int)FilterType.BackButton)
        {
			if(OnBackClick != null)
            	OnBackClick();
        }

        if (ToolItemSelected != null)
            ToolItemSelected(operatableItem);
    }

    private void PageChanged()
    {
        if (ScrollBar != null)
        {
            // For example index 20 of 100 items puts the bar at 0.2.
            ScrollBar.value = (float)PagePanel.CurrentIndex / _totalNumber;
        }
            
    }
}
