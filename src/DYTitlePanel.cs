/*
 * A horizontal title bar that highlights mDefaultItem when it is selected with no item chosen yet,
 * and hands selection to NextPanel when Down is pressed.
 */
using UnityEngine;

public class DYTitlePanel : HorizontalPanel
{
    public OperatableItem mDefaultItem;              //默认光标的初始项

    public override void SetSelected(bool selected)
    {
        base.SetSelected(selected);
        if (!SelectedItemIndex.HasValue && mDefaultItem != null && selected == true)
        {
            mDefaultItem.SetSelect(selected);
            mDefaultItem.Select();
        }
    }
    public override void OnDownButtonClick()
    {
        base.OnDownButtonClick();
        NextPanel.SetSelected(true);
    }
}
