/*
 * Adds a joint home page in front of the base panel's grid, with the _onJoint flag routing Items,
 * remote-control keys and selection either to the joint items or to the base class. ShowJoint
 * switches between the two by deselecting, flipping the flag, toggling the joint pages' objects
 * and reselecting, so focus moves cleanly to the new set. The joint items' focus callbacks write
 * the FocusedItemIndex shared with the base class. SetJointPage must come before SetJointPageData,
 * which fills the items it collected.
 */
using System;
using System.Collections.Generic;

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// 带拼接首页的分页面板：设置了拼接页时它是表格前的第一页，遥控器在它的视频间左右移动，
    /// 向下或向后翻页进入表格，从表格第一行向上或向前翻页回到拼接页
    /// </summary>
    public class JointPageControllerPanel : PageControllerPanel
    {
        /// <summary>
        /// Invoked through OnJointItemSelected each time a joint item is selected.
        /// </summary>
        public Action<JointPageItem> JointItemSelect;

        private List<JointPagePanel> _jointPages;
        private readonly List<OperatableItem> _jointItems = new List<OperatableItem>();
        // 当前页是拼接页
        private bool _onJoint;

        public override List<OperatableItem> Items
        {
            // Returns a copy, so callers cannot change _jointItems.
            get { return _onJoint ? new List<OperatableItem>(_jointItems) : base.Items; }
        }

        /// <summary>
        /// null去掉拼接页。同一列表的后续页再次拼接时，拼接页保持用户离开时的样子
        /// </summary>
        public void SetJointPage(List<JointPagePanel> pages)
        {
            // Setting pages again while some are already set is ignored, which is how the joint
            // page keeps its state.
            if (pages != null && _jointPages != null)
            {
                return;
            }
            if (_jointPages != null)
            {
                // Runs before _jointPages is replaced, because ShowJoint hides the pages held in
                // that field.
                ShowJoint(false);
            }
            _jointPages = pages;
            _jointItems.Clear();
            if (pages == null)
            {
                return;
            }
            foreach (JointPagePanel page in pages)
            {
                foreach (JointPageItem item in page.Items)
                {
                    // ReSelectable lets every OK press select the same item again.
                    item.ReSelectable = true;
                    item.GotFocuseCallback = OnJointItemGotFocus;
                    item.LostFocusCallback = OnJointItemLostFocus;
                    item.SelectCallback = OnJointItemSelected;
                    _jointItems.Add(item);
                }
            }
            ShowJoint(true);
        }

        /// <summary>
        /// 依次填入拼接页的视频，多出的位置隐藏
        /// </summary>
        public void SetJointPageData(List<object> datas)
        {
            for (int i = 0; i < _jointItems.Count; ++i)
            {
                // With 6 items and 4 datas, items 0–3 get data and 4–5 are hidden.
                _jointItems[i].gameObject.SetActive(i < datas.Count);
                if (i < datas.Count)
                {
                    ((JointPageItem)_jointItems[i]).SetData(datas[i]);
                }
            }
        }

        public override void Reset()
        {
            base.Reset();
            SetJointPage(null);
        }

        public override void GotoNextPage()
        {
            if (_onJoint)
            {
                // On the joint page, next page leaves it for the grid instead of paging.
                LeaveJoint();
                return;
            }
            base.GotoNextPage();
        }

        public override void GotoPreviousPage()
        {
            // Only from the grid's first line; otherwise paging is left to the base class.
            if (!_onJoint && _jointPages != null && grid.CurrentLineIndex == 0)
            {
                ShowJoint(true);
                return;
            }
            base.GotoPreviousPage();
        }

        public override void OnLeftButtonClick()
        {
            if (_onJoint)
            {
                MoveToPreviousItem();
                return;
            }
            base.OnLeftButtonClick();
        }

        public override void OnRightButtonClick()
        {
            if (_onJoint)
            {
                MoveToNextItem();
                return;
            }
            base.OnRightButtonClick();
        }

        public override void OnUpButtonClick()
        {
            if (_onJoint)
            {
                if (Selected)
                {
                    // On the joint page the override below falls through to the base
                    // MoveToPreviousPanel, because its condition needs !_onJoint.
                    MoveToPreviousPanel();
                }
                return;
            }
            base.OnUpButtonClick();
        }

        public override void OnDownButtonClick()
        {
            if (_onJoint)
            {
                if (Selected)
                {
                    LeaveJoint();
                }
                return;
            }
            base.OnDownButtonClick();
        }

        public override void OnOkButtonClick()
        {
            if (_onJoint)
            {
                // Selects the focused joint item, which then raises JointItemSelect.
                if (Selected && FocusedItemIndex.HasValue)
                {
                    _jointItems[FocusedItemIndex.Value].Select();
                }
                return;
            }
            base.OnOkButtonClick();
        }

        /// <summary>
        /// 表格第一行向上时回到拼接页
        /// </summary>
        protected override void MoveToPreviousPanel()
        {
            if (!_onJoint && _jointPages != null)
            {
                ShowJoint(true);
                return;
            }
            base.MoveToPreviousPanel();
        }

        public override void SetSelected(bool selected)
        {
            if (!_onJoint)
            {
                base.SetSelected(selected);
                return;
            }
            // The base SetSelected works on the grid, so the joint case sets Selected itself.
            Selected = selected;
            if (!selected)
            {
                if (FocusedItemIndex.HasValue)
                {
                    // Remembered so that reselecting returns focus to the same item.
                    LastFocusedItemIndex = FocusedItemIndex;
                    _jointItems[FocusedItemIndex.Value].LostFocus();
                }
            }
            else if (PTInputManager.isConnectBlueTooth && _jointItems.Count > 0)
            {
                // Focus is only given while Bluetooth input is connected; it returns to the last
                // focused item, or to item 0 when there is none.
                _jointItems[LastFocusedItemIndex ?? 0].GotFocus();
            }
        }

        private void LeaveJoint()
        {
            // With an empty grid the panel stays on the joint page.
            if (grid.TotalItemCount > 0)
            {
                ShowJoint(false);
            }
        }

        /// <summary>
        /// 换页时焦点落到新一页的第一个元素
        /// </summary>
        private void ShowJoint(bool show)
        {
            bool selected = Selected;
            if (selected)
            {
                // Deselecting first makes the old set's focused item lose focus while _onJoint
                // still names that set.
                SetSelected(false);
            }
            _onJoint = show;
            foreach (JointPagePanel page in _jointPages)
            {
                page.gameObject.SetActive(show);
            }
            FocusedItemIndex = null;
            // Cleared so that the reselect below starts at the first item of the new page.
            LastFocusedItemIndex = null;
            if (selected)
            {
                SetSelected(true);
            }
        }

        void OnJointItemGotFocus(OperatableItem item)
        {
            // Keeps at most one joint item focused.
            foreach (OperatableItem other in _jointItems)
            {
                if (other != item)
                {
                    other.LostFocus();
                }
            }
            FocusedItemIndex = _jointItems.IndexOf(item);
        }

        void OnJointItemLostFocus(OperatableItem item)
        {
            // On the grid the shared index belongs to the grid items, so a joint item losing focus
            // must not clear it.
            if (_onJoint && FocusedItemIndex == _jointItems.IndexOf(item))
            {
                FocusedItemIndex = null;
            }
        }

        void OnJointItemSelected(OperatableItem item)
        {
            if (JointItemSelect != null)
            {
                JointItemSelect((JointPageItem)item);
            }
        }
    }
}
