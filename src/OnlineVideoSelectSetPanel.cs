/*
 * Grid of episode slots that come from its children, ColumnLimit per row. Up and down move focus
 * by one row, and leave the grid at its edges. SetSets fills the first slots with episode indexes,
 * hides the rest, and marks the slot whose index equals HistoryIndex.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class OnlineVideoSelectSetPanel : HorizontalPanel
{
    public OperatablePanel UPLeftPanel;
    public OperatablePanel UPRightPanel;

    /// <summary>
    /// Slots per row; the up and down moves step by this amount.
    /// </summary>
    public int ColumnLimit = 7;

    /// <summary>
    /// Every slot found under this object in Awake, reused by each SetSets; sets beyond this count
    /// are not shown.
    /// </summary>
    List<OnlineVideoSelectSetItem> _allItems;

    public UIGrid Grid;
    public GameObject ItemPrefab;

    /// <summary>
    /// Episode index to mark as selected; null marks none.
    /// </summary>
    public int? HistoryIndex;

    protected override void Awake()
    {
        base.Awake();
        _allItems = GetComponentsInChildren<OnlineVideoSelectSetItem>().ToList();
        Grid.Reposition();
    }

    public override void OnUpButtonClick()
    {
        if (!Selected)
        {
            return;
        }
        // Moves up one row inside the grid: with ColumnLimit 7, index 9 goes to 2.
        if (FocusedItemIndex != null && FocusedItemIndex.Value >= ColumnLimit)
        {
            Items[(FocusedItemIndex.Value - ColumnLimit)].GotFocus();
        }
        else
        {
            // Read before SetSelected(false), which drops the focus.
            int? focused = FocusedItemIndex;
            SetSelected(false);
            // At the top row, columns left of ColumnLimit/2 (0 to 2 for 7) go to UPLeftPanel; the
            // rest, or no focus, go to UPRightPanel.
            if (focused != null && focused.Value < ColumnLimit / 2)
            {
                UPLeftPanel.SetSelected(true);
            }
            else
            {
                UPRightPanel.SetSelected(true);
            }

        }
    }

    public override void OnDownButtonClick()
    {
        if (!Selected)
        {
            return;
        }
        // Moves down a row only if the slot below exists: with 21 items, 13 goes to 20, while 14
        // falls to the base handling.
        if (FocusedItemIndex != null && FocusedItemIndex.Value < Items.Count - ColumnLimit)
        {
            Items[(FocusedItemIndex.Value + ColumnLimit)].GotFocus();
            return;
        }
        base.OnDownButtonClick();
    }

    /// <summary>
    /// Only filled slots are added as Items, so navigation and the row math count filled slots
    /// only; unused slots get null and hide their label.
    /// </summary>
    public void SetSets(List<int> sets)
    {
        ClearItems();
        List<OperatableItem> items = new List<OperatableItem>();
        for (int i = 0; i < _allItems.Count; i++)
        {
            if (i < sets.Count)
            {
                _allItems[i].SetData(sets[i]);
                items.Add(_allItems[i]);
                // Marks a set by its episode index, not by its slot, so the same episode stays
                // marked whatever page order shows it.
                if (HistoryIndex!=null && (sets[i] == HistoryIndex.Value))
                {
                    _allItems[i].SetSelectState(true);
                }
                else
                {
                    _allItems[i].SetSelectState(false);
                }
            }
            else
            {
                _allItems[i].SetData(null);
            }
        }

        AddItems(items);
    }
}
