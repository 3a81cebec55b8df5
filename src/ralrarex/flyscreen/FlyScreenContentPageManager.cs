/*
 * Wraps a PageControllerPanel for the fly-screen content list. It forwards remote-control keys to
 * the panel and turns the panel's item and page events into FlyContentData and page-index
 * callbacks. It also decides whether keyboard focus sits on the list or on the title window, based
 * on Bluetooth input state, item count and connection changes. FlyContent subscribes ItemSelected
 * and calls SetDatas; back on the bottom toolbar goes to FlyContent, while back sent to this
 * window itself is absorbed.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    public class FlyScreenContentPageManager : WinBase {

        #region Public Properties
        public PageControllerPanel PagePanel;
        /// <summary>
        /// Receives the entry behind a selected item; the cast in OnPagePanelItemSelected assumes
        /// every item's Data is a FlyContentData.
        /// </summary>
        public Action<FlyContentData> ItemSelected;

        public Action<int, int> PageChanged;
        #endregion

        #region Serialize Field
        [SerializeField]
        private WinBase _TitleWin;
        #endregion

        #region Local Fields
        public PageManager PageMgr;

        public ralrarex.localvideo.LocalBottomToolPanel _BottomTool;

        #endregion

        #region Private Methods
        /// <summary>
        /// PageChanged is added with += while the other panel hooks are replaced by assignment. The
        /// Telvafen handler is added to an event on the shared PTInputManager.
        /// </summary>
        protected virtual void Awake() {
            this.PagePanel.PageChanged += OnPagePanelPageChanged;
            this.PagePanel.ItemSelected = OnPagePanelItemSelected;
            this.PagePanel.SelectDownPanelCall = OnSelectUpPanel;
            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;
            _BottomTool.OnBack = OnBackClick;
        }

        /// <summary>
        /// With Bluetooth input and an empty list the title takes focus. Without Bluetooth input,
        /// neither this window nor the title is selected.
        /// </summary>
        void OnEnable() {
            if (PTInputManager.isConnectBlueTooth) {
                if (PageMgr.PagePanel.Items.Count <= 0) {
                    _TitleWin.IsSelected = true;
                }
            } else {
                IsSelected = false;
                _TitleWin.IsSelected = false;
            }
        }

        protected void OnBackClick() {
            FlyContent.Instance.OnBackButtonClick();
        }

        protected void OnPagePanelItemSelected(OperatableItem operatableItem) {
            if (ItemSelected != null) {
                ItemSelected((FlyContentData)((PageItem)operatableItem).Data);
            }
        }

        protected void OnPagePanelPageChanged() {
            if (PageChanged != null)
                PageChanged(this.PagePanel.CurrentPageIndex, this.PagePanel.PageCount);
        }

        protected void OnSelectUpPanel() {
            IsSelected = false;
            _TitleWin.IsSelected = true;
            _TitleWin.SelectDefault();
        }

        private void OnTelvafenCnn(bool connected) {
            if (connected) {
                IsSelected = false;
                _TitleWin.IsSelected = true;
            } else {
                IsSelected = false;
                _TitleWin.IsSelected = false;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Null is treated as an empty list. TotalItemCount is read after ClearItems and before
        /// InitData, and focus goes to the list only when that count and the new data are both
        /// non-zero; otherwise the title gets it. Without Bluetooth input, focus is left unchanged.
        /// </summary>
        public void SetDatas(List<object> datas) {
            this.PagePanel.ClearItems();
            if (datas == null) {
                datas = new List<object>();
            }
            bool isHave = false;
            if (PagePanel.TotalItemCount > 0) {
                isHave = true;
            }     
            this.PagePanel.InitData(datas);
            
            if (PTInputManager.isConnectBlueTooth) {
                if (isHave && datas.Count > 0) {
                    IsSelected = true;
                    _TitleWin.IsSelected = false;
                } else {
                    IsSelected = false;
                    _TitleWin.IsSelected = true;
                }
            }
        }

        #endregion

        #region Override Methods
        public override bool OnLeftButtonClick() {
            this.PagePanel.OnLeftButtonClick();
            return base.OnLeftButtonClick();
        }

        public override bool OnRightButtonClick() {
            this.PagePanel.OnRightButtonClick();
            return base.OnRightButtonClick();
        }

        /// <summary>
        /// Unlike the other arrow keys, the base handler runs before the panel here, and the result
        /// is always true.
        /// </summary>
        public override bool OnDownButtonClick() {
            base.OnDownButtonClick();
            this.PagePanel.OnDownButtonClick();
            return true;
        }

        public override bool OnUpButtonClick() {
            this.PagePanel.OnUpButtonClick();
            return base.OnUpButtonClick();
        }

        public override void SetSelect(bool bFlag) {
            base.SetSelect(bFlag);
            this.PagePanel.SetSelected(bFlag);
        }

        public override bool OnOkButtonClick() {
            this.PagePanel.OnOkButtonClick();
            return true;
        }

        /// <summary>
        /// Returns true without acting, so back received here does not propagate further.
        /// </summary>
        public override bool OnBackButtonClick() {
            return true;
        }
        #endregion

    }
}
