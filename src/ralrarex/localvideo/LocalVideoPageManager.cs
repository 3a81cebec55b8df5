/*
 * Wraps a paged list of local videos. It relays the list's page changes and item selections to the
 * ItemSelected and PageChanged listeners and forwards remote-control keys to the page panel.
 * Selection is shared with the title bar: the list and _TitleWin trade IsSelected according to the
 * Bluetooth controller state that PTInputManager reports. SetDatas remembers the selected item
 * when a folder is entered and focuses it again after returning; Reset clears that memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalVideoPageManager : WinBase
    {
        public PageManager PageMgr;

        [SerializeField]
        public TitleWin _TitleWin;

        public LocalBottomToolPanel _BottomTool;

        public Action<LocalVideoData> ItemSelected;

        public Action<int, int> PageChanged;

        /// <summary>
        /// GlobalIndex of the item that was selected when a folder was entered; -1 means there is
        /// nothing to restore.
        /// </summary>
        private int currentIndex = -1;

        /// <summary>
        /// Paired with currentIndex and passed with it to Focus when the outer list is shown again.
        /// </summary>
        private int currentPageIndex = -1;

        protected virtual void Awake()
        {
            // PageChanged is added with +=, while ItemSelected and SelectUpPanelCall are assigned,
            // which replaces any delegate already there.
            PageMgr.PagePanel.PageChanged += OnPagePanelPageChanged;
            PageMgr.PagePanel.ItemSelected = OnPagePanelItemSelected;
            PageMgr.PagePanel.SelectUpPanelCall = OnSelectUpPanel;
            // This subscribes to the PTInputManager singleton, and OnDestroy unsubscribes so that
            // events are no longer delivered to a destroyed window.
            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;
            _BottomTool.OnBack = OnBackClick;
        }

        private void OnDestroy()
        {
            // Skips the unsubscription when the input manager instance is already gone at
            // teardown.
            if (PTInputManager.Instance != null)
            {
                PTInputManager.Instance.TelvafenStatusChanged -= OnTelvafenCnn;
            }
        }

        private void OnEnable()
        {
            // Without a Bluetooth controller, the list starts unselected and the title bar's
            // settings menu highlight is cleared.
            if (!PTInputManager.isConnectBlueTooth)
            {
                IsSelected = false;
                SetTitleWin();
            }
        }

        protected void OnPagePanelItemSelected(OperatableItem operatableItem)
        {
            if (ItemSelected != null)
            {
                // Both casts require the item to be a PageItem whose Data is a LocalVideoData; any
                // other type throws InvalidCastException.
                ItemSelected((LocalVideoData)((PageItem)operatableItem).Data);
            }
        }

        protected void OnPagePanelPageChanged()
        {
            if (PageChanged != null)
            {
                PageChanged(PageMgr.PagePanel.CurrentPageIndex, PageMgr.PagePanel.PageCount);
            }
        }

        protected void OnBackClick()
        {
            _TitleWin.OnBackClick();
        }

        protected void OnSelectUpPanel()
        {
            IsSelected = false;
            _TitleWin.IsSelected = true;
        }

        private void OnTelvafenCnn(bool connected)
        {
            // A controller connecting moves selection to the title bar. A disconnect deselects the
            // list and clears the settings menu highlight.
            if (connected)
            {
                IsSelected = false;
                _TitleWin.IsSelected = true;
                return;
            }

            IsSelected = false;
            SetTitleWin();
        }

        public void Reset()
        {
            currentIndex = -1;
            currentPageIndex = -1;
        }

        public void SetDatas(List<object> datas)
        {
            // A null list becomes an empty one, so the panel is still reinitialised and ends up
            // empty.
            if (datas == null)
            {
                datas = new List<object>();
            }

            if (LocalList.Instance != null && LocalList.Instance.isInFolder)
            {
                // Reads the selected item's GlobalIndex before InitData replaces the items, so the
                // index refers to the outer list.
                currentIndex = (PageMgr.PagePanel.Items[PageMgr.PagePanel.SelectedItemIndex.Value] as PageItem).GlobalIndex;
                currentPageIndex = PageMgr.PagePanel.CurrentItemIndex;
            }

            PageMgr.PagePanel.InitData(datas);
            if (LocalList.Instance != null && LocalList.Instance.isInFolder && PTInputManager.isConnectBlueTooth)
            {
                IsSelected = true;
            }

            Debug.LogWarning("currentIndex " + currentIndex);
            // Back outside a folder with a remembered item: focus that item again, then reset
            // currentIndex so the restore happens only once.
            if (LocalList.Instance != null && !LocalList.Instance.isInFolder && currentIndex >= 0)
            {
                PageMgr.PagePanel.Focus(currentPageIndex, currentIndex);
                if (!PTInputManager.isConnectBlueTooth)
                {
                    IsSelected = false;
                }

                currentIndex = -1;
            }

            // The title bar keeps priority: if it holds selection, the list gives it up after
            // loading.
            if (_TitleWin.IsSelected)
            {
                IsSelected = false;
            }
        }

        /// <summary>
        /// Each direction key goes to the page panel first; the base WinBase handling then decides
        /// the return value.
        /// </summary>
        public override bool OnLeftButtonClick()
        {
            PageMgr.PagePanel.OnLeftButtonClick();
            return base.OnLeftButtonClick();
        }

        public override bool OnRightButtonClick()
        {
            PageMgr.PagePanel.OnRightButtonClick();
            return base.OnRightButtonClick();
        }

        public override bool OnDownButtonClick()
        {
            PageMgr.PagePanel.OnDownButtonClick();
            return base.OnDownButtonClick();
        }

        public override bool OnUpButtonClick()
        {
            PageMgr.PagePanel.OnUpButtonClick();
            return base.OnUpButtonClick();
        }

        public override void SetSelect(bool bFlag)
        {
            base.SetSelect(bFlag);
            PageMgr.PagePanel.SetSelected(bFlag);
        }

        /// <summary>
        /// OK and Back always report the key as handled; Back is consumed without any action here.
        /// </summary>
        public override bool OnOkButtonClick()
        {
            PageMgr.PagePanel.OnOkButtonClick();
            return true;
        }

        public override bool OnBackButtonClick()
        {
            return true;
        }

        private void SetTitleWin()
        {
            // OnItemClick on the settings menu hides both its background and focus sprites; the
            // title bar then loses selection.
            if (_TitleWin != null && (_TitleWin._SettingWin != null))
            {
                _TitleWin._SettingWin.OnItemClick();
                _TitleWin.IsSelected = false;
            }
        }
    }
}
