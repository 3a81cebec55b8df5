/// <summary>
/// Paged row of episode-range tabs with previous and next buttons. Pressing right past the last tab
/// of the last page moves the selection to RightPanel. The button visibility is refreshed on wake,
/// on each page change and on each selection change.
/// </summary>
public class OnlineVideoSelectSetPagePanel : PagePanel
{
    public OperatablePanel RightPanel;

    public OperatableButton PreviousButton;
    public OperatableButton NextButton;

    protected override void Awake()
    {
        base.Awake();
        PreviousButton.SelectCallback = OnPreviousSelected;
        NextButton.SelectCallback = OnNextCallback;
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    /// <summary>
    /// Selects the item at that index within the visible items, if the index exists.
    /// </summary>
    public void SetCurItem(int startIndex)
    {
        if (Items != null && Items.Count > startIndex)
        {
            Items[startIndex].Select();
        }
    }

    public override void OnRightButtonClick()
    {
        // Leaves the panel only on the last visible item when the visible window reaches the end:
        // with CurrentStartIndex 3, MaxPageItem 3 and TotalItemCount 6, 3+3 >= 6, so right goes to
        // RightPanel.
        if (FocusedItemIndex == Items.Count - 1 && CurrentStartIndex + MaxPageItem >= TotalItemCount)
        {
            SetSelected(false);
            RightPanel.SetSelected(true);
        }
        else
        {
            base.OnRightButtonClick();
        }
    }

    protected override void NotifyPageChanged()
    {
        base.NotifyPageChanged();
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    public override void SetSelected(bool selected)
    {
        base.SetSelected(selected);
        UpdateNavigationButtons(PlayerData.HeadControl);
    }

    /// <summary>
    /// A button shows only if there is a page in its direction and either head control is on or
    /// this panel is selected.
    /// </summary>
    public void UpdateNavigationButtons(bool HeadControl)
    {
        PreviousButton.gameObject.SetActive(!IsFirstPage && (HeadControl || Selected));
        NextButton.gameObject.SetActive(!IsLastPage && (HeadControl || Selected));
    }

    void OnNextCallback(OperatableItem operatableItem)
    {
        GotoNextPage();
    }

    void OnPreviousSelected(OperatableItem operatableItem)
    {
        GotoPreviousPage();
    }
}
