/*
 * Drives a paged UIScrollGrid of PageItem children from arrow and OK presses, and tracks focus as
 * a global item index (FocusedItemIndex) rather than as a child reference. Data arrives through
 * SetTotalCount, InitData or AddData, and the grid then calls InitItemCallBack to build each child
 * and connect its focus and select callbacks back to this panel. Each arrow handler moves the
 * focus by one index or by maxPerLine and scrolls the grid when the focus leaves the visible
 * lines. When fewer than two pages of loaded data remain and more items exist, it asks for data
 * through NotifyGetData. At the edges it hands selection to a neighbouring panel or shows a tip.
 * CheckPress rate-limits the paging methods and most arrow paths, and Focus does its work after a
 * short coroutine delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PathologicalGames;

[RequireComponent(typeof(UIScrollGrid))]
public class PageControllerPanel : OperatablePanel, IPagePanel
{
    /// <summary>
    /// Template that InitItemCallBack spawns or clones once per grid child; it must carry a
    /// PageItem component, which the callback reads straight after creating it.
    /// </summary>
    public GameObject ItemPrefab;
    /// <summary>
    /// Raised when the focus or page gets within two pages of the end of loaded data (DataCount)
    /// while TotalItemCount says more items exist.
    /// </summary>
    public Action NotifyGetData;

    /// <summary>
    /// Called when Right is pressed on the last item in vertical arrangement, and by
    /// MoveToNextPanel when no NextPanel is set.
    /// </summary>
    public Action SelectRightPanelCall = null;
    public Action SelectUpPanelCall = null;
    public Action SelectDownPanelCall = null;
    public Action SelectParentPanelCall = null;
    public Action PageChanged = null;
    /// <summary>
    /// Receives (TotalLineNum, line index) after a page turn or after focus moves up or down.
    /// </summary>
    public Action<int, int> PageNumChanged;
    /// <summary>
    /// Receives the last scroll position: for vertical scrolling the highest start line a full page
    /// can reach, otherwise the last page index.
    /// </summary>
    public Action<int> InitCallback;
    public UIScrollGrid grid;
    /// <summary>
    /// Panel that takes selection when Down is pressed at the bottom edge of the grid.
    /// </summary>
    public OperatablePanel DownPanel;
    private long lastPressTime;
    /// <summary>
    /// Gap required between two presses that CheckPress accepts, in the units DateUtil.getTimeStamp
    /// returns.
    /// </summary>
    public long pressTime = 330;

    #region 属性

    public override List<OperatableItem> Items
    {
        get
        {
            // Holds only children that currently exist, because null children are skipped; the
            // list can be shorter than TotalItemCount, and its positions need not match global
            // indices.
            var itemList = new List<OperatableItem>();
            for (var i = 0; i < grid.TotalItemCount ;i++)
            {
                OperatableItem item = grid.GetChildByIndex<PageItem>(i);
                if (item != null)
                {
                    itemList.Add(item);
                }
            }
            return itemList;
        }
    }

    public virtual int TotalItemCount
    {
        get
        {
            return grid.TotalItemCount;
        }
    }

    public virtual int CurrentPageIndex
    {
        get
        {
            return grid.CurrPageNum;
        }
    }

    public virtual int CurrentPageIndexCeil
    {
        get
        {
            // Example: CurrentLineIndex 3, maxPerLine 4, PageShowNum 8 gives ceil(12 / 8) = 2.
            return Mathf.CeilToInt((float)grid.CurrentLineIndex * grid.maxPerLine / grid.PageShowNum);
        }
    }

    public virtual int PageCount
    {
        get
        {
            return grid.PageCount;
        }
    }

    public virtual int LineCount
    {
        get
        {
            return grid.TotalLineNum;
        }
    }

    public virtual int CurrentIndex
    {
        get 
        {
            // Line index for vertical scrolling and page number otherwise; IsFirstPage and
            // IsLastPage use the same split.
            if (grid.scrollType == UIScrollGrid.ScrollType.Vertical)
            {
                return grid.CurrentLineIndex;
            }
            else
            {
                return grid.CurrPageNum;
            }
        }
    }

    public virtual int CurrentItemIndex
    {
        get 
        {
            return grid.CurrentStartItem;
        }
    }

    public bool IsFirstPage
    {
        get
        {
            if (grid.scrollType == UIScrollGrid.ScrollType.Vertical)
            {
                return grid.CurrentLineIndex == 0;
            }
            else
            {
                return grid.CurrPageNum == 0;
            }
        }
    }

    public bool IsLastPage
    {
        get
        {
            if (grid.scrollType == UIScrollGrid.ScrollType.Vertical)
            {
                // For vertical scrolling this is true only when the current top line is the last
                // line itself.
                return grid.CurrentLineIndex == grid.TotalLineNum - 1;
            }
            else
            {
                return grid.CurrPageNum == grid.PageCount - 1;
            }
        }
    }

    #endregion

    public int? SelectedItemGlobalIndex { get; set; }

    protected override void Awake()
    {
        if (grid == null)
        {
            // RequireComponent guarantees a UIScrollGrid on this GameObject, so this fallback
            // always finds one.
            grid = transform.GetComponent<UIScrollGrid>();
        }
        // With no focus at start, the first arrow press takes the no-focus branch; for example,
        // Right hands selection to the next panel.
        FocusedItemIndex = null;
        grid.PageChanged = NotifyPageChanged;
        grid.DestoryCallBack = DestoryItemCallBack;
        // Starting the timer now makes CheckPress reject presses made within pressTime of Awake.
        lastPressTime = DateUtil.getTimeStamp();
    }

    public virtual void Reset()
    {
        grid.ClearAllChild();
    }

    public virtual void SetTotalCount(int count)
    {
        if (!FocusedItemIndex.HasValue)
        {
            FocusedItemIndex = 0;
        }
        // Both branches leave LastFocusedItemIndex at 0, so a later SetSelected(true) starts from
        // item 0 clamped into the visible page.
        if (LastFocusedItemIndex == null || LastFocusedItemIndex != 0)
        {
            LastFocusedItemIndex = 0;
        }
        
        // No data list is passed here; InitItemCallBack skips SetData when data is null, and
        // AddData can fill the items later.
        grid.InitGrid(InitItemCallBack, count);
        grid.PageChanged = NotifyPageChanged;
        grid.DestoryCallBack = DestoryItemCallBack;
        if (InitCallback != null)
        {
            if (grid.scrollType == UIScrollGrid.ScrollType.Vertical)
            {
                // Example: 10 lines, PageShowNum 8 and maxPerLine 4 give 10 - 2 = 8.
                InitCallback(grid.TotalLineNum - grid.PageShowNum / grid.maxPerLine);
            }
            else
            {
                InitCallback(grid.PageCount - 1);
            }
           
        }
    }

    public void AddData(List<object> data)
    {
        // The data is appended first so that GetIndexByData can resolve each item; items whose
        // child is not built come back null and are skipped.
        grid.AddGridData(data);
        int index;
        PageItem item;
        foreach(var d in data)
        {
            index = grid.GetIndexByData(d);
            item = grid.GetChildByIndex<PageItem>(index);
            if (item != null)
            {
                item.SetData(d);
            }
        }
    }

    public void RemoveData(List<object> data)
    {
        grid.RemoveChilds(data);
        // Removing items changes the line and page counts, so InitCallback is sent the new last
        // position.
        NotifyInit();
    }

    public void InitData(List<object> datas)
    {
        Reset();

        // Clearing the last focus makes the next SetSelected(true) fall back to the first item of
        // the current line.
        LastFocusedItemIndex = null;
        grid.InitGrid(datas, InitItemCallBack);
        NotifyInit();
    }

    private void NotifyInit()
    {
        // Same computation as the end of SetTotalCount, used after InitData and RemoveData.
        if (InitCallback != null)
        {
            if (grid.scrollType == UIScrollGrid.ScrollType.Vertical)
            {
                InitCallback(grid.TotalLineNum - grid.PageShowNum / grid.maxPerLine);
            }
            else
            {
                InitCallback(grid.PageCount - 1);
            }

        }
    }

    /// <summary>
    /// 初始化Item
    /// </summary>
    /// <param name="data"></param>
    /// <param name="index"></param>
    /// <returns></returns>
    private Transform InitItemCallBack(object data, int index)
    {
        Transform item;
        // Pooling needs both the grid's UsePool flag and a registered GridItem pool; otherwise a
        // fresh copy of the prefab is made each time.
        if (grid.UsePool && PoolManager.Pools.ContainsKey("GridItem"))
        {
            item = PoolManager.Pools["GridItem"].Spawn(ItemPrefab.transform, Vector3.zero, Quaternion.identity, transform);
        }
        else 
        {
            item = ((GameObject)Instantiate(ItemPrefab)).transform;
        }

        PageItem gridBtn = item.GetComponent<PageItem>();
        // The index is the grid position this child represents, which GetChildByIndex later
        // resolves.
        gridBtn.Initialize(index);
        if (data != null)
            gridBtn.SetData(data);
        // Each child reports focus and selection changes back to this panel's handlers.
        gridBtn.GotFocuseCallback = OnItemGotFocus;
        gridBtn.LostFocusCallback = OnItemLostFocus;
        gridBtn.SelectCallback =  OnItemSelected;
        gridBtn.DeSelectCallback = OnItemDeSelected;
        return item;
    }

    public virtual void GotoNextPage()
    {
        if (!CheckPress())
        {
            return;
        }
        Debug.LogWarning("itemNo:" + grid.CurrentStartItem + grid.PageShowNum + ", totalCount:" + grid.TotalItemCount);
        // The page already reaches the last item. Example: start 16 + PageShowNum 8 >= 24 items,
        // so no page turn happens.
        if (grid.CurrentStartItem + grid.PageShowNum >= grid.TotalItemCount)
        {
            // The tip is shown only when there is more than one page.
            if (grid.PageCount > 1){
                UITipBar.Instance.ShowTip("已经是最后一页啦~", 2);
            }
            return;
        }

        grid.NextPage();
        if (PageNumChanged != null)
        {
            PageNumChanged(grid.TotalLineNum, grid.CurrentLineIndex);
        }
        // Example: start 8, PageShowNum 8, DataCount 20, TotalItemCount 50 gives 8 + 16 > 20 and
        // 50 > 20, so more data is requested.
        if (grid.CurrentStartItem + grid.PageShowNum * 2 > grid.DataCount && grid.TotalItemCount > grid.DataCount)
        {
            if (NotifyGetData != null)
            {
                NotifyGetData();
            }
        }
    }

    public virtual void GotoPreviousPage()
    {
        if (!CheckPress())
        {
            return;
        }
        // The first-page test uses CurrentLineIndex for both scroll types.
        if (grid.CurrentLineIndex == 0)
        {
            if (grid.PageCount > 1)
            {
                UITipBar.Instance.ShowTip("已经是第一页啦~", 2);
            }
            return;
        }
        grid.PreviousPage();
        if (PageNumChanged != null)
        {
            PageNumChanged(grid.TotalLineNum, grid.CurrentLineIndex);
        }
         
    }

    #region 按键响应

    public override void OnLeftButtonClick()
    {
        // Left is ignored while the grid scrolls, while the panel is not selected, or when no item
        // has focus.
        if (grid.IsScroll || !Selected)
        {
            return;
        }

        if (!FocusedItemIndex.HasValue)
        {
            return;
        }
        var tempIndex = (int)FocusedItemIndex;
        // Horizontal arrangement steps within a row, stops at the first column and is not
        // throttled; vertical arrangement is throttled and may page back.
        if (grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            if (FocusedItemIndex % grid.maxPerLine == 0)
            {
                return;
            }
        }
        else
        {
            if (!CheckPress()) {
                return;
            }
            int row = tempIndex / grid.maxPerLine;
            if (row == 0)
            {
                if (grid.PageCount > 1)
                {
                    UITipBar.Instance.ShowTip("已经是第一页啦~", 2);
                }
                return;
            }
            // When focus is on the current top line, the grid scrolls back and focus jumps back by
            // maxPerLine instead of 1, clamped at 0.
            if (row == grid.CurrentLineIndex)
            {
                grid.PreviousPage();
                LastFocusedItemIndex = tempIndex;
                FocusedItemIndex = Mathf.Max(0, tempIndex - grid.maxPerLine);
                SetItemFocusByIndex(tempIndex, false);
                SetItemFocusByIndex(Mathf.Max(0, tempIndex - grid.maxPerLine), true);
                return;
            }
        }
        // In every other case focus steps to the previous global index.
        if (FocusedItemIndex.HasValue)
        {
            LastFocusedItemIndex = tempIndex;
            FocusedItemIndex = tempIndex - 1;
            SetItemFocusByIndex(tempIndex, false);
            SetItemFocusByIndex(tempIndex - 1, true);
        }
    }

    public override void OnRightButtonClick()
    {
        if (grid.IsScroll || !Selected)
        {
            return;
        }

        // With no focus, Right passes selection on instead of moving focus.
        if (!FocusedItemIndex.HasValue)
        {
            MoveToNextPanel();
            return;
        }

        if (grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // Example with maxPerLine 4: index 3 or 7 ends a row, and the last item always counts;
            // the != 0 test keeps index 0 from counting when maxPerLine is 1.
            if (FocusedItemIndex == grid.TotalItemCount - 1 || (FocusedItemIndex != 0 && (FocusedItemIndex + 1) % grid.maxPerLine == 0))
            {
                MoveToNextPanel();
                return;
            }
        }
        else
        {
            if (!CheckPress())
            {
                return;
            }
            
            if (FocusedItemIndex < grid.TotalItemCount - 1)
            {
                // Example: PageShowNum 8 and maxPerLine 4 give 1, so focus at CurrentStartItem + 1
                // turns the page and moves by maxPerLine, clamped to the last item.
                if ((FocusedItemIndex - grid.CurrentStartItem) == (grid.PageShowNum / grid.maxPerLine - 1))
                {
                    grid.NextPage();
                    if (FocusedItemIndex + grid.PageShowNum * 2 > grid.DataCount && grid.TotalItemCount > grid.DataCount)
                    {
                        if (NotifyGetData != null)
                        {
                            NotifyGetData();
                        }
                    }
                    int tempIndex = (int)FocusedItemIndex;
                    LastFocusedItemIndex = tempIndex;
                    FocusedItemIndex = Mathf.Min(tempIndex + grid.maxPerLine, grid.TotalItemCount - 1);
                    SetItemFocusByIndex(tempIndex, false);
                    SetItemFocusByIndex(Mathf.Min(tempIndex + grid.maxPerLine, grid.TotalItemCount - 1), true);
                    return;
                }
            }
            else
            {
                // On the last item, the right-panel callback takes priority over the last-page
                // tip.
                if (SelectRightPanelCall != null)
                {
                    SelectRightPanelCall();
                    return;
                }
                else
                {
                    if (grid.PageCount > 1){
                        UITipBar.Instance.ShowTip("已经是最后一页啦~", 2);
                    }
                }
                return;
            }
        }
        // Default step: focus moves one index forward, and the child there, if built, gets the
        // highlight.
        int index = (int)FocusedItemIndex;
        LastFocusedItemIndex = index;
        FocusedItemIndex = index + 1;
        SetItemFocusByIndex(index, false);
        SetItemFocusByIndex(index + 1, true);
    }

    public override void OnDownButtonClick()
    {
        // An empty grid, an unselected panel, a scroll in progress or a throttled press all end
        // the handler here.
        if (grid.TotalItemCount == 0)
        {
            return;
        }
        if (!Selected || grid.IsScroll)
        {
            return;
        }
        if (!CheckPress())
        {
            return;
        }

        if (!FocusedItemIndex.HasValue)
        {
            // NextPanel and SelectDownPanelCall are not exclusive; both run when both are set.
            if (NextPanel != null)
            {
                SetSelected(false);
                NextPanel.SetSelected(true);
            }
            if (SelectDownPanelCall != null)
            {
                SelectDownPanelCall();
            }
            return;
        }
        else
        {
            var tempIndex = (int)FocusedItemIndex;
            var row = (int)FocusedItemIndex / grid.maxPerLine;
            // Bottom edge: the last line, or in vertical arrangement the last slot of a group of
            // maxPerLine items.
            if (row >= grid.TotalLineNum -1 
                || (grid.arrangement == UIGrid.Arrangement.Vertical && tempIndex % grid.maxPerLine == grid.maxPerLine - 1))
            {
                if (DownPanel != null)
                {
                    SetSelected(false);
                    DownPanel.SetSelected(true);
                }
                else if (grid.arrangement == UIGrid.Arrangement.Horizontal && grid.PageCount > 1)
                {
                    UITipBar.Instance.ShowTip("已经是最后一页啦~", 2);
                }
                if (SelectDownPanelCall != null)
                {
                    SelectDownPanelCall();
                }
                return;
            }
            else if (row == grid.CurrentLineIndex)
            {

            }
            else if (row == grid.CurrentLineIndex + grid.PageShowNum / grid.maxPerLine - 1)
            {
                grid.NextLine(1);
                if (FocusedItemIndex + grid.PageShowNum * 2 > grid.DataCount && grid.TotalItemCount > grid.DataCount)
                {
                    if (NotifyGetData != null)
                    {
                        NotifyGetData();
                    }
                }
            }
            if (PageNumChanged != null)
            {
                // Reports the line of the new focus, after it is clamped to the last item.
                PageNumChanged(grid.TotalLineNum, Mathf.Min(tempIndex + grid.maxPerLine, grid.TotalItemCount - 1) / grid.maxPerLine);
            }
            LastFocusedItemIndex = tempIndex;
            // Example: index 9, maxPerLine 4, 11 items gives min(13, 10) = 10.
            FocusedItemIndex = Mathf.Min(tempIndex + grid.maxPerLine, grid.TotalItemCount - 1);
            SetItemFocusByIndex(tempIndex, false);
            SetItemFocusByIndex(Mathf.Min(tempIndex + grid.maxPerLine, grid.TotalItemCount - 1), true);
        }
    }

    public override void OnUpButtonClick()
    {
        // The throttle runs before the Selected check, so a press on an unselected panel still
        // restarts the delay.
        if (!CheckPress())
        {
            return;
        }
        if (!Selected || grid.IsScroll)
        {
            return;
        }
        if (!FocusedItemIndex.HasValue)
        {
            MoveToPreviousPanel();
            return;
        }
        var tempIndex = (int)FocusedItemIndex;
        var row = tempIndex / grid.maxPerLine;
        // Top edge: row 0, or in vertical arrangement the first slot of a group; selection goes to
        // the previous panel.
        if (row == 0 || (grid.arrangement == UIGrid.Arrangement.Vertical && tempIndex %grid.maxPerLine == 0))
        {
            if (grid.arrangement == UIGrid.Arrangement.Horizontal &&  PreviousPanel == null && grid.PageCount > 1){
                UITipBar.Instance.ShowTip("已经是第一页啦~", 2);
            }
            MoveToPreviousPanel();
            return;
        }
        else if (row == grid.CurrentLineIndex)
        {
            // Focus is on the top visible line, so the grid scrolls back one line before the focus
            // moves up.
            grid.PreviousLine(-1);
        }
        if (PageNumChanged != null)
        {
            PageNumChanged(grid.TotalLineNum, Mathf.Max(tempIndex - grid.maxPerLine, 0) / grid.maxPerLine);
        }
        LastFocusedItemIndex = tempIndex;
        // Moves up by maxPerLine, clamped at 0; for example, index 2 with maxPerLine 4 goes to 0.
        FocusedItemIndex = Mathf.Max(tempIndex - grid.maxPerLine, 0);
        SetItemFocusByIndex(tempIndex, false);
        SetItemFocusByIndex(Mathf.Max(tempIndex - grid.maxPerLine, 0), true);
    }

    public override void OnOkButtonClick()
    {
        if (grid.IsScroll || !Selected || !FocusedItemIndex.HasValue)
        {
            return;
        }
        // Selects the focused child; if that child is not built, only a warning is logged.
        var gi = grid.GetChildByIndex<PageItem>((int)FocusedItemIndex);
        if (gi != null)
        {
            gi.Select();
        }
        else
        {
            Debug.LogWarning("OnOkButtonClick item is null");
        }
    }

    #endregion

    #region Focus

    public void Focus(int index, bool checkSelect = false)
    {
        // Accepts indices 0 to TotalItemCount-1. With checkSelect true the item is highlighted
        // only if the panel is already selected; with false the panel is also marked selected.
        if (index < 0 || index >= TotalItemCount)
        {
            return;
        }
        StartCoroutine(DelayFocus(index, checkSelect));
    }

    public void Focus(int pageIndex, int focusIndex)
    {
        // focusIndex may equal TotalItemCount, one past the last item, while -1 is rejected, so
        // this path always passes UpdateFocus an explicit focusIndex.
        if (pageIndex < 0 || pageIndex >= TotalItemCount
            || focusIndex < 0 || focusIndex > TotalItemCount)
        {
            return;
        }
        StartCoroutine(DelayFocus(pageIndex, focusIndex));
    }

    private IEnumerator DelayFocus(int index, int focusIndex)
    {
        // Both overloads wait 0.2 seconds before changing focus.
        yield return new WaitForSeconds(0.2f);
        UpdateFocus(index, focusIndex);        
    }

    private IEnumerator DelayFocus(int index, bool checkSelect)
    {
        yield return new WaitForSeconds(0.2f);
        UpdateFocus(index, checkSelect ? index : -1);
    }

    /// <summary>
    /// Removes the old highlight, stores the focus (the page index itself when focusIndex is -1),
    /// and scrolls the grid only for an index past the first line.
    /// </summary>
    private void UpdateFocus(int pageIndex, int focusIndex = -1)
    {
        if (FocusedItemIndex != null)
        {
            var lastFocusIndex = (int)FocusedItemIndex;
            SetItemFocusByIndex(lastFocusIndex, false);
        }
        // -1 focuses the page index itself, so a focus index is always held afterwards.
        FocusedItemIndex = focusIndex != -1 ? focusIndex : pageIndex;
        if (pageIndex >= grid.maxPerLine)
        {
            grid.Focus(pageIndex);
        }
        if (focusIndex != -1)
        {
            if (!PlayerData.HeadControl && Selected)
            {
                SetItemFocusByIndex(focusIndex, true);
            }
        }
        else
        {
            if (!PlayerData.HeadControl)
            {
                SetItemFocusByIndex(pageIndex, true);
            }
            Selected = true; //如果被focus标记为选中 。多线路选择由于是nav setselect，无冲突
        }
    }

    #endregion

    #region 动作响应

    protected override void MoveToPreviousPanel()
    {
        // Both the previous panel and the up callback run when both are set, and this panel is
        // deselected first in each case.
        if (PreviousPanel != null)
        {
            SetSelected(false);
            PreviousPanel.SetSelected(true);
        }
        if (SelectUpPanelCall != null)
        {
            SetSelected(false);
            SelectUpPanelCall();
        }
    }

    protected override void MoveToNextPanel()
    {
        // NextPanel takes priority over the callback, and its PreviousPanel is set to this panel
        // so selection can return here.
        if (NextPanel != null)
        {
            SetSelected(false);
            NextPanel.SetSelected(true);
            NextPanel.PreviousPanel = this;
        }
        else if (SelectRightPanelCall != null)
        {
            SetSelected(false);
            SelectRightPanelCall();
        }
    }

    /// <summary>
    /// 通知页面改变
    /// </summary>
    protected virtual void NotifyPageChanged()
    {
        // Forwards the grid's page-change callback, which Awake and SetTotalCount connect.
        if (PageChanged != null)
        {
            PageChanged();
        }
    }

    protected void DestoryItemCallBack(Transform item, int index)
    {
        if (item == null)
        {
            return;
        }
        // Called by the grid when it releases a child; clearing the data means a pooled item
        // spawned again starts without its old payload.
        var pageItem = item.GetComponent<PageItem>();
        pageItem.ClearData();
    }

    #endregion

    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        base.OnItemSelected(operatableItem);
    }

    protected override void OnItemsChanged()
    {
        // Expects FocusedItemIndex to be set, because the int cast throws when it is null.
        PageItem item = grid.GetChildByIndex<PageItem>((int)FocusedItemIndex);
        if (item != null)
        {
            item.SetSelectedStatus();
        }
    }

    protected override void OnItemGotFocus(OperatableItem operatableItem)
    {
        if (ItemGotFocus != null)
        {
            ItemGotFocus(operatableItem);
        }
    }

    protected override void OnItemLostFocus(OperatableItem operatableItem)
    {
        var index = ((PageItem)operatableItem).GlobalIndex;

        if (ItemLostFocus != null)
        {
            ItemLostFocus(operatableItem);
        }
    }

    /// <summary>
    /// Empty override: deselecting an item causes no action in this panel.
    /// </summary>
    protected override void OnItemDeSelected(OperatableItem operatableItem)
    {
    }

    public override void SetSelected(bool selected)
    {
        Selected = selected;
        if (!Selected)
        {
            // On deselect, the focused child loses its highlight and its GlobalIndex is kept as
            // LastFocusedItemIndex; FocusedItemIndex itself stays unchanged.
            if (FocusedItemIndex.HasValue)
            {
                var gi = grid.GetChildByIndex<PageItem>((int)FocusedItemIndex);
                if (gi != null)
                {
                    gi.LostFocus();
                    LastFocusedItemIndex = gi.GlobalIndex;
                    return;
                }
            }
        }
        else
        {
            // Without a Bluetooth input connection, Selected is set but no item gets focus.
            if (!PTInputManager.isConnectBlueTooth)
            {
                return;
            }
            if (grid.TotalItemCount > 0)
            {
                if (LastFocusedItemIndex == null)
                {
                    LastFocusedItemIndex = grid.CurrentLineIndex * grid.maxPerLine; //当前页
                }
                var index = Mathf.Clamp((int)LastFocusedItemIndex, grid.CurrentLineIndex * grid.maxPerLine,
                    Mathf.Min(grid.TotalItemCount - 1, grid.CurrentLineIndex * grid.maxPerLine + grid.PageShowNum - 1));
                PageItem gi = grid.GetChildByIndex<PageItem>(index);
                if (gi != null)
                {
                    FocusedItemIndex = index;
                    gi.GotFocus();
                }
                else
                {
                    Debug.LogWarning("Grid Item is null, index:" + index);
                }
            }
        }
    }

    /// <summary>
    /// 设置fucused状态
    /// </summary>
    /// <param name="index"></param>
    /// <param name="flag"></param>
    private void SetItemFocusByIndex(int index, bool flag)
    {
        // Any index for which GetChildByIndex returns null, such as -1, is silently ignored.
        PageItem item = grid.GetChildByIndex<PageItem>(index);
        if (item != null)
        {
            if (flag)
                item.GotFocus();
            else
                item.LostFocus();
        }
    }

    #region 限制按键

    protected bool CheckPress()
    {
        // Accepts a press only when the panel is active and has items and data, and more than
        // pressTime has passed since the last accepted press; a rejected press does not move
        // lastPressTime.
        if (!gameObject.activeInHierarchy)
        {
            return false;
        }
        if (grid == null || grid.TotalItemCount == 0 || grid.DataCount == 0)
        {
            return false;
        }
        if (lastPressTime == 0 || lastPressTime + pressTime < DateUtil.getTimeStamp())
        {
            lastPressTime = DateUtil.getTimeStamp();
            return true;
        }
        return false;
    }
    #endregion
}
