/*
 * Holds one item's focus and selection flags and shows or hides the matching sprites. It reports
 * each change through four callbacks that OperatablePanel wires in OnItemsChanged and clears in
 * ClearItems. SetSelect is routed to focus rather than selection, and a click goes through Select.
 */
using System;
using UnityEngine;

/// <summary>
/// 所有OperatableWindow的子迷元素均需继承此类，该类继承了CrossNodeBase以支持跨屏导航
/// 该类定义了可操作元素的基本功能，如被选中等，也支持对焦点和被选中的元素添加特效
/// </summary>
public class OperatableItem : CrossNodeBase
{
    public int Id;

    /// <summary>
    /// 获得或设置本元素是否支持重复被选中，比如屏幕选择面板的按钮
    /// </summary>
    public bool ReSelectable { get; set; }

    /// <summary>
    /// 获得本元素是否被选中
    /// </summary>
    public bool Selected { get; protected set; }

    /// <summary>
    /// 获得本元素是否获得焦点
    /// </summary>
    public bool Focused { get; protected set; }

    /// <summary>
    /// Whether the gaze shows its waiting (dwell) ring on this item.
    /// </summary>
    public bool ShowWaiting { get; set; } = true;

    /// <summary>
    /// 该元素获得焦点特效附加的子物体(一般仅激活显示)，当获得焦点或设置特效为显示时，该物体显示，反之则隐藏
    /// </summary>
    public GameObject FocusedSprite;

    /// <summary>
    /// 该元素被选中特效附加的子物体(一般仅激活显示)，当获得焦点或设置特效为显示时，该物体显示，反之则隐藏
    /// </summary>
    public GameObject SelectedSprite;

    public Action<OperatableItem> GotFocuseCallback { get; set; }
    public Action<OperatableItem> LostFocusCallback { get; set; }
    public Action<OperatableItem> SelectCallback { get; set; }
    public Action<OperatableItem> DeSelectCallback { get; set; }

    /// <summary>
    /// 单屏状态，纯点击操作
    /// </summary>
    /// <param name="bFlag"></param>
    public override void SetSelect(bool bFlag)
    {
        base.SetSelect(bFlag);
        if (bFlag)
        {
            // SetSelect(true) only focuses the item; Selected is changed only by Select and
            // DeSelect.
            GotFocus();
        }
        else
        {
            LostFocus();
        }
    }

    /// <summary>
    /// 该元素被点击
    /// </summary>
    public override void OnClick()
    {
        base.OnClick();
        Select();
    }

    /// <summary>
    /// 获得焦点
    /// </summary>
    public virtual void GotFocus()
    {
        // The guard makes focus changes idempotent, so the callback fires only on a real change
        // from unfocused to focused.
        if (Focused) return;
        Focused = true;
        UpdateFocusedSprite();

        if (GotFocuseCallback != null)
        {
            GotFocuseCallback(this);
        }
    }

    /// <summary>
    /// 失去焦点
    /// </summary>
    public virtual void LostFocus()
    {
        if (!Focused) return;
        Focused = false;
        UpdateFocusedSprite();
        
        if (LostFocusCallback != null)
        {
            LostFocusCallback(this);
        }
    }

    /// <summary>
    /// 被选中(圆点)，点击也可引发本操作
    /// </summary>
    public virtual void Select()
    {
        if (!Clickable) return;
        // With ReSelectable set, selecting an already selected item raises SelectCallback again;
        // otherwise a repeated selection is ignored. Items that are not Clickable never become
        // selected.
        if (!Selected || ReSelectable)
        {
            Selected = true;
            UpdateSelectedSprite();

            if (SelectCallback != null)
            {
                SelectCallback(this);
            }
        }
    }

    /// <summary>
    /// 去掉选中状态(圆点)
    /// </summary>
    public virtual void DeSelect()
    {
        // Only a selected item raises DeSelectCallback, so deselecting twice reports only once.
        if (Selected)
        {
            Selected = false;
            UpdateSelectedSprite();

            if (DeSelectCallback != null)
            {
                DeSelectCallback(this);
            }
        }
    }

    /// <summary>
    /// Toggles the sprite directly without touching Focused, so the next UpdateFocusedSprite call
    /// sets it back to match the focus state.
    /// </summary>
    public void ShowFocusedSprite(bool show)
    {
        if (FocusedSprite != null)
        {
            FocusedSprite.SetActive(show);
        }
    }
    

    protected void UpdateFocusedSprite()
    {
        if (FocusedSprite != null )
        {
            FocusedSprite.SetActive(Focused);

            // The optional jumpLabel is looked up among the sprite's siblings under its parent, so
            // the sprite needs a parent and the label needs a UILabel. A focused label turns
            // white; an unfocused one gets a fixed blue given as 45, 129, 199 out of 255.
            if (FocusedSprite.transform.parent.FindChild("jumpLabel") == null)
            {
                return;
            }

            if (Focused)
            {
                FocusedSprite.transform.parent.FindChild("jumpLabel").GetComponent<UILabel>().color = Color.white;
            }
            else
            {
                FocusedSprite.transform.parent.FindChild("jumpLabel").GetComponent<UILabel>().color = new Color(45/255.0f, 129/255.0f, 199/255.0f);
            }
        }
    }

    protected void UpdateSelectedSprite()
    {
        if (SelectedSprite != null)
        {
            SelectedSprite.SetActive(Selected);
        }
    }
}
