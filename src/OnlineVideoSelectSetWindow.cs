/*
 * Episode picker for one video. An order bar chooses ascending or descending, a paged tab row
 * splits the episodes into ranges of PageSize, and a grid shows the range picked. Show builds
 * everything in ascending order and asks the service for play history. The history callback marks
 * the last watched set. Picking a slot starts playback and logs it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class OnlineVideoSelectSetWindow : OnlineVideoWindow
{
    /// <summary>
    /// Episodes per page tab and per grid fill.
    /// </summary>
    public const int PageSize = 21;
    OnlineVideoDetail _videoDetail;
    /// <summary>
    /// Active order; null until Show runs, which blocks UpdateSelectSetPanel.
    /// </summary>
    OnlineVideoSelectSetOrder? _order;
    OnlineVideoSelectSetPageItemData _pageData;

    public OnlineVideoSelectSetOrderPanel OrderPanel;
    public OnlineVideoSelectSetPagePanel PagePanel;
    public OnlineVideoSelectSetPanel SelectSetPanel;

    public OnlinePicture Picture;

    private OperatablePanel LastLockSelect;

    protected override void Awake()
    {
        base.Awake();
        OrderPanel.ItemSelected = OnOrderPanelItemSelected;
        PagePanel.ItemSelected = OnPageItemSelected;
        SelectSetPanel.ItemSelected = OnSelectSetPanelItemSelected;
        // Subscribes on wake for the life of the object; OnHistoryReady filters out calls that
        // arrive while the window is inactive.
        OnlineVideoAndroidInterface.Instance.PlayHistoryCallback += OnHistoryReady;
    }

    private void OnHistoryReady(OnlineVideoPlayHistory onlineVideoPlayHistory)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (onlineVideoPlayHistory != null)
        {
            // Overrides the marked set with the last watched one and redraws the grid, so the mark
            // appears wherever that episode is on the current page.
            SelectSetPanel.HistoryIndex = onlineVideoPlayHistory.LastSetIndex;
            UpdateSelectSetPanel();
        }
    }
    
    /// <summary>
    /// Clears the mark and asks for fresh history, which arrives through OnHistoryReady.
    /// </summary>
    public void UpdateShowBack()
    {
        SelectSetPanel.HistoryIndex = null;
        if (_videoDetail != null)
        {
            OLServices.OnlineVideoService.GetPlayHistory(_videoDetail.Id);
        }
    }
    
	protected override void Start()
	{
		base.Start();
		SetSelectedPanel(SelectSetPanel);
	}

    public void Show(OnlineVideoDetail videoDetail)
    {
        Show(false);
        _videoDetail = videoDetail;

        // Called directly, not through OnOrderPanelItemSelected, so it rebuilds even when the
        // order was already ascending.
        OnOrderChanged(OnlineVideoSelectSetOrder.Ascend);

        OLServices.OnlineVideoService.GetPlayHistory(_videoDetail.Id);
        OnlineVideoManager.Instance.BottomPanelHavePage(false);
        // This value takes effect only at the next grid rebuild, as the grid was already built
        // above.
        SelectSetPanel.HistoryIndex = 0;
        SetSelectedPanel(SelectSetPanel);
    }

    /// <summary>
    /// Same lock-and-restore handling as the search window, falling back to the order panel; the
    /// page panel shows its navigation buttons while disconnected.
    /// </summary>
    public override void OnTelvafenInputConnectionChanged(bool connected)
    {
        if (connected)
        {
            if (LastLockSelect != null)
            {
                LastLockSelect.SetSelected(true);
            }
            else
            {
                SetSelectedPanel(OrderPanel);
            }
        }
        else
        {
            OnlineVideoManager.Instance.BottomPanelHavePage(false);
            LastLockSelect = CurrentPanel;
            if (CurrentPanel)
            {
                CurrentPanel.SetSelected(false);
            }
        }

        PagePanel.UpdateNavigationButtons(!connected);
    }
    
    public override void OnBackButtonClick()
    {
        if (!Selected)
        {
            return;
        }
        Hide(false);
        OnlineVideoManager.Instance.ShowDetailWindow();
    }

    public override void OnMenuButtonClick()
    {
        if (!Selected)
        {
            return;
        }
        base.OnMenuButtonClick();
        // The menu button opens or closes the lock screen window instead of closing this one.
        OnlineVideoManager.Instance.ToggleLockScreenWindow();
        
    }

    public override void GotoPrevious()
    {
        base.GotoPrevious();
        Hide();
        OnlineVideoManager.Instance.BackgroundWindow.Show();
        OnlineVideoManager.Instance.BackgroundWindow.GotoPrevious();
    }

    public override void GotoNext()
    {
        base.GotoNext();
        Hide();
        OnlineVideoManager.Instance.BackgroundWindow.Show();
        OnlineVideoManager.Instance.BackgroundWindow.GotoNext();
    }

    void OnOrderPanelItemSelected(OperatableItem operatableItem)
    {
        OnlineVideoSelectSetOrderItem orderItem = (OnlineVideoSelectSetOrderItem)operatableItem;
        // Back acts like the back button; picking the order already active does nothing.
        if (orderItem.Order == OnlineVideoSelectSetOrder.Back)
        {
            OnBackButtonClick();
            return;
        }
        if (orderItem.Order != _order)
        {
            OnOrderChanged(orderItem.Order);
        }
    }

    void OnOrderChanged(OnlineVideoSelectSetOrder order)
    {
        _order = order;
        UpdatePagePanel();
        // Highlights order item 0 for ascending and item 1 for descending.
        OrderPanel.UpdateCurItem(order == OnlineVideoSelectSetOrder.Ascend ? 0 : 1);
    }

    void UpdatePagePanel()
    {
        PagePanel.Reset();
        // One page tab per started block of PageSize: a total of 45 gives ceil(45/21) = 3 tabs.
        int totalPageCount = Mathf.CeilToInt(_videoDetail.Total / (float) PageSize);
        PagePanel.SetTotalCount(totalPageCount);
        List<object> items = new List<object>();

        // Inclusive ranges as OLDetailSetWindow builds them: with Total 45, 0-20, 21-41 and 42-44
        // ascending, 44-24, 23-3 and 2-0 descending; with Total 22, 0-20 and 21-21, 21-1 and 0-0.
        if (_order == OnlineVideoSelectSetOrder.Ascend)
        {
            int i = 0;
            for (; i + PageSize < _videoDetail.Total; i += PageSize)
            {
                items.Add(new OnlineVideoSelectSetPageItemData(i, i + PageSize - 1, items.Count));
            }
            items.Add(new OnlineVideoSelectSetPageItemData(i, _videoDetail.Total - 1, items.Count));
        }
        else if (_order == OnlineVideoSelectSetOrder.Descend)
        {
            int i = _videoDetail.Total - 1;
            for (; i - PageSize >= 0; i -= PageSize)
            {
                items.Add(new OnlineVideoSelectSetPageItemData(i, i - PageSize + 1, items.Count));
            }
            items.Add(new OnlineVideoSelectSetPageItemData(i, 0, items.Count));
        }
        else
        {
            OnBackButtonClick();
        }

        PagePanel.AddData(items);
        // Each rebuild starts on the first tab and redraws the grid with its range.
        PagePanel.SetCurItem(0);
        OnPageChanged((OnlineVideoSelectSetPageItemData) items.First());
    }

    /// <summary>
    /// Redraws the grid with the range of the tab picked.
    /// </summary>
    void OnPageItemSelected(OperatableItem operatableItem)
    {
        OnlineVideoSelectSetPageItem pageItem = (OnlineVideoSelectSetPageItem)operatableItem;
        OnPageChanged((OnlineVideoSelectSetPageItemData) pageItem.Data);
    }

    void OnPageChanged(OnlineVideoSelectSetPageItemData pageData)
    {
        _pageData = pageData;
        UpdateSelectSetPanel();
    }

    void UpdateSelectSetPanel()
    {
        // Skips the rebuild until both a page and an order exist, as when history arrives before
        // Show.
        if (_pageData == null || _order == null)
        {
            return;
        }
        List<int> sets = new List<int>();
        // Lists the episodes of the range in display order: (21, 41) gives 21 to 41 rising; a
        // descending range such as (2, 0), or a single episode (21, 21), counts down from the
        // start.
        if (_pageData.EndIndex > _pageData.StartIndex)
        {
            for (int i = _pageData.StartIndex; i <= _pageData.EndIndex; i++)
            {
                sets.Add(i);
            }
        }
        else
        {
            for (int i = _pageData.StartIndex; i >= _pageData.EndIndex; i--)
            {
                sets.Add(i);
            }
        }
        SelectSetPanel.SetSets(sets);
    }

    void OnSelectSetPanelItemSelected(OperatableItem operatableItem)
    {
        OnlineVideoSelectSetItem selectSetItem = (OnlineVideoSelectSetItem)operatableItem;
        // Empty slots have no index and are ignored.
        if (selectSetItem.SetIndex != null)
        {
            // Under head control the slot is shrunk back at once, so it does not stay enlarged
            // after playback starts.
            if (PlayerData.HeadControl)
            {
                selectSetItem.LostFocus();
            }
            
            // Remembers the played episode so the grid marks it at the next rebuild.
            SelectSetPanel.HistoryIndex = selectSetItem.SetIndex;
            OnlineVideoManager.Instance.StartPlay(_videoDetail, selectSetItem.SetIndex.Value,
                                                  OnlineVideoManager.Instance.GetPageTypeValue());
            ReportLog(ReportLogAndroidInterface.ReportType.Play);
        }
    }

    /// <summary>
    /// Sends the video's id, name and type id with a fixed page type; only the Play report adds
    /// clicktype "play".
    /// </summary>
    private void ReportLog(ReportLogAndroidInterface.ReportType type)
    {
        List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        parameters.Add(new KeyValuePair<string, string>("pagetype", "D_ol_detail"));
        parameters.Add(new KeyValuePair<string, string>("movieid", _videoDetail.Id.ToString()));
        parameters.Add(new KeyValuePair<string, string>("title", _videoDetail.Name));
        parameters.Add(new KeyValuePair<string, string>("movietypeid", _videoDetail.TypeId.ToString()));
        if (type == ReportLogAndroidInterface.ReportType.Play)
        {
            parameters.Add(new KeyValuePair<string, string>("clicktype", "play"));
        }
        Services.GlobalService.ReportLog(type, parameters);
    }
}
