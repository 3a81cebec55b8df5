/// <summary>
/// Horizontal bar of order items. Pressing left on its first item hands the selection to LeftPanel.
/// UpdateCurItem highlights the active order.
/// </summary>
public class OnlineVideoSelectSetOrderPanel : HorizontalPanel
{
    public OperatablePanel LeftPanel;

    public override void OnLeftButtonClick()
    {
        if (FocusedItemIndex == 0)
        {
            SetSelected(false);
            LeftPanel.SetSelected(true);
        }
        else
        {
            base.OnLeftButtonClick();
        }
    }

    public override void SetSelected(bool selected)
    {
        base.SetSelected(selected);
    }

    /// <summary>
    /// Selects the item at index and deselects all others; an index out of range leaves every item
    /// deselected.
    /// </summary>
    public void UpdateCurItem(int index)
    {
        for (int i = 0; i < Items.Count; i++)
        {
            if (i == index)
            {
                Items[i].Select();
            }
            else
            {
                Items[i].DeSelect();
            }
        }
    }
}
