/*
 * A horizontally paged strip of prefab items placed at a fixed pitch of ItemSize.x plus
 * ItemSpacing and scrolled by tweening the panel itself. Items holds only the visible page,
 * numbered from 0, while _pageItems also buffers one page on each side. A turn moves
 * CurrentStartIndex at once and plays the tween; OnTweenFinished then buffers the next page, steps
 * CurrentPageIndex and refreshes Items. Data comes from _datas by global index, and NotifyGetData
 * asks for more when the buffer runs ahead of it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PagePanel : HorizontalPanel, IPagePanel
{
    public int MaxPageItem = 5;
    public int ItemSpacing = 50;

    public bool AutoAlignment = true;
    public bool AlignCenter = true;

    public float AnimationTime = .5f;

    public Vector2 ItemSize = new Vector2(200, 320);

    public TweenPosition PanelTween;

    public GameObject ItemPrefab;

    public Action NotifyGetData;

    public Action PageChanged;

    #region private fields

    private Transform _transform;
    private bool _forward;
    private bool _isAnimating;

    /// <summary>
    /// Indexed by global item index and may hold fewer entries than TotalItemCount; items past its
    /// end stay without data until AddData supplies it.
    /// </summary>
    private readonly List<object> _datas = new List<object>();
    /// <summary>
    /// Every created item, the visible page plus the buffer pages either side.
    /// </summary>
    private readonly List<PageItem> _pageItems = new List<PageItem>();

    private Vector3 _initialPositon;

    #endregion

    #region public properties

    /// <summary>
    /// Global index of the first visible item; a turn near the end moves it by less than a page, so
    /// it need not be a multiple of MaxPageItem.
    /// </summary>
    protected int CurrentStartIndex
    {
        get;
        set;
    }

    public int TotalItemCount
    {
        get;
        private set;
    }

    public int CurrentPageIndex
    {
        get;
        private set;
    }

    public int PageCount
    {
        get
        {
            return Mathf.CeilToInt((float)TotalItemCount / MaxPageItem);
        }
    }

    public bool IsFirstPage
    {
        get
        {
            return CurrentPageIndex == 0;
        }
    }

    public bool IsLastPage
    {
        get
        {
            return CurrentPageIndex == PageCount - 1;
        }
    }

    public int? SelectedItemGlobalIndex
    {
        get;
        set;
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();

        _transform = this.transform;
        _initialPositon = _transform.localPosition;
        PanelTween.AddOnFinished(OnTweenFinished);
    }

    public void SetTotalCount(int count)
    {
        // Starts at -1 because the OnTweenFinished call at the end runs the forward branch, which
        // raises it to 0.
        CurrentPageIndex = -1;

        this.TotalItemCount = count;

        int num = Mathf.Min(TotalItemCount, MaxPageItem);
        for (int i = 0; i < num; i++)
        {
            int index = CurrentStartIndex + i;

            float x = index * (ItemSize.x + ItemSpacing);
            _pageItems.Add(this.CreatePageItem(index, new Vector3(x, 0, 0)));
        }

        _transform.localPosition = new Vector3(GetInitialPosition(), _transform.localPosition.y, _transform.localPosition.z);
        this.PanelTween.to = this._transform.localPosition;
        _forward = true;

        // Runs the finish step directly so the second page is buffered, the page index becomes 0
        // and Items is filled.
        OnTweenFinished();
    }

    public void Reset()
    {
        // Drops data, buffered items, the visible list and the remembered selection, and sets
        // CurrentStartIndex to 0, which SetTotalCount builds from.
        this._datas.Clear();
        this.RemoveAllPageItems();
        this.CurrentStartIndex = 0;
        this.TotalItemCount = 0;

        this.ClearItems();
        this.PanelTween.to = this._transform.localPosition;
        this.CurrentPageIndex = 0;
        this.TotalItemCount = 0;

        this.SelectedItemGlobalIndex = null;

        this.NotifyPageChanged();
    }

    public void AddData(List<object> data)
    {
        _datas.AddRange(data);
        this.SetData();
    }

    public void GotoNextPage()
    {
        if (_isAnimating)
        {
            return;
        }

        // Turns only while some item lies beyond the visible page; calls during a running turn are
        // ignored.
        if (CurrentStartIndex + MaxPageItem < TotalItemCount)
        {
            this.AnimateToNextPage();
        }
    }

    public void GotoPreviousPage()
    {
        if (_isAnimating)
        {
            return;
        }

        if (CurrentStartIndex > 0)
        {
            this.AnimateToPreviousPage();
        }
    }

    public override void OnLeftButtonClick()
    {
        if (!Selected 
            || _isAnimating)
        {
            return;
        }

        // On the first visible item, left turns to the previous page instead of moving focus, and
        // on the first page it does nothing.
        if (FocusedItemIndex == 0)
        {
            if (CurrentStartIndex > 0)
            {
                AnimateToPreviousPage();
            }
            return;
        }

        base.OnLeftButtonClick();
    }

    public override void OnRightButtonClick()
    {
        if (!Selected 
            || _isAnimating)
        {
            return;
        }

        // On the last visible item, right turns forward if items remain and otherwise stays put.
        if (FocusedItemIndex == Items.Count - 1)
        {
            if (CurrentStartIndex + MaxPageItem < TotalItemCount)
            {
                this.AnimateToNextPage();
            }
            return;
        }

        base.OnRightButtonClick();
    }

    public void Focus(int index, bool checkSelect = false)
    {
        if (index < 0 
            || index >= TotalItemCount)
        {
            return;
        }

        // Indexes on the visible page can be focused in place.
        if (index >= CurrentStartIndex && index < CurrentStartIndex + MaxPageItem)
        {
            this.Items[index - CurrentStartIndex].GotFocus();
            return;
        }
        // A target off the visible page causes a jump without animation to the page holding it,
        // e.g. index 12 with 5 per page is page 2.
        var page = Mathf.FloorToInt((float)index / MaxPageItem);
        // Places the tween target whole pages from the initial position; for example page 2 with
        // 5 items of width 250 sits 2500 from it.
        this.PanelTween.to = new Vector3(GetInitialPosition() - page * MaxPageItem * (ItemSize.x + ItemSpacing), PanelTween.to.y, PanelTween.to.z);
        this._transform.localPosition = PanelTween.to;

        this.CurrentStartIndex = page * MaxPageItem;

        this.CurrentPageIndex = page;
        this.NotifyPageChanged();

        // The buffer is rebuilt around the new page, one page before and one after, clamped to 0
        // and TotalItemCount.
        this.ClearItems();
        this.RemoveAllPageItems();
        for (int i = Mathf.Max(0, CurrentStartIndex - MaxPageItem); i < Mathf.Min(CurrentStartIndex +  2 * MaxPageItem, TotalItemCount); i++)
        {
            float x = i * (ItemSize.x + ItemSpacing);
            _pageItems.Add(CreatePageItem(i, new Vector3(x, 0, 0)));
        }

        this.RefreshItems();

        // Items is sorted by global index starting at CurrentStartIndex, so this offset picks the
        // target.
        this.Items[index - CurrentStartIndex].GotFocus();
    }

    #region private methods

    private void AnimateToNextPage()
    {
        _isAnimating = true;

        _forward = true;
        // Moves at most a page and only as far as the last item, so the final page stays full: 12
        // items from start 5 give min(2, 5) = 2, a shift of 500 with default sizes over 0.2
        // seconds.
        int num = Mathf.Min(TotalItemCount - CurrentStartIndex - MaxPageItem, MaxPageItem);

        PanelTween.enabled = true;
        PanelTween.ResetToBeginning();
        PanelTween.from = PanelTween.to;
        PanelTween.to = new Vector3(PanelTween.to.x - num * (ItemSize.x + ItemSpacing), PanelTween.to.y, PanelTween.to.z);
        PanelTween.duration = ((float)num / MaxPageItem) * AnimationTime;
        PanelTween.PlayForward();

        CurrentStartIndex += num;

        // Requests more data once two pages from the new start reach past the loaded data and not
        // every item is loaded yet.
        if (CurrentStartIndex + 2 * MaxPageItem > _datas.Count
            && _datas.Count < TotalItemCount
            && NotifyGetData != null)
        {
            NotifyGetData();
        }

        ClearItems();
    }

    private void AnimateToPreviousPage()
    {
        _isAnimating = true;

        _forward = false;
        // Moves back a full page or whatever remains down to index 0, e.g. from start 7 it moves 5
        // to start 2.
        int num = Mathf.Min(CurrentStartIndex, MaxPageItem);

        PanelTween.ResetToBeginning();
        PanelTween.from = PanelTween.to;

        PanelTween.to = new Vector3(PanelTween.to.x + num * (ItemSize.x + ItemSpacing), PanelTween.to.y, PanelTween.to.z);
        PanelTween.duration = ((float)num / MaxPageItem) * AnimationTime;
        PanelTween.PlayForward();

        CurrentStartIndex -= num;

        ClearItems();
    }

    private void OnTweenFinished()
    {
        if (TotalItemCount > 0)
        {
            if (_forward)
            {
                // Buffers up to one page after the new visible page; nothing is made when that
                // page already reaches the end.
                int num = Mathf.Min(TotalItemCount - CurrentStartIndex - MaxPageItem, MaxPageItem);
                for (int i = 0; i < num; i++)
                {
                    int index = CurrentStartIndex + MaxPageItem + i;

                    float x = index * (ItemSize.x + ItemSpacing);
                    _pageItems.Add(this.CreatePageItem(index, new Vector3(x, 0, 0)));
                }

                CurrentPageIndex++;

                NotifyPageChanged();
            }
            else
            {
                int num = Mathf.Min(CurrentStartIndex, MaxPageItem);
                for (int i = 0; i < num; i++)
                {
                    int index = CurrentStartIndex - 1 - i;

                    float x = index * (ItemSize.x + ItemSpacing);                    
                    _pageItems.Add(this.CreatePageItem(index, new Vector3(x, 0, 0)));
                }

                CurrentPageIndex--;

                NotifyPageChanged();
            }
        }

        RefreshItems();

        _isAnimating = false;

    }

    private void RefreshItems()
    {
        List<PageItem> items = new List<PageItem>();
        for (int i = 0; i < _pageItems.Count; i++)
        {
            PageItem item = _pageItems[i];
            if (item.GlobalIndex >= CurrentStartIndex
                && item.GlobalIndex < CurrentStartIndex + MaxPageItem)
            {
                items.Add(item);
            }
        }

        // Sorting is needed because buffer items are appended in creation order and backward pages
        // are created in descending order.
        items.Sort((x, y) => x.GlobalIndex.CompareTo(y.GlobalIndex));

        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            item.Id = i;
            this.Items.Add(item);
        }

        this.OnItemsChanged();

        if (Selected && Items.Count > 0)
        {
            // Focus lands on the item next to the page just left: the first after a forward turn,
            // the last after a backward one.
            int index = _forward ? 0 : Items.Count - 1;
            this.Items[index].GotFocus();
        }

        //clear wrong items

        for (int i = _pageItems.Count - 1; i >= 0; i--)
        {
            var item = _pageItems[i];
            // Keeps only the window from CurrentStartIndex - MaxPageItem up to, not including,
            // CurrentStartIndex + 2 * MaxPageItem.
            if (item.GlobalIndex >= CurrentStartIndex + 2*MaxPageItem
                || item.GlobalIndex < CurrentStartIndex - MaxPageItem)
            {
                _pageItems.Remove(item);
                this.DestroyPageItem(item);
            }
        }

        this.SetData();
    }

    private void RemoveAllPageItems()
    {
        for (int i = _pageItems.Count - 1; i >= 0; i--)
        {
            PageItem item = _pageItems[i];
            _pageItems.Remove(item);
            this.DestroyPageItem(item);
        }
    }

    protected override void OnItemsChanged()
    {
        base.OnItemsChanged();

        foreach (PageItem item in Items)
        {
            // Reapplies selection to the visible item with the remembered global index; with no
            // selection the nullable comparison is false for every item.
            if (item.GlobalIndex == SelectedItemGlobalIndex)
            {
                item.SetSelectedStatus();
            }
        }
    }

    private void SetData()
    {
        foreach (var item in _pageItems)
        {
            if(item.Data == null)
            {
                if (item.GlobalIndex < _datas.Count)
                {
                    item.SetData(_datas[item.GlobalIndex]);
                }
            }
        }
    }

    private PageItem CreatePageItem(int index, Vector3 position)
    {
        GameObject go = (GameObject)Instantiate(ItemPrefab);

        var pageItem = go.GetComponent<PageItem>();
        pageItem.Initialize(index);

        go.transform.SetParent(_transform);

        go.transform.localPosition = position;
        go.transform.localScale = Vector3.one;

        return pageItem;
    }

    private void DestroyPageItem(PageItem item)
    {
        // Unparents at once because Destroy takes effect later in the frame, so the item leaves
        // the panel hierarchy immediately.
        item.transform.SetParent(null);
        Destroy(item.gameObject);
    }

    protected virtual void NotifyPageChanged()
    {
        if (PageChanged != null)
            PageChanged();
    }

    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        base.OnItemSelected(operatableItem);

        // Storing the global index rather than the page position lets the selection survive page
        // turns and rebuilds.
        this.SelectedItemGlobalIndex = ((PageItem)operatableItem).GlobalIndex;
    }

    private float GetInitialPosition()
    {
        if (AutoAlignment)
        {
            // The first item is offset so the page is centred on the origin: pitch 250 and 5 items
            // give -(625 - 125) = -500.
            float item = ItemSize.x + ItemSpacing;
            float width = MaxPageItem * item;
            if (AlignCenter)
            {
                // A short list is centred on its own width instead, e.g. 3 items give -(375 - 125)
                // = -250, with the middle item at 0.
                width = Math.Min(TotalItemCount, MaxPageItem) * item;
            }
            return -(width / 2 - item / 2);
        }
        else
        {
            return _initialPositon.x;
        }
    }

    #endregion
}
