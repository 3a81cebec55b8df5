/*
 * Drives a filter screen for online videos: four panels of search filters (category, area, year,
 * quality) are filled from the Android interface's lists for the current title type, and each pick
 * stores that filter's id. Show decides whether to rebuild the panels or keep the previous
 * filters. OnSearchItemSelected reloads the video table as soon as an id changes.
 * OnBackButtonClick closes the screen, first reloading if the screen was reopened with old
 * filters, and reports a click log if any filter was picked during this showing. The
 * NeedReDoFilter and HaveFilter flags carry state between these calls.
 */
using System.Collections.Generic;
public class OnlineVideoSearchWindow : OnlineVideoWindow
{
    /// <summary>
    /// Title type whose filters the panels now hold; null means the next Show rebuilds the panels
    /// whatever type it gets.
    /// </summary>
    OnlineVideoTitleType? _type;

    /// <summary>
    /// Ids of the currently chosen filters, passed to LoadOnlineVideoData in the order area,
    /// category, year, quality; 0 after a rebuild.
    /// </summary>
    int _categoryFilterId;
    int _areaFilterId;
    int _yearFilterId;
    int _qualityFilterId;
    public OnlineVideoSearchPanel CategoryPanel;
    public OnlineVideoSearchPanel AreaPanel;
    public OnlineVideoSearchPanel YearPanel;
    public OnlineVideoSearchPanel QualityPanel;

    public OperatablePanel OkPanel;
    public OnlineVideoTableWindow TabWindow;
    public OnlineVideoTitlePanel Titles;

    /// <summary>
    /// Set when any filter item is picked, cleared by each Show, and read by OnBackButtonClick to
    /// decide whether to report "D_list_select".
    /// </summary>
    private bool HaveFilter = false;
    /// <summary>
    /// True when the screen was reopened with kept filters and nothing reloaded yet, so leaving it
    /// must reload the table with the stored ids.
    /// </summary>
    private bool NeedReDoFilter = false;

    /// <summary>
    /// Panel that was selected when the input connection dropped, restored when it comes back.
    /// </summary>
    private OperatablePanel LastLockSelect;

    protected override void Awake()
    {
        base.Awake();
        OkPanel.ItemSelected = OnOkItemSelected;

        CategoryPanel.ItemSelected = OnSearchItemSelected;
        AreaPanel.ItemSelected = OnSearchItemSelected;
        YearPanel.ItemSelected = OnSearchItemSelected;
        QualityPanel.ItemSelected = OnSearchItemSelected;
    }

    /// <summary>
    /// Keeps _type only when the same type is passed; any other type clears it, so the following
    /// Show(x) never takes the keep-filters path.
    /// </summary>
    public void ResetTitleType(OnlineVideoTitleType type)
    {
        if (_type != type)
        {
            _type = null;
        }
    }

    public void Show(OnlineVideoTitleType type)
    {
        Show();
        HaveFilter = false;

        // Links the title panel and the category panel for navigation, and adds Titles to Panels
        // only once so repeated shows add no duplicate entry.
        Titles.NextPanel = CategoryPanel;
        CategoryPanel.PreviousPanel = Titles;
        if (Panels.Contains(Titles) == false)
        {
            Panels.Add(Titles);
        }
        OnlineVideoManager.Instance.BottomPanelHavePage(false);

        // Same type as last time: the panels and ids are kept as they were, and the reload is left
        // to OnBackButtonClick via NeedReDoFilter.
        if (_type == type)
        {
            SetSelectedPanel(CategoryPanel);
            NeedReDoFilter = true;
            return;
        }

        _type = type;
        _categoryFilterId = 0;
        _areaFilterId = 0;
        _yearFilterId = 0;
        _qualityFilterId = 0;

        // Only these four types rebuild the panels; for any other type the ids are zeroed but the
        // panels keep their old items.
        switch (type)
        {
            case OnlineVideoTitleType.Movie:
            case OnlineVideoTitleType.TV:
            case OnlineVideoTitleType.Show:
            case OnlineVideoTitleType.Cartoon:
                InitializeAllPanels();
                break;
        }
    }

