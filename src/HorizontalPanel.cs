/*
 * Maps the left and right keys to focus moves between items in a row, and the up and down keys to
 * moves between linked panels.
 */
using UnityEngine;
        
public class HorizontalPanel : OperatablePanel
{
    public override void OnLeftButtonClick()
    {
        MoveToPreviousItem();
    }

    public override void OnRightButtonClick()
    {
        MoveToNextItem();
    }

    public override void OnUpButtonClick()
    {
        MoveToPreviousPanel();
    }

    public override void OnDownButtonClick()
    {
        MoveToNextPanel();
    }
}
