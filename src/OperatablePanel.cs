/*
 * Manages an ordered list of child items for controller navigation and tracks which one is focused
 * and which is selected. AddItems and ResetItems both pass through OnItemsChanged, which sorts by
 * Id and points each item's callbacks at this panel. Item-side GotFocus and Select calls therefore
 * come back here, so the panel can keep one focused and one selected item and update the stored
 * indices. Key handlers do nothing unless the panel is Selected. Subclasses map keys either to
 * moves between usable items or to moves between the linked previous and next panels, which hand
 * selection over through SetSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class OperatablePanel : MonoBehaviour, IOperableObject
{
    public OperatablePanel PreviousPanel;
    public OperatablePanel NextPanel;

    public Action<OperatableItem> ItemSelected;
    public Action<OperatableItem> ItemGotFocus;
    public Action<OperatableItem> ItemLostFocus;

    /// <summary>
    /// 获得面板下挂的元素列表，不会包含面板里的子面板的元素
    /// </summary>
    public virtual List<OperatableItem> Items { get; private set; }

    /// <summary>
    /// 获得当前获得焦点的元素在列表中的位置
    /// </summary>
    public int? FocusedItemIndex { get; protected set; }

    /// <summary>
    /// 获得当前被选中元素在列表中的位置
    /// </summary>
    public int? SelectedItemIndex { get; private set; }

    /// <summary>
    /// 获得面板的上一个被选中的元素在列表中的位置
    /// </summary>
    protected int? LastFocusedItemIndex
    {
        get;
        set;
    }

    /// <summary>
    /// 面板是否被选中，暂无实际功能，可供面板区别处理
    /// </summary>
    public bool Selected { get; protected set; }

    #region 实现IOperableObject接口，方便跨面板导航

    public virtual IOperableObject LeftLink { get; set; }
    public virtual IOperableObject RightLink { get; set; }
    public virtual IOperableObject UpLink { get; set; }
    public virtual IOperableObject DownLink { get; set; }
    public virtual IOperableObject ParentLink { get; set; }

    #endregion

    protected virtual void Awake()
    {
        // Items must exist before ResetItems runs, because ClearItems iterates it.
        Items = new List<OperatableItem>();
        ResetItems();
    }

    /// <summary>
    /// 添加新的可用元素列表
    /// </summary>
    /// <param name="items"></param>
    public void AddItems(IEnumerable<OperatableItem> items)
    {
        // Duplicates are not filtered, and the whole list is re-sorted and rewired afterwards.
        Items.AddRange(items);
        OnItemsChanged();
    }

    /// <summary>
    /// 清空可用元素列表，以解除当前列表元素对该面板的焦点绑定等
    /// </summary>
    public void ClearItems()
    {
        foreach (var item in Items)
        {
            // Focus and selection are dropped before the callbacks are removed, so this panel's
            // handlers still run and clear FocusedItemIndex and SelectedItemIndex.
            item.LostFocus();
            item.DeSelect();

            item.GotFocuseCallback = null;
            item.LostFocusCallback = null;
            item.SelectCallback = null;
            item.DeSelectCallback = null;
        }

        Items.Clear();
    }

    /// <summary>
    /// 重置可用元素列表，会重新Find一次面板下的所有OperatableItem
    /// </summary>
    public void ResetItems()
    {
        ClearItems();
        // GetComponentsInChildren without includeInactive collects only active OperatableItems, on
        // this object and anywhere below it.
        AddItems(GetComponentsInChildren<OperatableItem>().ToList());
    }

    /// <summary>
    /// 清除已有焦点，本面板的非焦点状态会被清除，本面板并重置最后获得焦点的位置为默认，即面板下标为0的元素
    /// </summary>
    public void ClearFocus()
    {
        // Resetting the remembered index makes the next SetSelected(true) start again from item 0.
        if (LastFocusedItemIndex != null)
        {
            LastFocusedItemIndex = null;
        }

        if (FocusedItemIndex != null)
        {
            // LostFocus already clears FocusedItemIndex through OnItemLostFocus when the callback
            // is wired; the next line clears it in any case.
            Items[FocusedItemIndex.Value].LostFocus();
            FocusedItemIndex = null;
        }
    }

    /// <summary>
    /// 清除所有元素的焦点，并重置焦点位置
    /// </summary>
    public void ClearAllFocus()
    {
        foreach (var item in Items)
        {
            // LostFocus returns early on unfocused items, so only a focused item raises the
            // callbacks.
            item.LostFocus();
        }
        LastFocusedItemIndex = null;
        FocusedItemIndex = null;
    }

    /// <summary>
    /// 可用元素列表改变后的自动行为，对列表进行排序并对列表中的元素绑定本面板
    /// </summary>
    protected virtual void OnItemsChanged()
    {
        LastFocusedItemIndex = null;
        // The focused and selected items are captured as objects before sorting, so their indices
        // can be looked up again afterwards. Example: Ids 3, 1, 2 with focus at index 0 (Id 3)
        // become 1, 2, 3, and FocusedItemIndex becomes 2.
        var focusedItem = FocusedItemIndex != null ? Items[FocusedItemIndex.Value] : null;
        var selectedItem = SelectedItemIndex != null ? Items[SelectedItemIndex.Value] : null;
        // List.Sort is not stable, so items with equal Ids may end up in any order.
        Items.Sort((x, y) => x.Id.CompareTo(y.Id));
        if (focusedItem != null)
        {
            FocusedItemIndex = Items.IndexOf(focusedItem);
        }
        if (selectedItem != null)
        {
            SelectedItemIndex = Items.IndexOf(selectedItem);
        }
        foreach (var item in Items)
        {
            item.GotFocuseCallback = OnItemGotFocus;
            item.LostFocusCallback = OnItemLostFocus;
            item.SelectCallback = OnItemSelected;
            item.DeSelectCallback = OnItemDeSelected;
        }
    }

    #region 操作元素相关行为

    /// <summary>
    /// 当面板下的某个元素被取消选中后
    /// </summary>
    /// <param name="operatableItem"></param>
    protected virtual void OnItemDeSelected(OperatableItem operatableItem)
    {
        var itemIndex = Items.IndexOf(operatableItem);

        // The index is cleared only when it points at the item being deselected, so deselecting
        // any other item changes nothing.
        if (SelectedItemIndex == itemIndex)
        {
            SelectedItemIndex = null;
        }
    }

    /// <summary>
    /// 当面板下的某个元素失去焦点后
    /// </summary>
    /// <param name="operatableItem"></param>
    protected virtual void OnItemLostFocus(OperatableItem operatableItem)
    {
        var itemIndex = Items.IndexOf(operatableItem);

        if (FocusedItemIndex == itemIndex)
        {
            FocusedItemIndex = null;
        }

        if (ItemLostFocus != null)
        {
            ItemLostFocus(operatableItem);
        }
    }

    /// <summary>
    /// 当面板下的某个元素被选中后
    /// </summary>
    /// <param name="operatableItem"></param>
    protected virtual void OnItemSelected(OperatableItem operatableItem)
    {
        foreach (var item in Items)
        {
            // Deselecting the old item runs OnItemDeSelected, which clears SelectedItemIndex
            // before it is set to the new item below.
            if (item != operatableItem && item.Selected)
            {
                item.DeSelect();
            }
        }

        var itemIndex = Items.IndexOf(operatableItem);
        SelectedItemIndex = itemIndex;

        if (ItemSelected != null)
        {
            ItemSelected(operatableItem);
        }
    }

    /// <summary>
    /// 当面板下的某个元素获得焦点后
    /// </summary>
    /// <param name="operatableItem"></param>
    protected virtual void OnItemGotFocus(OperatableItem operatableItem)
    {
        foreach (var item in Items)
        {
            // The old focus is dropped first, so listeners receive ItemLostFocus for the old item
            // before ItemGotFocus for the new one.
            if (item != operatableItem && item.Focused)
            {
                item.LostFocus();
            }
        }

        var itemIndex = Items.IndexOf(operatableItem);
        FocusedItemIndex = itemIndex;
        // LastFocusedItemIndex is not cleared when focus is lost, so SetSelected(true) can return
        // focus to this item later.
        LastFocusedItemIndex = FocusedItemIndex;

        if (ItemGotFocus != null)
        {
            ItemGotFocus(operatableItem);
        }
    }

    #endregion   

    #region 实现IOperable接口的虚方法，一些操作的基本动作

    /// <summary>
    /// 确认，一般为让当前获得焦点的元素选中
    /// </summary>
    public virtual void OnOkButtonClick()
    {
        if (!Selected || FocusedItemIndex == null) return;
        // Select itself ignores items that are not Clickable.
        Items[FocusedItemIndex.Value].Select();
    }

    /// <summary>
    /// 抬起确认键的行为，一般用于有按下按钮会有特殊特效的情况
    /// </summary>
    public virtual void OnOkButtonPressUp()
    {
        // This and the other base key handlers below only check Selected and do nothing else;
        // subclasses supply the behaviour.
        if (!Selected) return;
    }

    /// <summary>
    /// 菜单键，当前无该功能
    /// </summary>
    public virtual void OnMenuButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 返回键
    /// </summary>
    public virtual void OnBackButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 左方向键点击
    /// </summary>
    public virtual void OnLeftButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 右方向键点击
    /// </summary>
    public virtual void OnRightButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 向上方向键点击
    /// </summary>
    public virtual void OnUpButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 抬起向上方向键的行为，一般用于有按下按钮会有特殊特效的情况
    /// </summary>
    public virtual void OnUpButtonPressUp()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 向下方向键点击
    /// </summary>
    public virtual void OnDownButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 抬起向下方向键的行为，一般用于有按下按钮会有特殊特效的情况
    /// </summary>
    public virtual void OnDownButtonPressUp()
    {
        if (!Selected) return;
    }

    public virtual void OnLeftButtonUpClick()
    {
        if (!Selected) return;
    }

    public virtual void OnRightButtonUpClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 设定面板是否被选中
    /// </summary>
    /// <param name="selected"></param>
    public virtual void SetSelected(bool selected)
    {
        Selected = selected;
        if (!Selected)
        {
            // Deselecting keeps LastFocusedItemIndex, so focus returns to the same item when the
            // panel is selected again.
            if (FocusedItemIndex != null)
            {
                Items[FocusedItemIndex.Value].LostFocus();
            }
        }
        else
        {
            if (Items != null && Items.Count > 0)
            {
                if (LastFocusedItemIndex == null)
                {
                    LastFocusedItemIndex = 0;
                }

                var index = LastFocusedItemIndex.Value;
                // If the remembered item is not Clickable or not active in the hierarchy, the
                // search restarts at index 0 rather than near that item; when no item is usable,
                // nothing gets focus. Example: remembered item 2 is hidden, item 0 is not
                // Clickable and item 1 is usable, so item 1 is focused.
                if (!Items[index].Clickable || !Items[index].gameObject.activeInHierarchy)
                {
                    index = 0;

                    while (!Items[index].Clickable || !Items[index].gameObject.activeInHierarchy)
                    {
                        ++index;
                        if (index == Items.Count)
                        {
                            return;
                        }
                    }                    
                }

                Items[index].GotFocus();
            }
        }
    }
    
    /// <summary>
    /// 把焦点转移到前一个元素上
    /// </summary>
    protected virtual void MoveToPreviousItem()
    {
        // There is no wrap-around, so nothing happens at index 0. With nothing focused the target
        // is the last item, taken without the Clickable or active check.
        if (!Selected || FocusedItemIndex == 0) return;
        var destIndex = Items.Count - 1;

        if (FocusedItemIndex != null && FocusedItemIndex > 0)
        {
            destIndex = FocusedItemIndex.Value - 1;

            // Steps backwards past unusable items; if none remains before the current one, focus
            // stays where it is. Example: focus at 3, item 2 inactive and item 1 usable gives item
            // 1.
            while (!Items[destIndex].Clickable || !Items[destIndex].gameObject.activeInHierarchy)
            {
                --destIndex;
                if (destIndex < 0)
                {
                    return;
                }
            } 
        }
        Items[destIndex].GotFocus();
    }

    /// <summary>
    /// 把焦点转移到后一个元素上
    /// </summary>
    protected virtual void MoveToNextItem()
    {
        // Mirrors MoveToPreviousItem: there is no wrap at the last index, and with nothing focused
        // item 0 is taken without checks. Unusable items are skipped forwards, and if none remains
        // after the current one the focus stays.
        if (!Selected || FocusedItemIndex == Items.Count - 1) return;
        var destIndex = 0;

        if (FocusedItemIndex != null && FocusedItemIndex >= 0 && FocusedItemIndex < Items.Count - 1)
        {
            destIndex = FocusedItemIndex.Value + 1;

            while (!Items[destIndex].Clickable || !Items[destIndex].gameObject.activeInHierarchy)
            {
                ++destIndex;
                if (destIndex == Items.Count)
                {
                    return;
                }
            } 
        }
        Items[destIndex].GotFocus();
    }

    /// <summary>
    /// 把焦点转移到上一个面板上，会同时改变面板的选中状态
    /// </summary>
    protected virtual void MoveToPreviousPanel()
    {
        if (!Selected) return;
        if (PreviousPanel != null)
        {
            // Deselecting first drops this panel's focus; selecting the other panel restores its
            // remembered focus.
            SetSelected(false);
            PreviousPanel.SetSelected(true);
        }
    }

    /// <summary>
    /// 把焦点转移到下一个面板上，会同时改变面板的选中状态
    /// 并把下一个面板的上移导航点设为本面板
    /// </summary>
    protected virtual void MoveToNextPanel()
    {
        if (!Selected) return;
        if (NextPanel != null)
        {
            SetSelected(false);
            NextPanel.SetSelected(true);
            // Overwrites any assigned PreviousPanel, so the next move back returns to this panel.
            NextPanel.PreviousPanel = this;
        }
    }

    #endregion
}
