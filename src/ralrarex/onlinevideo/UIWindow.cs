/*
 * A WinBase window that, on waking, collects its active UIItems and wires their callbacks to
 * itself. Those callbacks keep one focused item and its index in FocusedItemIndex. Selections go
 * to OnItemSelected for subclasses to handle.
 */
using System.Collections.Generic;

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// WinBase树上的窗口：醒来时调用OnInit，收集下面显示着的UIItem，记录获得焦点的元素并把选中交给OnItemSelected
    /// </summary>
    public class UIWindow : WinBase
    {
        public List<UIItem> Items { get; private set; }

        public int? FocusedItemIndex { get; private set; }

        public bool Selected
        {
            get { return IsSelected; }
        }

        void Awake()
        {
            Items = new List<UIItem>();
            // Items must exist before OnInit, since OnInit adds to it.
            OnInit();
        }

        /// <summary>
        /// 子窗口在父窗口之后醒来，所以各元素的回调归最近的窗口
        /// </summary>
        public virtual void OnInit()
        {
            AddItems(new List<UIItem>(GetComponentsInChildren<UIItem>()));
        }

        public void AddItems(List<UIItem> items)
        {
            foreach (UIItem item in items)
            {
                if (!Items.Contains(item))
                {
                    Items.Add(item);
                }
                // Callbacks are reassigned even for items already listed, so the last window to
                // add an item owns it.
                item.GotFocuseCallback = OnItemGotFocus;
                item.LostFocusCallback = OnItemLostFocus;
                item.SelectCallback = OnItemSelected;
            }
        }

        public void ClearItemFocus()
        {
            foreach (UIItem item in Items)
            {
                item.LostFocus();
            }
            // Set to null even when no item was focused.
            FocusedItemIndex = null;
        }

        void OnItemGotFocus(UIItem item)
        {
            foreach (UIItem other in Items)
            {
                if (other != item)
                {
                    other.LostFocus();
                }
            }
            FocusedItemIndex = Items.IndexOf(item);
        }

        void OnItemLostFocus(UIItem item)
        {
            // IndexOf gives -1 for an item not in Items, which never equals a stored index.
            if (FocusedItemIndex == Items.IndexOf(item))
            {
                FocusedItemIndex = null;
            }
        }

        /// <summary>
        /// Empty hook; subclasses act on a selected item here.
        /// </summary>
        protected virtual void OnItemSelected(UIItem item)
        {
        }

        public virtual void OnTelvafenInputConnectionChanged(bool connected)
        {
        }
    }
}
