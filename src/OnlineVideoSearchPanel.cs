/*
 * A paged list of search filters that wires its previous and next buttons to page changes. After a
 * selection, item or page change it refreshes item tints and button visibility. A button is shown
 * only when a page exists in that direction and either head control is on or the panel is
 * selected.
 */
using UnityEngine;

public class OnlineVideoSearchPanel : PagePanel
{
    public GameObject FocusBackground;
    public OperatableButton PreviousButton;
    public OperatableButton NextButton;

    protected override void Awake()
    {
        base.Awake();
        if (PreviousButton != null)
        {
            PreviousButton.SelectCallback = OnPreviousSelected;
        }
        if (NextButton != null)
        {
            NextButton.SelectCallback = OnNextCallback;
        }
        UpdatePanelFocus();
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    public void SelectDefaultFilter()
    {
        // The first item is the default filter, so the panel needs at least one item.
        SelectedItemGlobalIndex = 0;
        ((OnlineVideoSearchItem)Items[0]).SetSelectedStatus();
    }

    public override void SetSelected(bool selected)
    {
        base.SetSelected(selected);
        FocusBackground.SetActive(selected);
        UpdatePanelFocus();
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    protected override void OnItemsChanged()
    {
        base.OnItemsChanged();
        UpdatePanelFocus();
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    private void UpdatePanelFocus()
    {
        // Every item must be an OnlineVideoSearchItem, or the foreach cast throws.
        foreach (OnlineVideoSearchItem item in Items)
        {
            // Under head control, every panel counts as focused, so items stay tinted even when
            // the panel is not selected.
            if (Selected || PlayerData.HeadControl)
            {
                item.PanelGotFocus();
            }
            else
            {
                item.PanelLostFocus();
            }
        }
    }

    protected override void NotifyPageChanged()
    {
        base.NotifyPageChanged();
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    public void UpdateNavigationButtons(bool HeadControl)
    {
        if (PreviousButton != null)
        {
            PreviousButton.gameObject.SetActive(!IsFirstPage && (HeadControl || Selected));
        }

        if (NextButton != null)
        {
            NextButton.gameObject.SetActive(!IsLastPage && (HeadControl || Selected));
        }
    }

    void OnNextCallback(OperatableItem operatableItem)
    {
        GotoNextPage();
    }

    private void OnPreviousSelected(OperatableItem operatableItem)
    {
        GotoPreviousPage();
    }
}
