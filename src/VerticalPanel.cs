/*
 * Maps the up and down keys to focus moves between items in a column, and the left and right keys
 * to moves between linked panels.
 */
using UnityEngine;


public class VerticalPanel : OperatablePanel
{
    public override void OnLeftButtonClick()
    {
        MoveToPreviousPanel();
    }

    public override void OnRightButtonClick()
    {
        MoveToNextPanel();
    }

    public override void OnUpButtonClick()
    {
        MoveToPreviousItem();
    }

    public override void OnDownButtonClick()
    {
        MoveToNextItem();
    }
}
