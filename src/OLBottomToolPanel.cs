/*
 * A horizontal head-control toolbar that dispatches the selected item by its Id: Back calls the
 * OnBack hook, and page up and page down go to OnlineVideoManager.
 */
using System;
using UnityEngine;

/// <summary>
/// 头控时的底部工具栏：返回，以及窗口有分页时的上一页、下一页按钮(按钮Id为FilterType)
/// </summary>
public class OLBottomToolPanel : HorizontalPanel
{
    public Action OnBack;

    public GameObject PageButtons;

    public void SetShowMod(bool havePage)
    {
        // PageButtons is toggled as one object, so both page buttons show or hide together.
        PageButtons.SetActive(havePage);
    }

    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        base.OnItemSelected(operatableItem);
        if (operatableItem.Id == (int)FilterType.BackButton)
        {
            if (OnBack != null)
            {
                OnBack();
            }
        }
        else if (operatableItem.Id == (int)FilterType.PageUp)
        {
            OnlineVideoManager.Instance.OnPreviousToolItemClick();
        }
        else if (operatableItem.Id == (int)FilterType.PageDown)
        {
            OnlineVideoManager.Instance.OnNextToolItemClick();
        }
    }
}
