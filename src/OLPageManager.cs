/*
 * Ties a JointPageControllerPanel to a scroll bar and tips. Awake subscribes to the panel's init,
 * page-number and page-changed callbacks. InitCallback stores the count that PageChanged divides
 * the panel's CurrentIndex by to position the bar. Tool item selections are mapped to page up,
 * page down or back, then forwarded to ToolItemSelected.
 */
using System;
using UnityEngine;

public class OLPageManager : MonoBehaviour {

    private int _totalNumber;

    public ralrarex.onlinevideo.JointPageControllerPanel PagePanel;

    public UIScrollBar ScrollBar;

    public Action OnBackClick;

    public Action<OperatableItem> ToolItemSelected;

    void Awake()
    {

        PagePanel.PageNumChanged += OnPageNumChange;
        PagePanel.PageChanged += PageChanged;
        
        PagePanel.InitCallback += InitCallback;
    }

    void InitCallback(int totalNum)
    {
        // The bar resets to 0 and shows only when the reported count is positive. It later reads
        // CurrentIndex over this value, so 4 of 8 gives 0.5.
        _totalNumber = totalNum;
        if (ScrollBar != null)
        {
            ScrollBar.value = 0;
            ScrollBar.gameObject.SetActive(_totalNumber > 0);
        }
    }

    void OnPageNumChange(int totalPageNum, int currPageNum)
    {
        if (totalPageNum == 0)
        {
            // A zero total hides this whole object; any non-zero report shows it again.
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        if (!PlayerData.HeadControl && currPageNum == 2)
        {
            var isGuideFinished = PlayerData.IsGuideFinished(GuideType.List2Title);
            if (!isGuideFinished && UITipBar.Instance != null)
            {
                // Show Tip
                PlayerData.FinishGuide(GuideType.List2Title);
                UITipBar.Instance.ShowTip("按遥控器返回键，可快速回到导航栏", 5);
            }
        }
    }

    void OnToolPanelItemSelected(OperatableItem operatableItem)
    {
        if (operatableItem.Id == (int)FilterType.PageUp)
        {
            PagePanel.GotoPreviousPage();
        }
        else if (operatableItem.Id == (int)FilterType.PageDown)
        {
            PagePanel.GotoNextPage();
        }
        else if (operatableItem.Id == (int)FilterType.BackButton)
        {
            if (OnBackClick != null)
                OnBackClick();
        }

        // Forwarded after any built-in action, including for ids that match none of the three
        // cases.
        if (ToolItemSelected != null)
        {
            ToolItemSelected(operatableItem);
        }
    }


    void PageChanged()
    {
        if (ScrollBar != null)
        {
            ScrollBar.value = (float)PagePanel.CurrentIndex / (float)_totalNumber;
        }
    }
}
