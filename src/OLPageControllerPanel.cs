/*
 * Drives a paged UIScrollGrid of PageItem children from directional button presses. It keeps a
 * focused item index, scrolls the grid when focus moves past the visible page, and hands selection
 * to neighbouring panels or callbacks at the grid's edges. Data enters through SetTotalCount,
 * InitData or AddData, which build children through InitItemCallBack, and InitCallback reports a
 * final page or line index after each rebuild. FocusedItemIndex and LastFocusedItemIndex are state
 * shared by every handler. CheckPress throttles most presses through lastPressTime, and page moves
 * request more data through NotifyGetData once the loaded count runs short.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

[RequireComponent(typeof(UIScrollGrid))]
public class OLPageControllerPanel : OperatablePanel, IPagePanel
{
    public GameObject ItemPrefab;
    public Action NotifyGetData;
    public Action SelectRightPanelCall;
    public Action SelectUpPanelCall;
    public Action SelectDownPanelCall;
    public Action SelectParentPanelCall;

    public Action PageChanged;
    public Action<int, int> PageNumChanged;
    public Action<int> InitCallback;

    public OperatablePanel DownPanel;
    public UIScrollGrid grid;
    /// <summary>
    /// Zero means no press has been accepted yet, so CheckPress accepts the first one
    /// unconditionally.
    /// </summary>
    long lastPressTime = 0;

    /// <summary>
    /// Minimum gap between accepted presses, in the units returned by DateUtil.getTimeStamp.
    /// </summary>
    public long pressTime = 330;


    public override List<OperatableItem> Items
    {
        get
        {
            // A new list is built on every read, and indices whose child is not currently spawned
            // are skipped, so the result can be shorter than TotalItemCount.
            var data = new List<OperatableItem>();
            for (int i = 0, imax = grid.TotalItemCount; i < imax; i++)
            {
                OperatableItem item = grid.GetChildByIndex<PageItem>(i);
                if (item != null)
                {
                    data.Add(item);
                }
            }
            return data;
        }
    }

    public int TotalItemCount { get { return grid.TotalItemCount; } }

    public int CurrentPageIndex { get { return grid.CurrPageNum; } }

    public int CurrentPageIndexCeil {
        get { 
            return Mathf.CeilToInt((float)grid.CurrentLineIndex * grid.maxPerLine / grid.PageShowNum);
        }
    }

    public int PageCount { get { return grid.PageCount; } }

    public int LineCount { get { return grid.TotalLineNum; } }

    public int CurrentIndex { 
        get { 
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

    public int CurrentItemIndex { get { return grid.CurrentStartItem; } }

    public bool IsFirstPage { 
        get { 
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

    public bool IsLastPage { 
        get { 
            if (grid.scrollType == UIScrollGrid.ScrollType.Vertical)
            {
                // In vertical mode the last page means the last line, so TotalLineNum 5 is true at
                // line index 4.
                return grid.CurrentLineIndex == grid.TotalLineNum - 1;
            }
            else
            {
                return grid.CurrPageNum == grid.PageCount - 1;
            }
        } 
    }

    public int? SelectedItemGlobalIndex { get; set; }


    protected override void Awake()
    {
        // Falls back to the UIScrollGrid that RequireComponent guarantees on this object.
        if (grid == null)
        {
            grid = transform.GetComponent<UIScrollGrid>();
        }
        FocusedItemIndex = null;
        grid.PageChanged = NotifyPageChanged;
        grid.DestoryCallBack = DestoryItemCallBack;
    }

    public void Reset()
    {
        grid.ClearAllChild();
    }

    public void SetTotalCount(int count)
    {
        // Focus defaults to item 0 only when none is set, while LastFocusedItemIndex always ends
        // at 0.
        if (FocusedItemIndex == null)
            FocusedItemIndex = 0;
        if (LastFocusedItemIndex == null || LastFocusedItemIndex != 0)
            LastFocusedItemIndex = 0;
        grid.InitGrid(InitItemCallBack, count);
        // The grid callbacks are assigned again after InitGrid, so they stay wired to this panel
        // after the rebuild.
        grid.PageChanged = NotifyPageChanged;
        grid.DestoryCallBack = DestoryItemCallBack;
        if (InitCallback != null)
        {
            // Vertical reports total lines minus lines per page, so 10 lines with PageShowNum 8
            // and maxPerLine 4 gives 10 - 2 = 8. Horizontal reports the last page index.
            if(grid.scrollType == UIScrollGrid.ScrollType.Vertical)
                InitCallback(grid.TotalLineNum - grid.PageShowNum / grid.maxPerLine);
            else
                InitCallback(grid.PageCount - 1);
        }
    }

    public void AddData(List<object> data)
    {
        grid.AddGridData(data);

        // The grid stores the data first, then each datum is pushed into its child if that child
        // is currently spawned, looked up through GetIndexByData.
        foreach (var o in data)
        {
            var index = grid.GetIndexByData(o);
            var item = grid.GetChildByIndex<PageItem>(index);
            if (item != null)
            {
                item.SetData(o);
            }
        }
    }

    public void RemoveData(List<object> data)
    {
        grid.RemoveChilds(data);
        NotifyInit();
    }

    public void InitData(List<object> datas)
    {
        // Clears the children and forgets the last focus before rebuilding, so SetSelected later
        // falls back to the first item of the current line.
        Reset();
        LastFocusedItemIndex = null;
        grid.InitGrid(datas, InitItemCallBack);
        NotifyInit();
    }

    void NotifyInit()
    {
        if (InitCallback != null)
        {
            if(grid.scrollType == UIScrollGrid.ScrollType.Vertical)
                InitCallback(grid.TotalLineNum - grid.PageShowNum / grid.maxPerLine);
            else
                InitCallback(grid.PageCount - 1);
        }
    }

    Transform InitItemCallBack(object data, int index)
    {
        Transform item;
        // Items come from the "GridItem" pool only when the grid uses pooling and that pool is
        // registered; otherwise the prefab is instantiated.
        if(grid.UsePool && PoolManager.Pools.ContainsKey("GridItem")){
            item = PoolManager.Pools["GridItem"].Spawn(ItemPrefab.transform, Vector3.zero,Quaternion.identity, transform);
        }else{
            item = ((GameObject)Instantiate(ItemPrefab)).transform;
        }
        var itemScript = item.GetComponent<PageItem>();
        itemScript.Initialize(index);
        // Null data still yields an indexed item, which is left without content until SetData is
        // called.
        if (data != null)
            itemScript.SetData(data);
        // Routes each item's focus and selection events back into this panel's handlers.
        itemScript.GotFocuseCallback = OnItemGotFocus;
        itemScript.LostFocusCallback = OnItemLostFocus;
        itemScript.SelectCallback = OnItemSelected;
        itemScript.DeSelectCallback = OnItemDeSelected;

        return item;
    }

    public void GotoNextPage()
    {
        if (!CheckPress())
        {
            return;
        }
        Debug.LogWarning("itemNo:"+grid.CurrentStartItem+grid.PageShowNum+", totalCount:"+grid.TotalItemCount);
        // When one more page would reach the total, there is no scrolling; a tip appears only when
        // there is more than one page, and control is offered to the panel below.
        if (grid.CurrentStartItem + grid.PageShowNum >= grid.TotalItemCount)
        {
            if (grid.PageCount > 1)
            {
                UITipBar.Instance.ShowTip("已经是最后一页啦~", 2);
            }
            if (SelectDownPanelCall != null)
                SelectDownPanelCall();
            return;
        }

        grid.NextPage();

        if (PageNumChanged != null)
        {
            PageNumChanged(grid.TotalLineNum, grid.CurrentLineIndex);
        }

        // Prefetch rule: more data is requested when two pages past the start item exceed the
        // loaded DataCount and the total is still larger. Example: start 16, PageShowNum 8,
        // DataCount 30 gives 32 > 30.
        if (grid.CurrentStartItem + grid.PageShowNum * 2 > grid.DataCount && grid.TotalItemCount > grid.DataCount)
        {
            if (NotifyGetData != null)
                NotifyGetData();
        }  
    }

    public void GotoPreviousPage()
    {
        if (!CheckPress())
        {
            return;
        }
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

    public override void OnLeftButtonClick()
    {
        // Presses are ignored while the grid is still scrolling or the panel is not selected.
        if (grid.IsScroll || !Selected)
        {
            return;
        }
        if (FocusedItemIndex == null)
        {
            return;
        }

        var index = FocusedItemIndex.Value;

        if (grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // In horizontal arrangement the leftmost column (index % maxPerLine == 0) is a hard
            // stop.
            if (index % grid.maxPerLine == 0)
            {
                return;
            }
        }
        else
        {
            if (!CheckPress())
            {
                return;
            }

            var line = index / grid.maxPerLine;
            if (line == 0)
            {
                if (grid.PageCount > 1)
                {
                    UITipBar.Instance.ShowTip("已经是第一页啦~", 2);
                }
                return;
            }
            if (line == grid.CurrentLineIndex)
            {
                //如果前移的话需要翻页
                //只是移动一行的高度
                grid.PreviousPage();
                LastFocusedItemIndex = index;
                FocusedItemIndex = Mathf.Max(0, index - grid.maxPerLine);

                SetItemFocusByIndex(index, false);
                SetItemFocusByIndex(Mathf.Max(0, index - grid.maxPerLine), true);

                return;
            }
        }

        // Default step: focus moves one index back, and the old item loses focus before the new
        // one gains it.
        if (FocusedItemIndex != null)
        {
            LastFocusedItemIndex = index;
            FocusedItemIndex = index - 1;

            SetItemFocusByIndex(index, false);
            SetItemFocusByIndex(index - 1, true);
        }
    }

    public override void OnRightButtonClick()
    {
        if (grid.IsScroll || !Selected)
        {
            return;
        }

        // With no focused item, right leaves this panel.
        if (FocusedItemIndex == null)
        {
            MoveToNextPanel();
            return;
        }

        if (grid.arrangement == UIGrid.Arrangement.Horizontal)
        {
            // Example with maxPerLine 4: index 3 gives (3 + 1) % 4 == 0, so focus leaves. The != 0
            // test keeps index 0 from leaving when maxPerLine is 1.
            if (FocusedItemIndex == grid.TotalItemCount - 1 || 
                (FocusedItemIndex != 0 && (FocusedItemIndex.Value + 1) % grid.maxPerLine == 0))
            {
                //横向下只到最右边就转到其他panel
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
            
            var currRow = FocusedItemIndex.Value / grid.maxPerLine;

            if (FocusedItemIndex.Value < grid.TotalItemCount - 1)
            {
                // The offset from the current start item is compared with lines per page minus
                // one. With PageShowNum 8 and maxPerLine 4 that is 1, so the grid scrolls and
                // focus jumps a full line, clamped to the last item.
                if (FocusedItemIndex - grid.CurrentStartItem == grid.PageShowNum / grid.maxPerLine - 1)
                {
                    //当前位置为一页最下/右的时候，整体下移一行
                    grid.NextPage();
                    if (FocusedItemIndex + grid.PageShowNum * 2 > grid.DataCount && grid.TotalItemCount > grid.DataCount)
                    {
                        if (NotifyGetData != null)
                            NotifyGetData();
                    }  

                    var index = FocusedItemIndex.Value;

                    LastFocusedItemIndex = index;
                    FocusedItemIndex = Mathf.Min(index + grid.maxPerLine, grid.TotalItemCount - 1);

                    SetItemFocusByIndex(index, false);
                    SetItemFocusByIndex(Mathf.Min(index + grid.maxPerLine, grid.TotalItemCount - 1), true);

                    return;
                }
            }
            else
            {
                //如果是已经到右下角的时候，点击过去右边的Panel
                if (SelectRightPanelCall != null)
                {
                    // On the last item a right-panel callback takes priority; without one, a tip
                    // shows when there are several pages.
                    SelectRightPanelCall();
                    return;
                }

                if (grid.PageCount > 1)
                {
                    UITipBar.Instance.ShowTip("已经是最后一页啦~", 2);
                }
                return;
            }
        }

        {
            // Default step: focus moves one index forward. The edge tests above stop it at the row
            // end or the last item.
            var index = FocusedItemIndex.Value;
            LastFocusedItemIndex = index;
            FocusedItemIndex = index + 1;

            SetItemFocusByIndex(index, false);
            SetItemFocusByIndex(index + 1, true);
        }
    }


    public override void OnDownButtonClick()
    {
        // The selection and scroll test runs before CheckPress, so ignored presses do not reset
        // the throttle.
        if (!Selected || grid.IsScroll)
        {
            return;
        }
        if (!CheckPress())
        {
            return;
        }
        // With no focus, NextPanel takes selection, and SelectDownPanelCall also fires when set.
        if (FocusedItemIndex == null)
        {

            if (NextPanel != null)
            {
                //跳到下面的Panel，原来的Panel恢复选中状态为FALSE
                SetSelected(false);
                NextPanel.SetSelected(true);
            }
            if (SelectDownPanelCall != null)
                SelectDownPanelCall();
            return;
        }

        var index = FocusedItemIndex.Value;
        var currRow = FocusedItemIndex.Value / grid.maxPerLine;

        // Edge case: the last row, or in vertical arrangement the last slot of a line. Example:
        // maxPerLine 4 and TotalLineNum 3 make index 9 (row 2) an edge.
        if (currRow >= grid.TotalLineNum - 1 
            || (grid.arrangement == UIGrid.Arrangement.Vertical && index % grid.maxPerLine == grid.maxPerLine - 1))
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
                SelectDownPanelCall();
            return;
        }
        else
        {
            // checkRow is the row's offset inside the visible page. Only the bottom visible row,
            // and never the top, scrolls the grid by a single line before focus moves.
            var checkRow = currRow - grid.CurrentLineIndex;
            if (checkRow != 0 && checkRow == grid.PageShowNum / grid.maxPerLine - 1)
            {
                //如果是最后一行的话
                grid.NextLine(1);
                if (FocusedItemIndex + grid.PageShowNum * 2 > grid.DataCount && grid.TotalItemCount > grid.DataCount)
                {
                    if (NotifyGetData != null)
                        NotifyGetData();
                }  
            }
        }

        if (PageNumChanged != null)
        {
            // Reports the target row. Example: index 9, maxPerLine 4, 11 items gives min(13, 10) =
            // 10, which is row 2.
            PageNumChanged(grid.TotalLineNum, Mathf.Min(index + grid.maxPerLine, grid.TotalItemCount - 1) / grid.maxPerLine);
        }

        LastFocusedItemIndex = index;
        FocusedItemIndex = Mathf.Min(index + grid.maxPerLine, grid.TotalItemCount - 1);

        SetItemFocusByIndex(index, false);
        SetItemFocusByIndex(Mathf.Min(index + grid.maxPerLine, grid.TotalItemCount - 1) , true);
    }

    public override void OnUpButtonClick()
    {
        // Unlike OnDownButtonClick, the throttle is taken before the selection test, so a press
        // while unselected still updates lastPressTime.
        if (!CheckPress())
        {
            return;
        }
        if (!Selected || grid.IsScroll)
        {
            return;
        }

        // 当前没有被选中的就选中前一个页面，例如可能进来就选中了工具栏
        if (FocusedItemIndex == null)
        {
            MoveToPreviousPanel();
            return;
        }

        var index = FocusedItemIndex.Value;
        var currRow = index / grid.maxPerLine;
        if (currRow == 0
           || (grid.arrangement == UIGrid.Arrangement.Vertical && index % grid.maxPerLine == 0))
        {
            // A tip shows only in horizontal arrangement with no PreviousPanel and several pages;
            // MoveToPreviousPanel runs in every case.
            if (grid.arrangement == UIGrid.Arrangement.Horizontal && PreviousPanel == null && grid.PageCount > 1)
            {
                UITipBar.Instance.ShowTip("已经是第一页啦~", 2);
            }
            //已经到第一行了直接跳转
            MoveToPreviousPanel();
            return;
        }
        else
        {
            var checkRow = currRow - grid.CurrentLineIndex;
            // Focus on the top visible row scrolls the grid back one line before focus moves up.
            if (checkRow == 0)
            {
                grid.PreviousLine(-1);
            }
        }

        if (PageNumChanged != null)
        {
            PageNumChanged(grid.TotalLineNum, Mathf.Max(index - grid.maxPerLine,0) / grid.maxPerLine);
        }

        LastFocusedItemIndex = index;
        // Clamped at 0, so focus moves up one full line or stops at the first item.
        FocusedItemIndex = Mathf.Max(index - grid.maxPerLine, 0);

        SetItemFocusByIndex(index, false);
        SetItemFocusByIndex(Mathf.Max(index - grid.maxPerLine, 0), true);
    }

    public override void OnOkButtonClick()
    {
        if (grid.IsScroll || !Selected || FocusedItemIndex == null)
        {
            return;
        }

        // The child can be null when the focused index is not currently spawned.
        var _currentSelectedItem = grid.GetChildByIndex<PageItem>(FocusedItemIndex.Value);


        if (_currentSelectedItem != null)
        {
            _currentSelectedItem.Select();
        }
        else
        {
            Debug.LogWarning("OnOkButtonClick item is null");
        }
    }

    public void Focus(int index, bool checkSelect = false)
    {
        // Out-of-range indices are dropped silently. Valid ones apply after a 0.2 second coroutine
        // delay.
        if (index < 0 || index >= TotalItemCount)
        {
            return;
        }

        StartCoroutine(DelayFocus(index, checkSelect));
    }

    public void Focus(int pageIndex, int focusIndex)
    {
        // focusIndex may equal TotalItemCount, because its upper check uses > where pageIndex uses
        // >=.
        if (pageIndex < 0 || pageIndex >= TotalItemCount || focusIndex < 0 || focusIndex > TotalItemCount)
        {
            return;
        }
        
        StartCoroutine(DelayFocus(pageIndex,focusIndex));
    }
    

    IEnumerator<WaitForSeconds> DelayFocus(int index, int focusIndex)
    {
        // Both indices pass straight to UpdateFocus after the same delay as the other overload.
        yield return new WaitForSeconds(0.2f);
        UpdateFocus(index, focusIndex);
    }

    IEnumerator<WaitForSeconds> DelayFocus(int index, bool checkSelect)
    {
        yield return new WaitForSeconds(0.2f);
        // -1 means no explicit item: the index itself takes focus and the panel is marked selected.
        UpdateFocus(index, checkSelect ? index : -1);
    }

    void UpdateFocus(int pageIndex, int focusIndex = -1)
    {
        // The old item's focus visual is cleared before FocusedItemIndex is replaced.
        if (FocusedItemIndex != null)
        {
            var index = FocusedItemIndex.Value;
            SetItemFocusByIndex(index, false);
        }

        FocusedItemIndex = focusIndex != -1 ? focusIndex : pageIndex;

        // The grid is asked to scroll only when the target lies past the first row.
        if (pageIndex >= grid.maxPerLine)
        {
            grid.Focus(pageIndex);
        }
        if (focusIndex != -1)
        {
            // With an explicit item, the focus visual appears only when the panel is already
            // selected and head control is off.
            if (!PlayerData.HeadControl && Selected)
            {
                SetItemFocusByIndex(focusIndex, true);
            }
        }
        else
        {
            if (!PlayerData.HeadControl)
            {
                SetItemFocusByIndex(FocusedItemIndex.Value, true);
            }
            // This sets Selected directly, bypassing SetSelected and its Bluetooth check.
            Selected = true;
        }
    }

    protected override void MoveToPreviousPanel()
    {
        // Both branches can run, so SetSelected(false) may be called twice when a PreviousPanel
        // and SelectUpPanelCall both exist.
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
        if (NextPanel != null)
        {
            SetSelected(false);
            NextPanel.SetSelected(true);
            // The back-link lets NextPanel return selection here through its own
            // MoveToPreviousPanel.
            NextPanel.PreviousPanel = this;
            return;
        }
        if (SelectRightPanelCall != null)
        {
            SetSelected(false);
            SelectRightPanelCall();
        }
    }

    protected virtual void NotifyPageChanged()
    {
        if (PageChanged != null)
        {
            PageChanged();
        }
    }

    protected void DestoryItemCallBack(Transform item, int index)
    {
        // Null transforms are skipped; otherwise the item's data is cleared when the grid discards
        // it.
        if (item == null)
            return;
        var itemScript = item.GetComponent<PageItem>();
        itemScript.ClearData();
    }

    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        base.OnItemSelected(operatableItem);
    }

    protected override void OnItemsChanged()
    {
        // Requires FocusedItemIndex to hold a value, because .Value throws
        // InvalidOperationException when it is null.
        var focusedItem = grid.GetChildByIndex<PageItem>(FocusedItemIndex.Value);
        if (focusedItem != null)
        {
            focusedItem.SetSelectedStatus();
        }
    }

    protected override void OnItemGotFocus(OperatableItem operatableItem)
    {
        if (ItemGotFocus != null)
            ItemGotFocus(operatableItem);
    }

    protected override void OnItemLostFocus(OperatableItem operatableItem)
    {
        var index = ((PageItem)operatableItem).GlobalIndex;
        if (ItemLostFocus != null)
        {
            ItemLostFocus(operatableItem);
        }
    }

    protected override void OnItemDeSelected(OperatableItem operatableItem)
    {

    }

    public override void SetSelected(bool selected)
    {
        Selected = selected;
        // On deselect, the focused child loses its visual focus and its GlobalIndex is remembered
        // for the next selection.
        if (!Selected)
        {
            if (FocusedItemIndex != null)
            {
                var item = grid.GetChildByIndex<PageItem>(FocusedItemIndex.Value);
                if (item != null)
                {
                    item.LostFocus();
                    LastFocusedItemIndex = item.GlobalIndex;
                }
            }
        }
        else
        {
            // Without a Bluetooth connection, Selected is set but no item gains focus.
            if (!PTInputManager.isConnectBlueTooth)
            {
                return;
            }

            if (FocusedItemIndex != null)
            {
                LastFocusedItemIndex = FocusedItemIndex;
            }

            if (grid.TotalItemCount > 0)
            {

                if (LastFocusedItemIndex == null)
                {
                    LastFocusedItemIndex = grid.CurrentLineIndex * grid.maxPerLine;
                }
                var newFocusedItemIndex = Mathf.Clamp(LastFocusedItemIndex.Value, 
                    grid.CurrentLineIndex * grid.maxPerLine,
                    Mathf.Min(grid.TotalItemCount - 1, grid.CurrentLineIndex * grid.maxPerLine + grid.PageShowNum - 1));
                
                var newItem = grid.GetChildByIndex<PageItem>(newFocusedItemIndex);
                if (newItem != null)
                {
                    FocusedItemIndex = newFocusedItemIndex;
                    newItem.GotFocus();
                }
                else
                {
                    Debug.LogWarning("Grid Item is null, index:" + newFocusedItemIndex);
                }
            }
        }
    }

    void SetItemFocusByIndex(int index, bool flag)
    {
        var item = grid.GetChildByIndex<PageItem>(index);
        if (item != null)
        {
            if(flag)
                item.GotFocus();
            else
                item.LostFocus();
        }
    }

    bool CheckPress()
    {
        // Example with pressTime 330 and a last press at 1000: a press at 1200 is rejected, and
        // one at 1331 is accepted and becomes the new lastPressTime. Rejected presses leave the
        // timestamp unchanged.
        if (lastPressTime == 0 || 
            lastPressTime + pressTime < DateUtil.getTimeStamp())
        {
            lastPressTime = DateUtil.getTimeStamp();
            return true;
        }
        return false;
    }
}
