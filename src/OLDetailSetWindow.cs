/*
 * Drives the episode picker of a video detail screen. Show chooses movie mode from the type id,
 * builds title ranges and episode tiles in ascending order and requests play history. Picking a
 * title range or receiving history moves the episode grid, and tile focus or grid scrolling moves
 * the title highlight back, with TitleDatas mapping between the two. A new order rebuilds both
 * lists, and picking a tile starts playback and reports a click. Show must run before the other
 * callbacks, since most of them read _videoDetail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using ralrarex.onlinevideo;

public class OLDetailSetWindow : ralrarex.onlinevideo.Operate2UIWindow {
    public OLPageControllerPanel TitlePagePanel;
    public OLPageControllerPanel SetPagePanel;
    public OnlineVideoSelectSetOrderPanel OrderPanel;

    /// <summary>
    /// Episodes per title range. Both the ascending and descending range loops step by this.
    /// </summary>
    public const int PageSize = 20;

    private OnlineVideoDetail _videoDetail;
    /// <summary>
    /// Null until Show runs; UpdateSetPageFocus returns early while it is null.
    /// </summary>
    private OnlineVideoSelectSetOrder? _order;

    /// <summary>
    /// Range of the last title item picked through OnPageItemSelected, and null until then, which
    /// makes UpdateSetPageFocus do nothing.
    /// </summary>
    private OnlineVideoSelectSetPageItemData _pageData;
    public HorizontalPanel PageControlPanel;

    public GameObject TitlePvrBtn;
    public GameObject TitleNexBtn;
    public GameObject SetPagePvrBtn;
    public GameObject SetPageNexBtn;

    /// <summary>
    /// Zero-based episode last played, taken from history or from a picked tile. UpdateShowBack
    /// clears it before asking for history again.
    /// </summary>
    int? HistoryIndex;

    public GameObject TitleObj;
    public GameObject OderObj;
    public OLUIScrollGrid SetPageGrid;
    public OLUIScrollGrid TitlePageGrid;
    /// <summary>
    /// Set for type ids 1, 5 and 6. It hides the title and order objects and makes selection enter
    /// the episode grid directly.
    /// </summary>
    private bool MovieMode;
    private bool FirstFill;
    private bool SetPageScolling;
    /// <summary>
    /// Panel that was current when input disconnected, reselected on reconnect. OLDetailTVPlayPanel
    /// checks it to decide whether to refocus its own default item.
    /// </summary>
    [NonSerialized] public OperatablePanel LastLockSelect;

    /// <summary>
    /// One range per title item, in display order, rebuilt by UpdateTitlePagePanel.
    /// UpdateTitleFocus searches it to map an episode number to a title index.
    /// </summary>
    private readonly List<OnlineVideoSelectSetPageItemData> TitleDatas = new List<OnlineVideoSelectSetPageItemData>();

    public override void OnInit()
    {
        base.OnInit();

        OrderPanel.ItemSelected = OnOrderPanelItemSelected;
        TitlePagePanel.ItemSelected = OnPageItemSelected;
        SetPagePanel.ItemSelected = OnSelectSetPanelItemSelected;

        // History comes back through this event after the requests made in Show and
        // UpdateShowBack. The play panel subscribes to the same event.
        OnlineVideoAndroidInterface.Instance.PlayHistoryCallback += OnHistoryReady;
        TitlePagePanel.SelectRightPanelCall = ToOderPanel;

        PageControlPanel.ItemSelected = OnPageControlSelect;
        PageControlPanel.ItemGotFocus = OnPageControlGotFocus;
        PageControlPanel.ItemLostFocus = OnPageControlLostFocus;

        TitlePagePanel.ItemGotFocus = PageListFocused;
        TitlePagePanel.ItemLostFocus = PageListFocused;

        // Only the episode grid has its own got-focus handler, which syncs the title highlight to
        // the focused tile.
        SetPagePanel.ItemGotFocus = PageListGotFocus;
        SetPagePanel.ItemLostFocus = PageListFocused;
        SetPagePanel.PageChanged = SetPageChanged;
    }

    void ToOderPanel()
    {
        SetSelectedPanel(OrderPanel);
    }

    public override void SetSelect(bool selected)
    {
        base.SetSelect(selected);
        if (selected)
        {
            // Movie mode has no title list, so selection goes straight to the episode grid.
            if (MovieMode)
            {
                SetSelectedPanel(SetPagePanel);
            }
            else
            {
                SetSelectedPanel(TitlePagePanel);
            }
        }
        else
        {
            // On deselect, focus is cleared only when the focused index is set and lies in
            // 0..Items.Count-1, so an empty or unfocused panel is left untouched.
            var operatablePanel = CurrentPanel;
            if (operatablePanel)
            {
                if (operatablePanel.FocusedItemIndex != null)
                {
                    if (operatablePanel.FocusedItemIndex < operatablePanel.Items.Count)
                    {
                        if (operatablePanel.FocusedItemIndex > -1)
                        {
                            operatablePanel.ClearFocus();
                        }
                    }
                }
            }
        }
    }

    public override bool OnBackButtonClick()
    {
        return false;
    }

    private void OnHistoryReady(OnlineVideoPlayHistory onlineVideoPlayHistory)
    {
        // The play panel also receives this event, so an inactive window ignores the reply.
        if (!gameObject.activeInHierarchy)
            return;
        if (onlineVideoPlayHistory != null)
        {
            HistoryIndex = onlineVideoPlayHistory.LastSetIndex;
            // History moves grid focus only while m_DetailOrder is set. Picking a tile clears that
            // flag.
            if (OnlineVideoManager.m_DetailOrder)
            {
                StartCoroutine(DelayFocus(HistoryIndex.Value));
            }
        }
    }

    /// <summary>
    /// Waits half a second of scaled time, then focuses the grid and also moves the title highlight
    /// by passing focusTitle true.
    /// </summary>
    private IEnumerator DelayFocus(int index)
    {
        yield return new WaitForSeconds(0.5f);
        UpdateSetPageFocus(index, true);
    }

    /// <summary>
    /// Clears the stored index and asks again for the current video's history, which arrives later
    /// in OnHistoryReady. Before the first Show it does nothing.
    /// </summary>
    public void UpdateShowBack()
    {
        HistoryIndex = null;
        if (_videoDetail != null)
        {
            OLServices.OnlineVideoService.GetPlayHistory(_videoDetail.Id);
        }
    }

    public void Show(OnlineVideoDetail videoDetail)
    {
        Show();
        _videoDetail = videoDetail;
        MovieMode = _videoDetail.TypeId == 1 || _videoDetail.TypeId == 5 || _videoDetail.TypeId == 6;
        TitleObj.SetActive(!MovieMode);
        OderObj.SetActive(!MovieMode);
        // PageListGotFocus later switches this between the order and title panels as focus moves
        // across tiles.
        SetPagePanel.PreviousPanel = MovieMode ? null : TitlePagePanel;
        TitlePagePanel.PageNumChanged = OnPageNumChanged;
        SetPagePanel.PageNumChanged = OnPageNumChanged;
        // The Head scroll type is chosen when PlayerData.HeadControl is set, otherwise Free. An
        // input connection change overrides this.
        SetPagePanel.grid.scrollType = PlayerData.HeadControl
            ? OLUIScrollGrid.ScrollType.Head
            : OLUIScrollGrid.ScrollType.Free;
        FirstFill = true;
        // Every Show starts in ascending order, which also builds the title ranges and episode
        // tiles.
        OnOrderChanged(OnlineVideoSelectSetOrder.Ascend);
        // The request comes after the tiles are built; its reply may move grid focus through
        // OnHistoryReady.
        OLServices.OnlineVideoService.GetPlayHistory(_videoDetail.Id);
        OnlineVideoManager.Instance.BottomPanelHavePage(false);
        HistoryIndex = 0;
        FirstFill = false;
        SetPageScolling = false;
    }

    public override void OnTelvafenInputConnectionChanged(bool connected)
    {
        base.OnTelvafenInputConnectionChanged(connected);
        if (connected)
        {
            // On reconnect the panel saved at disconnect is restored. If none was saved and the
            // window is selected, the episode grid is entered.
            if (LastLockSelect != null)
            {
                LastLockSelect.SetSelected(true);
            }
            else if (IsSelected)
            {
                SetSelectedPanel(SetPagePanel);
            }
        }
        else
        {
            // On disconnect the current panel is saved and deselected so a later reconnect can
            // restore it.
            OnlineVideoManager.Instance.BottomPanelHavePage(false);
            LastLockSelect = CurrentPanel;
            if (CurrentPanel)
            {
                CurrentPanel.SetSelected(false);
            }
        }
        SetPagePanel.grid.scrollType = connected ? OLUIScrollGrid.ScrollType.Free : OLUIScrollGrid.ScrollType.Head;
        UpdateNavigationButtons(!connected);
        if (!connected)
        {
            if (CurrentPanel)
                CurrentPanel.ClearFocus();
        }
    }

    void PageListGotFocus(OperatableItem item)
    {
        var it = (OLDetailSetItem)item;
        // Only outside head control does tile focus drive the title highlight and the grid's
        // PreviousPanel. it.SetIndex must already be set, or .Value throws.
        if (!PlayerData.HeadControl)
        {
            UpdateTitleFocus(it.SetIndex.Value);
            int lineTop = SetPageGrid.CurrentLineIndex * SetPageGrid.maxPerLine + 1;
            if (it.GlobalIndex > lineTop)
            {
                SetPagePanel.PreviousPanel = OrderPanel;
            }
            else
            {
                SetPagePanel.PreviousPanel = TitlePagePanel;
            }
        }
    }

    void PageListFocused(OperatableItem item)
    {
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    private void OnTitleNumChanged(int max, int cur)
    {
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    private void OnPageNumChanged(int max, int cur)
    {
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    private void OnPageControlGotFocus(OperatableItem operatableItem)
    {
        if (operatableItem.Id == 2)
        {
        }
        else if (operatableItem.Id == 3)
        {
        }
    }

    /// <summary>
    /// Leaving either scroll control stops the grid movement begun in OnPageControlSelect. It also
    /// clears SetPageScolling, so SetPageChanged stops moving the title highlight.
    /// </summary>
    private void OnPageControlLostFocus(OperatableItem operatableItem)
    {
        if (operatableItem.Id == 2)
        {
            SetPageGrid.HeadMoveStop();
            SetPageScolling = false;
        }
        else if (operatableItem.Id == 3)
        {
            SetPageGrid.HeadMoveStop();
            SetPageScolling = false;
        }
    }

    /// <summary>
    /// Ids 0 and 1 page the title list. Ids 2 and 3 start grid movement with HeadMoveFree false or
    /// true and mark scrolling, so SetPageChanged follows the grid until focus leaves.
    /// </summary>
    private void OnPageControlSelect(OperatableItem operatableItem)
    {
        if (operatableItem.Id == 0)
        {
            TitlePagePanel.GotoPreviousPage();
        }
        else if (operatableItem.Id == 1)
        {
            TitlePagePanel.GotoNextPage();
        }
        else if (operatableItem.Id == 2)
        {
            SetPageGrid.HeadMoveFree(false);
            SetPageScolling = true;
        }
        else if (operatableItem.Id == 3)
        {
            SetPageGrid.HeadMoveFree(true);
            SetPageScolling = true;
        }
    }

    /// <summary>
    /// Title paging buttons are shown only outside movie mode; the set paging buttons are always
    /// shown.
    /// </summary>
    public void UpdateNavigationButtons(bool HeadControl)
    {
        TitlePvrBtn.gameObject.SetActive(MovieMode? false: true);
        TitleNexBtn.gameObject.SetActive(MovieMode? false : true);
        SetPagePvrBtn.gameObject.SetActive(true);
        SetPageNexBtn.gameObject.SetActive(true);
    }

    private void OnOrderPanelItemSelected(OperatableItem operatableItem)
    {
        var orderItem = (OnlineVideoSelectSetOrderItem) operatableItem;
        // This window's own Back only passes the key on (it returns false), so the Back item leaves
        // the detail as the Back key does.
        if (orderItem.Order == OnlineVideoSelectSetOrder.Back)
        {
            OnlineVideoManager.Instance.OnBackToolItemClick();
            return;
        }

        // Picking the order already in use is ignored, so the lists and their focus are not reset.
        if (orderItem.Order != _order)
        {
            OnOrderChanged(orderItem.Order);
        }
    }

    private void OnOrderChanged(OnlineVideoSelectSetOrder order)
    {
        _order = order;

        UpdateTitlePagePanel();

        // Order panel item 0 marks ascending and item 1 every other order.
        OrderPanel.UpdateCurItem(order == OnlineVideoSelectSetOrder.Ascend ? 0 : 1);
    }

    private void UpdateTitlePagePanel()
    {
        TitlePagePanel.Reset();
        TitleDatas.Clear();
        if (_order == OnlineVideoSelectSetOrder.Ascend)
        {
            int startIndex = 0, pageIndex = 0;
            // Ranges are inclusive index pairs. With Total 45 they are 0-19, 20-39 and 40-44, with
            // Total 21 0-19 and 20-20. The last range always comes from the line after the loop, so
            // even Total 1 gets one range.
            for (; startIndex + PageSize < _videoDetail.Total; startIndex += PageSize)
            {
                int endIndex = startIndex + PageSize;
                TitleDatas.Add(new OnlineVideoSelectSetPageItemData(startIndex, endIndex - 1, pageIndex));
                ++pageIndex;
            }
            TitleDatas.Add(new OnlineVideoSelectSetPageItemData(startIndex, _videoDetail.Total - 1, pageIndex));
        }
        else if (_order == OnlineVideoSelectSetOrder.Descend)
        {
            // Descending ranges run from high to low. With Total 45 they are 44-25, 24-5 and 4-0, with
            // Total 21 20-1 and 0-0.
            int startIndex = _videoDetail.Total - 1, pageIndex = 0;
            for (; startIndex - PageSize >= 0; startIndex -= PageSize)
            {
                TitleDatas.Add(new OnlineVideoSelectSetPageItemData(startIndex, startIndex - PageSize + 1, pageIndex));
                ++pageIndex;
            }
            TitleDatas.Add(new OnlineVideoSelectSetPageItemData(startIndex, 0, pageIndex));
        }
        else
        {
            OnBackButtonClick();
        }
        TitlePagePanel.SetTotalCount(TitleDatas.Count);
        TitlePagePanel.AddData(TitleDatas.Cast<object>().ToList());
        // Episode list of zero-based indices, 0..Total-1 when ascending and Total-1..0 otherwise.
        // For example, Total 3 descending gives 2, 1, 0.
        var datas = new List<int>();
        if (_order == OnlineVideoSelectSetOrder.Ascend)
        {
            for (int i = 0; i < _videoDetail.Total; ++i)
            {
                datas.Add(i);
            }
        }
        else
        {
            for (int i = _videoDetail.Total - 1; i >= 0; --i)
            {
                datas.Add(i);
            }
        }
        FillSetPage(datas);
        // Both orders add at least one range even for Total 0, which gives 0 to -1 ascending or -1
        // to 0 descending.
        TitlePagePanel.Items[0].Select();
    }

    private void OnPageItemSelected(OperatableItem operatableItem)
    {
        var pageItem = (OnlineVideoSelectSetPageItem)operatableItem;
        OnPageChanged((OnlineVideoSelectSetPageItemData)pageItem.Data);
    }

    /// <summary>
    /// In descending order StartIndex is the highest episode of the range, which UpdateSetPageFocus
    /// maps back to a grid position.
    /// </summary>
    private void OnPageChanged(OnlineVideoSelectSetPageItemData pageData)
    {
        _pageData = pageData;
        UpdateSetPageFocus(_pageData.StartIndex);
    }

    private void UpdateSetPageFocus(int selectIndex, bool focusTitle = false)
    {
        if (_pageData == null || _order == null)
            return;
        int index = 0;
        // selectIndex is an episode number and the grid is in display order, so descending maps it
        // to Total - selectIndex - 1. For example, Total 45 and episode 44 give grid index 0.
        if (_order == OnlineVideoSelectSetOrder.Ascend)
        {
            index = selectIndex;
        }
        else
        {
            index = _videoDetail.Total - selectIndex - 1;
        }
        SetPageGrid.FocusToPageIn(index);
        if (focusTitle)
        {
            UpdateTitleFocus(selectIndex);
        }
    }

    private void SetPageChanged()
    {
        if (SetPageGrid.CurrentLineIndex == SetPageGrid.TotalItemCount - SetPageGrid.PageShowNum)
        {
            UITipBar.Instance.ShowTip("已经是最后一页啦~", 2L, null);
        }
        if (SetPageScolling && PlayerData.HeadControl)
        {
            UpdateTitleFocus(_order==OnlineVideoSelectSetOrder.Ascend ? SetPageGrid.CurrentLineIndex : SetPageGrid.TotalLineNum - 1 - SetPageGrid.CurrentLineIndex);
        }
    }

    /// <summary>
    /// Takes the first range that holds focusIndex and tests the bounds both ways, because
    /// descending ranges have StartIndex above EndIndex; equal bounds fall to the second test,
    /// which also fits. With no match it uses range 0. For example, 30 against ascending ranges
    /// 0-19 and 20-39 picks index 1.
    /// </summary>
    private void UpdateTitleFocus(int focusIndex)
    {
        int focusTitleIndex = 0;
        for (int i = 0; i < TitleDatas.Count; i++)
        {
            var titleData = TitleDatas[i];
            if (titleData.EndIndex > titleData.StartIndex)
            {
                if (focusIndex >= titleData.StartIndex && focusIndex <= titleData.EndIndex)
                {
                    focusTitleIndex = i;
                    break;
                }
            }
            else
            {
                if (focusIndex >= titleData.EndIndex && focusIndex <= titleData.StartIndex)
                {
                    focusTitleIndex = i;
                    break;
                }
            }
        }
        TitlePageGrid.FocusToPageIn(focusTitleIndex);
        // Select states are redrawn only when the chosen range differs from the stored one; each
        // item is lit when its ItemIndex equals the new index.
        if (focusTitleIndex != TitlePagePanel.SelectedItemGlobalIndex)
        {
            TitlePagePanel.SelectedItemGlobalIndex = focusTitleIndex;
            for (int i = 0; i < TitlePagePanel.Items.Count; i++)
            {
                var item = (OnlineVideoSelectSetPageItem)TitlePagePanel.Items[i];
                item.SetSelectState(item.ItemIndex == focusTitleIndex);
            }
        }
    }

    private void FillSetPage(List<int> sets)
    {
        FirstFill = true;
        SetPagePanel.Reset();
        SetPagePanel.SetTotalCount(sets.Count);

        IList<OLDetailSetItemData> pageDatas = new List<OLDetailSetItemData>();
        for (int i = 0; i < sets.Count; i++)
        {
            // The picture url uses CoopId % 500, CoopId and the one-based episode number. For
            // example, CoopId 1234 and episode index 4 give 234, 1234 and 5.
            var picUrl = string.Format("http://images.example/pvimg/{0}/{1}/{2}01/62_300*225.jpg", _videoDetail.CoopId % 500, _videoDetail.CoopId, sets[i] + 1);
            // HPictureUrl is the second url for every tile.
            var data = new OLDetailSetItemData(sets[i], picUrl, _videoDetail.HPictureUrl);
            pageDatas.Add(data);
        }
        SetPagePanel.AddData(pageDatas.Cast<object>().ToList());
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    private void OnSelectSetPanelItemSelected(OperatableItem operatableItem)
    {
        OnlineVideoManager.m_DetailOrder = false;
        var item = (OLDetailSetItem)operatableItem;
        // Tiles without a SetIndex are ignored. Otherwise the episode becomes HistoryIndex before
        // playback starts, and then a click is reported.
        if (item.SetIndex != null)
        {
            if (PlayerData.HeadControl)
            {
                // Under head control the tile's focused colour and scale are dropped first.
                item.LostFocus();
            }
            HistoryIndex = item.SetIndex;
            OnlineVideoManager.Instance.StartPlay(_videoDetail, item.SetIndex.Value, OnlineVideoManager.Instance.GetPageTypeValue());
            ReportLog(ReportLogAndroidInterface.ReportType.CLICK);
        }
    }

    /// <summary>
    /// Sends the page type, video id, name and type id as key-value pairs, adding clicktype play
    /// only for CLICK reports.
    /// </summary>
    private void ReportLog(ReportLogAndroidInterface.ReportType type)
    {
        var additions = new List<KeyValuePair<string, string>>();
        additions.Add(new KeyValuePair<string, string>("pagetype", "D_ol_detail"));
        additions.Add(new KeyValuePair<string, string>("movieid", _videoDetail.Id.ToString()));
        additions.Add(new KeyValuePair<string, string>("title", _videoDetail.Name));
        additions.Add(new KeyValuePair<string, string>("movietypeid", _videoDetail.TypeId.ToString()));
        if (type == ReportLogAndroidInterface.ReportType.CLICK)
        {
            additions.Add(new KeyValuePair<string, string>("clicktype", "play"));
        }
        Services.GlobalService.ReportLog(type, additions);
    }
}