    /// <summary>
    /// On disconnect, remembers and deselects the current panel; on reconnect, restores that panel,
    /// or the category panel if none was remembered. The navigation buttons of the category and
    /// area panels are told to show while disconnected.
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
                SetSelectedPanel(CategoryPanel);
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

        CategoryPanel.UpdateNavigationButtons(!connected);
        AreaPanel.UpdateNavigationButtons(!connected);
    }

    /// <summary>
    /// Does nothing unless this window is selected.
    /// </summary>
    public override void OnBackButtonClick()
    {
        if (Selected == false)
        {
            return;
        }
        base.OnBackButtonClick();

        // Reloads only when Show kept old filters and no pick has reloaded since; a changed pick
        // clears the flag because it reloads at once.
        if (NeedReDoFilter)
        {
            NeedReDoFilter = false;
            TabWindow.SetSelectMod(OnlineVideoTitleType.Filter);
            OnlineVideoManager.Instance.ResetVideoTable();
            OLServices.OnlineVideoService.LoadOnlineVideoData(_areaFilterId, _categoryFilterId, _yearFilterId,
                                                              _qualityFilterId);
        }

        OnlineVideoManager.Instance.ShowTableWindow(false);

        if (HaveFilter)
        {
            ReportLog("D_list_select");
        }
    }

    /// <summary>
    /// Sends a click report whose only parameter is the given page type.
    /// </summary>
    private void ReportLog(string pageType)
    {
        List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        parameters.Add(new KeyValuePair<string, string>("pagetype", pageType));
        
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.Click, parameters);
    }
    
    /// <summary>
    /// The menu button closes the screen the same way the back button does.
    /// </summary>
    public override void OnMenuButtonClick()
    {
        base.OnMenuButtonClick();
        OnBackButtonClick();
    }

    /// <summary>
    /// Leaving sideways hides this window and hands the move to the background window, which is
    /// shown first.
    /// </summary>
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

    /// <summary>
    /// Picks the category and area lists that match _type; the year and quality lists are shared by
    /// all types. Each panel is refilled, then set to its default filter, and the category panel
    /// gets the selection.
    /// </summary>
    void InitializeAllPanels()
    {
        List<SearchFilter> categoryFilters;
        List<SearchFilter> areaFilters;
        switch (_type)
        {
            case OnlineVideoTitleType.Movie:
                categoryFilters = OnlineVideoAndroidInterface.Instance.MovieCategoryFilters;
                areaFilters = OnlineVideoAndroidInterface.Instance.MovieAreaFilters;
                break;
            case OnlineVideoTitleType.TV:
                categoryFilters = OnlineVideoAndroidInterface.Instance.TvCategoryFilters;
                areaFilters = OnlineVideoAndroidInterface.Instance.TvAreaFilters;
                break;
            case OnlineVideoTitleType.Cartoon:
                categoryFilters = OnlineVideoAndroidInterface.Instance.CartoonCategoryFilters;
                areaFilters = OnlineVideoAndroidInterface.Instance.CartoonAreaFilters;
                break;
            case OnlineVideoTitleType.Show:
                categoryFilters = OnlineVideoAndroidInterface.Instance.ShowCategoryFilters;
                areaFilters = OnlineVideoAndroidInterface.Instance.ShowAreaFilters;
                break;
            default:
                return;
        }
        
        List<SearchFilter> yearFilters = OnlineVideoAndroidInterface.Instance.YearsFilters;
        List<SearchFilter> qualityFilters = OnlineVideoAndroidInterface.Instance.QualityFilters;
        
        InitializeCategoryPanel(categoryFilters);
        InitializeAreaPanel(areaFilters);
        InitializeYearPanel(yearFilters);
        InitializeQualityPanel(qualityFilters);
        
        CategoryPanel.SelectDefaultFilter();
        AreaPanel.SelectDefaultFilter();
        YearPanel.SelectDefaultFilter();
        QualityPanel.SelectDefaultFilter();

        SetSelectedPanel(CategoryPanel);
    }

    /// <summary>
    /// Reset comes first so the new items replace the old ones rather than adding to them; the
    /// total count equals the filter count because all items are added at once.
    /// </summary>
    void InitializeCategoryPanel(List<SearchFilter> filters)
    {
        CategoryPanel.Reset();
        CategoryPanel.SetTotalCount(filters.Count);
        CategoryPanel.AddData(CreateSearchItemDatas(OnlineVideoSearchItem.SearchItemType.Category, filters));
    }

    void InitializeAreaPanel(List<SearchFilter> filters)
    {
        AreaPanel.Reset();
        AreaPanel.SetTotalCount(filters.Count);
        AreaPanel.AddData(CreateSearchItemDatas(OnlineVideoSearchItem.SearchItemType.Area, filters));
    }

    void InitializeYearPanel(List<SearchFilter> filters)
    {
        YearPanel.Reset();
        YearPanel.SetTotalCount(filters.Count);
        YearPanel.AddData(CreateSearchItemDatas(OnlineVideoSearchItem.SearchItemType.Year, filters));
    }

    void InitializeQualityPanel(List<SearchFilter> filters)
    {
        QualityPanel.Reset();
        QualityPanel.SetTotalCount(filters.Count);
        QualityPanel.AddData(CreateSearchItemDatas(OnlineVideoSearchItem.SearchItemType.Quality, filters));
    }

    /// <summary>
    /// Wraps each filter with the panel's item type, so OnSearchItemSelected can tell which id a
    /// picked item updates.
    /// </summary>
    List<object> CreateSearchItemDatas(OnlineVideoSearchItem.SearchItemType type, IEnumerable<SearchFilter> filters)
    {
        List<object> result = new List<object>();
        foreach (SearchFilter filter in filters)
        {
            result.Add(new OnlineVideoSearchItem.SearchItemData(type, filter));
        }
        return result;
    }

    /// <summary>
    /// Every pick counts for the report, even if it repeats the current filter. Only a changed id
    /// reloads: for example, category id 0 replaced by 5 loads with (area, 5, year, quality), while
    /// picking 5 again loads nothing.
    /// </summary>
    void OnSearchItemSelected(OperatableItem item)
    {
        HaveFilter = true;
        // Assumes the item is a PageItem whose Data is a SearchItemData, as built by
        // CreateSearchItemDatas.
        OnlineVideoSearchItem.SearchItemData itemData = (OnlineVideoSearchItem.SearchItemData)((PageItem)item).Data;
        
        bool filterChanged = false;
        switch (itemData.Type)
        {
            case OnlineVideoSearchItem.SearchItemType.Category:
                if (_categoryFilterId != itemData.Filter.Id)
                {
                    filterChanged = true;
                    _categoryFilterId = itemData.Filter.Id;
                }
                break;
            case OnlineVideoSearchItem.SearchItemType.Area:
                if (_areaFilterId != itemData.Filter.Id)
                {
                    filterChanged = true;
                    _areaFilterId = itemData.Filter.Id;
                }
                break;
            case OnlineVideoSearchItem.SearchItemType.Year:
                if (_yearFilterId != itemData.Filter.Id)
                {
                    filterChanged = true;
                    _yearFilterId = itemData.Filter.Id;
                }
                break;
            case OnlineVideoSearchItem.SearchItemType.Quality:
                if (_qualityFilterId != itemData.Filter.Id)
                {
                    filterChanged = true;
                    _qualityFilterId = itemData.Filter.Id;
                }
                break;
        }

        if (filterChanged)
        {
            // This reload already uses the current ids, so the pending reload on back is dropped.
            NeedReDoFilter = false;
            TabWindow.SetSelectMod(OnlineVideoTitleType.Filter);
            OnlineVideoManager.Instance.ResetVideoTable();
            OLServices.OnlineVideoService.LoadOnlineVideoData(_areaFilterId, _categoryFilterId, _yearFilterId,
                                                              _qualityFilterId);
        }
    }


    /// <summary>
    /// The OK button acts like the back button.
    /// </summary>
    void OnOkItemSelected(OperatableItem operatableItem)
    {
        OnBackButtonClick();
    }
}
