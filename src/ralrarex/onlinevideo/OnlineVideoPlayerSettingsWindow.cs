/*
 * Drives the in-player settings overlay for online video: the theater layout, previous and next
 * episode, quality tier, screen brightness and view lock. Show stores the episode detail, set
 * index, current quality and live flag, then rebuilds every panel from that state. Panel
 * selections either act in place or report the change through the callbacks and close the window.
 * Layout depends on whether head control is active: the close button, auto-hide, background height
 * and which buttons are listed all change with it. A repeating check closes the window after a
 * short idle time, and OnBackButtonClick stops that check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static Services;
using UnityEngine;

namespace ralrarex.onlinevideo
{
    public class OnlineVideoPlayerSettingsWindow : OperatableWindow
    {
        /// <summary>
        /// Groups a panel with its items and a label so they can be assigned together in the
        /// inspector; here it holds the theater-mode picker, whose items are highlighted in
        /// UpdateViewPanel.
        /// </summary>
        [Serializable]
        public class PanelAndItems
        {
            public OperatablePanel m_OP;
            /// <summary>
            /// Every entry is cast to OnlineVideoSwitchCinemaItem in UpdateViewPanel, so each must
            /// be of that type.
            /// </summary>
            public OperatableItem[] m_OIs;
            public UILabel m_UILabel;
        }

        public OperatablePanel TopPanel;
        public OperatableItem ModeButton;
        public OperatableItem RefreshButton;
        public OperatableButton PreviousButton;
        public OperatableButton NextButton;

        public OperatablePanel QualityPanel;
        public OperatableItem LowQualityButton;
        public OperatableItem NormalQualityButton;
        public OperatableItem HightQualityButton;
        public OperatableItem SuperQualityButton;

        public OperatablePanel BrightnessPanel;
        public OperatableButton DecreaseBrightnessButton;
        public OperatableButton IncreaseBrightnessButton;
        public UILabel BrightnessLabel;

        public OperatablePanel ViewPanel;
        public OLOperatableItem LockViewButton;
        public OLOperatableItem UnlockViewButton;

        public OperatableItem FocusPanel;
        public OperatableButton CloseButton;
        public UISprite Background;

        /// <summary>
        /// The current theater layout, loaded from OLPlayerData in Awake and written back by
        /// SwitchMode; its integer value indexes m_ThreatreModes.
        /// </summary>
        public OLTheaterModeType m_Theatre;
        public GameObject[] m_ThreatreModes;

        public OLVideoPlayerWindow PlayerWindow;
        public Action SwitchTheaterModeCallback { get; set; }
        /// <summary>
        /// Receives the new zero-based set index after Previous or Next; it is invoked without a
        /// null check, so it must be assigned before Show.
        /// </summary>
        public Action<int> ChangeSetCallback { get; set; }
        /// <summary>
        /// Receives the chosen quality as a resolution string such as "720".
        /// </summary>
        public Action<string> ChangeQualityCallback { get; set; }

        /// <summary>
        /// Optional; OnBackButtonClick invokes it only when it is set.
        /// </summary>
        public Action CancelCallback;
        public bool CanSwitchTheaterMode { get; set; }
        public UITable QualityTable;

        private readonly Color _normalTextColor = Color.white;
        private readonly Color _disabledTextColor = Color.grey;

        private const int BrightnessStep = 1;
        /// <summary>
        /// Brightness is an integer from 0 to MaxBrightness, shown as tenths, so 7 is displayed as
        /// 70 percent.
        /// </summary>
        private const int MaxBrightness = 10;

        private OnlineVideoDetail _detail;
        /// <summary>
        /// Compared with 0 and with _detail.Total - 1 to decide whether Previous and Next are
        /// offered.
        /// </summary>
        private int _setIndex;
        private string _quality;
        private bool LiveMode;

        public GameObject BlockBGZM;
        public GameObject BlockBGHead;

        public PanelAndItems m_TheatrePanelAndItems;

        protected override void Awake()
        {
            base.Awake();
            // Loaded before initModeUI so the matching theater mode object is the one shown.
            m_Theatre = OLPlayerData.TheaterMode;
            initModeUI();
            // All panels share the same focus handlers, so moving focus anywhere in the window
            // pauses or restarts auto-hide.
            TopPanel.ItemSelected = OnTopPanelItemSelected;
            TopPanel.ItemGotFocus = ItemGotFocus;
            TopPanel.ItemLostFocus = ItemLostFocus;
            QualityPanel.ItemSelected = OnQualityPanelItemSelected;
            QualityPanel.ItemGotFocus = ItemGotFocus;
            QualityPanel.ItemLostFocus = ItemLostFocus;
            BrightnessPanel.ItemSelected = OnBrightnessPanelItemSelected;
            BrightnessPanel.ItemGotFocus = ItemGotFocus;
            BrightnessPanel.ItemLostFocus = ItemLostFocus;
            ViewPanel.ItemSelected = OnViewPanelItemSelected;
            ViewPanel.ItemGotFocus = ItemGotFocus;
            ViewPanel.ItemLostFocus = ItemLostFocus;
            FocusPanel.GotFocuseCallback = ItemGotFocus;
            FocusPanel.LostFocusCallback = ItemLostFocus;
            CloseButton.SelectCallback = OnClose;

            // The theater picker reuses the top panel handler, where any
            // OnlineVideoSwitchCinemaItem switches to its own layout.
            m_TheatrePanelAndItems.m_OP.ItemSelected = OnTheatrePanelItemSelected;
            m_TheatrePanelAndItems.m_OP.ItemGotFocus = ItemGotFocus;
            m_TheatrePanelAndItems.m_OP.ItemLostFocus = ItemLostFocus;
        }

        private void OnTheatrePanelItemSelected(OperatableItem obj)
        {
            OnTopPanelItemSelected(obj);
        }

        private void Update()
        {
            // Runs every frame, so the mode button follows CanSwitchTheaterMode as soon as the
            // property changes.
            ModeButton.Clickable = CanSwitchTheaterMode;
        }

        public void Show(OnlineVideoDetail detail, int setIndex, string quality, bool liveMode)
        {
            base.Show();
            // State must be stored before UpdatePanels, because UpdateTopPanel and
            // UpdateQualityPanel read _detail, _setIndex, _quality and LiveMode.
            _detail = detail;
            _setIndex = setIndex;
            _quality = quality;
            LiveMode = liveMode;
            UpdatePanels();

            CloseButton.gameObject.SetActive(PlayerData.HeadControl);
            // Without head control a panel is preselected, BrightnessPanel in live mode because
            // TopPanel then has no items; with head control no panel starts selected and any
            // previous selection is cleared.
            if (!PlayerData.HeadControl)
            {
                SetSelectedPanel(liveMode ? BrightnessPanel : TopPanel);
            }
            else if (CurrentPanel)
            {
                CurrentPanel.SetSelected(false);
            }
            // Auto-hide is armed only under head control; CheckShowStatus runs every 0.5 seconds
            // after an initial 0.5 second delay.
            SetShowStatus(PlayerData.HeadControl);
            InvokeRepeating("CheckShowStatus", 0.5f, 0.5f);

            UpdateBG(PlayerData.HeadControl);
        }

        private void UpdateBG(bool headControl)
        {
            // Both backgrounds are hidden first, so at most one is visible, and neither outside
            // the partner play modes.
            BlockBGZM.SetActive(false);
            BlockBGHead.SetActive(false);

            if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive ||
                OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                if (headControl)
                {
                    BlockBGHead.SetActive(true);
                }
                else
                {
                    BlockBGZM.SetActive(true);
                }
            }
        }

        /// <summary>
        /// A connected input is treated like the absence of head control, so every layout call
        /// receives !connected as its head-control flag.
        /// </summary>
        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);
            UpdateViewPanel(!connected);
            CloseButton.gameObject.SetActive(!connected);
            SetShowStatus(!connected);
            // Under head control Show leaves no panel selected; when input connects, TopPanel is
            // selected so navigation has a starting point.
            if (CurrentPanel == null)
            {
                SetSelectedPanel(TopPanel);
            }

            UpdateBG(!connected);
        }

        public override void OnBackButtonClick()
        {
            base.OnBackButtonClick();
            // Stops the repeating idle check so a hidden window does not keep calling
            // OnBackButtonClick.
            CancelInvoke("CheckShowStatus");
            if (CancelCallback != null)
            {
                CancelCallback();
            }
        }

        public override void OnMenuButtonClick()
        {
            base.OnMenuButtonClick();
            // Both the base menu handler and the back handler run, so the menu button closes the
            // window the same way.
            OnBackButtonClick();
        }

        #region steup panels

        private void OnClose(OperatableItem operatableItem)
        {
            OnBackButtonClick();
        }

        private void UpdatePanels()
        {
            UpdateTopPanel(PlayerData.HeadControl);
            UpdateQualityPanel();
            UpdateBrightnessPanel(PlayerData.HeadControl);
            UpdateViewPanel(PlayerData.HeadControl);
        }
        //刷新视觉窗口
        private void OnViewPanelItemSelected(OperatableItem operatableItem)
        {
            // Refresh reloads the live stream and then only repaints the lock and unlock
            // highlights from the stored view lock; the return keeps it from being treated as an
            // unlock.
            if (RefreshButton == operatableItem)
            {
                OnlineVideoPlayerWindow.Instance.LiveRefreshSteam(true);
                bool viewLock = PlayerData.GetViewLock();
                if (viewLock)
                {
                    LockViewButton.SetSelectStatus(true);
                    UnlockViewButton.SetSelectStatus(false);
                }
                else
                {
                    UnlockViewButton.SetSelectStatus(true);
                    LockViewButton.SetSelectStatus(false);
                }
                return;
            }
            // Only LockViewButton locks; any other item in this panel unlocks. The lock is applied
            // to the scene first, then stored.
            var lockView = operatableItem == LockViewButton;
            SceneInitializer.Instance.SetViewLock(lockView, true);
            PlayerData.SetViewLock(lockView);
        }
        //刷新亮度面板
        private void OnBrightnessPanelItemSelected(OperatableItem operatableItem)
        {
            var brightness = GlobalService.GetBrightness();
            // In live mode without head control ModeButton is listed in this panel, so theater
            // switching is handled here as well.
            if (operatableItem == ModeButton)
            {
                var bButton = operatableItem as OnlineVideoSwitchCinemaItem;

                if (PlayerWindow.IsAnimatingBackground)
                {
                    return;
                }
                if (bButton != null)
                {
                    m_Theatre = bButton.m_TheatreType;
                    // One is subtracted because SwitchMode adds one, so the item's own type is the
                    // final layout: type 3 becomes 2, then 3.
                    m_Theatre = m_Theatre - 1;
                }
                SwitchMode();
                OnlineVideoUIVideoPlayerManager.Instance.AssignParent(m_Theatre);
                SwitchTheaterModeCallback();
            }
            else if (operatableItem == IncreaseBrightnessButton)
            {
                // Raising always re-enables Decrease. At the maximum nothing is saved; otherwise
                // the value rises by one and Increase is disabled on reaching 10, so 9 becomes 10.
                DecreaseBrightnessButton.Clickable = true;
                if (brightness >= MaxBrightness)
                {
                    return;
                }
                brightness += BrightnessStep;
                if (brightness >= MaxBrightness)
                {
                    brightness = MaxBrightness;
                    IncreaseBrightnessButton.Clickable = false;
                }
            }
            else
            {
                // Any item other than ModeButton and Increase counts as Decrease, which mirrors
                // the increase branch with 0 as the floor.
                IncreaseBrightnessButton.Clickable = true;
                if (brightness <= 0)
                {
                    return;
                }
                brightness -= BrightnessStep;
                if (brightness <= 0)
                {
                    brightness = 0;
                    DecreaseBrightnessButton.Clickable = false;
                }
            }

            GlobalService.SetBrightness(brightness);
            // The label shows the value divided by 10 as a whole percentage, so 4 is shown as 40
            // percent.
            BrightnessLabel.text = string.Format("{0:p0}", brightness / 10f);

        }
        //清晰度面板
        private void OnQualityPanelItemSelected(OperatableItem operatableItem)
        {
            string quality;

            if (operatableItem == LowQualityButton)
            {
                quality = "240";
            }
            else if (operatableItem == NormalQualityButton)
            {
                quality = "480";
            }
            else if (operatableItem == HightQualityButton)
            {
                quality = "720";
            }
            else
            {
                quality = "1080";
            }

            // Choosing the quality already playing does nothing and leaves the window open; a new
            // quality is reported and the window closes.
            if (quality != _quality)
            {
                _quality = quality;
                ChangeQualityCallback(_quality);
                OnBackButtonClick();
            }
        }
        //模式切换 和 上/下一集
        private void OnTopPanelItemSelected(OperatableItem operatableItem)
        {
            var bButton = operatableItem as OnlineVideoSwitchCinemaItem;
            if (operatableItem == ModeButton || bButton != null)
            {
                if (PlayerWindow.IsAnimatingBackground)
                {
                    return;
                }
                if (bButton != null)
                {
                    m_Theatre = bButton.m_TheatreType;
                    m_Theatre = m_Theatre - 1;
                }
                SwitchMode();
                OnlineVideoUIVideoPlayerManager.Instance.AssignParent(m_Theatre);
                SwitchTheaterModeCallback();
            }
            else if (operatableItem == PreviousButton)
            {
                // No bounds check is made here; UpdateTopPanel lists Previous only when _setIndex
                // is above 0 and Next only below _detail.Total - 1.
                _setIndex--;
                ChangeSetCallback(_setIndex);
                OnBackButtonClick();
            }
            else
            {
                _setIndex++;
                ChangeSetCallback(_setIndex);
                OnBackButtonClick();
            }
        }

        private void initModeUI()
        {
            ModeButton.ReSelectable = true;
            // Every mode object is hidden first, so exactly the one for m_Theatre stays visible;
            // an out-of-range value falls back to index 0.
            foreach (var t in m_ThreatreModes)
            {
                t.SetActive(false);
            }
            var mode = (int) m_Theatre;
            if (mode < 0 || mode >= m_ThreatreModes.Length)
            {
                mode = 0;
            }
            m_ThreatreModes[mode].SetActive(true);
        }
        //切换剧院模式
        private void SwitchMode()
        {
            // Advances one layout at a time and wraps to Theater once the value reaches 5; for
            // example 4 becomes 5, which is replaced by Theater.
            m_Theatre = m_Theatre + 1;
            if ((int)m_Theatre >= 5)
            {
                m_Theatre = OLTheaterModeType.Theater;
            }
            OLPlayerData.TheaterMode = m_Theatre;
            initModeUI();
        }
        //更新头部
        private void UpdateTopPanel(bool isHeadControl)
        {
            // In live mode the episode buttons are hidden, and Show starts selection on
            // BrightnessPanel.
            TopPanel.ClearItems();
            var itemList = new List<OperatableItem>();
            // ModeButton is listed unless the window is in live mode without head control; in that
            // case UpdateBrightnessPanel lists it instead.
            if (!LiveMode || isHeadControl)
            {
                itemList.Add(ModeButton);
            }
            if (!LiveMode)
            {
                PreviousButton.gameObject.SetActive(true);
                NextButton.gameObject.SetActive(true);
                // A disabled episode button stays visible but greyed out, is not clickable and is
                // left out of the panel's item list, so navigation skips it.
                if (_setIndex > 0)
                {
                    SetButtonLabelColor(PreviousButton, _normalTextColor);
                    itemList.Add(PreviousButton);
                    PreviousButton.Clickable = true;
                }
                else
                {
                    SetButtonLabelColor(PreviousButton, _disabledTextColor);
                    PreviousButton.Clickable = false;
                }

                if (_setIndex < _detail.Total - 1)
                {
                    SetButtonLabelColor(NextButton, _normalTextColor);
                    itemList.Add(NextButton);
                    NextButton.Clickable = true;
                }
                else
                {
                    SetButtonLabelColor(NextButton, _disabledTextColor);
                    NextButton.Clickable = false;
                }
            }
            else
            {
                PreviousButton.gameObject.SetActive(false);
                NextButton.gameObject.SetActive(false);
            }
            TopPanel.AddItems(itemList);
        }
        //加载清晰度面板 可选标清 高清 上清
        private void UpdateQualityPanel()
        {
            // In live mode the quality panel is not rebuilt, so its items are left as they were.
            if (LiveMode)
            {
                return;
            }
            QualityPanel.ClearItems();
            string quality;
            var itemList = new List<OperatableItem>();
            // The 240 button appears only in ScanPlayMode; otherwise it is hidden and left out of
            // the list.
            if (!OLPlayerData.ScanPlayMode)
            {
                LowQualityButton.gameObject.SetActive(false);
            }
            else
            {
                LowQualityButton.gameObject.SetActive(true);
                // A tier is offered when any album has that HdType or QualitySet contains it;
                // FirstOrDefault gives null when it is missing, which IsNullOrEmpty treats as
                // absent.
                var qualityData = _detail.Albums.FirstOrDefault(p => p.HdType == "240");
                quality = _detail.QualitySet.FirstOrDefault(s => s == "240");
                if (qualityData != null || !string.IsNullOrEmpty(quality))
                {
                    itemList.Add(LowQualityButton);
                    SetButtonLabelColor(LowQualityButton, _normalTextColor);
                    // Select or DeSelect marks the tier currently playing, so the highlight
                    // follows _quality.
                    if (_quality == "240")
                    {
                        LowQualityButton.Select();
                    }
                    else
                    {
                        LowQualityButton.DeSelect();
                    }
                    LowQualityButton.Clickable = true;
                }
                else
                {
                    SetButtonLabelColor(LowQualityButton, _disabledTextColor);
                    LowQualityButton.Clickable = false;
                }
            }
            var normalQualityData = _detail.Albums.FirstOrDefault(p => p.HdType == "480");
            quality = _detail.QualitySet.FirstOrDefault(s => s == "480");
            if (normalQualityData != null || !string.IsNullOrEmpty(quality))
            {
                itemList.Add(NormalQualityButton);
                SetButtonLabelColor(NormalQualityButton, _normalTextColor);
                if (_quality == "480")
                {
                    NormalQualityButton.Select();
                }
                else
                {
                    NormalQualityButton.DeSelect();
                }
                NormalQualityButton.Clickable = true;
            }
            else
            {
                SetButtonLabelColor(NormalQualityButton, _disabledTextColor);
                NormalQualityButton.Clickable = false;
            }

            var hightQualityData = _detail.Albums.FirstOrDefault(p => p.HdType == "720");
            quality = _detail.QualitySet.FirstOrDefault(s => s == "720");
            if (hightQualityData != null || !string.IsNullOrEmpty(quality))
            {
                itemList.Add(HightQualityButton);
                SetButtonLabelColor(HightQualityButton, _normalTextColor);
                if (_quality == "720")
                {
                    HightQualityButton.Select();
                }
                else
                {
                    HightQualityButton.DeSelect();
                }
                HightQualityButton.Clickable = true;
            }
            else
            {
                SetButtonLabelColor(HightQualityButton, _disabledTextColor);
                HightQualityButton.Clickable = false;
            }

            var superQualityData = _detail.Albums.FirstOrDefault(p => p.HdType == "1080");
            quality = _detail.QualitySet.FirstOrDefault(s => s == "1080");
            if (superQualityData != null || !string.IsNullOrEmpty(quality))
            {
                itemList.Add(SuperQualityButton);
                SetButtonLabelColor(SuperQualityButton, _normalTextColor);
                if (_quality == "1080")
                {
                    SuperQualityButton.Select();
                }
                else
                {
                    SuperQualityButton.DeSelect();
                }
                SuperQualityButton.Clickable = true;
            }
            else
            {
                SuperQualityButton.Clickable = false;
                SetButtonLabelColor(SuperQualityButton, _disabledTextColor);
            }

            QualityPanel.AddItems(itemList);

            // Padding of 13 when the 240 button is hidden and 0 when it is shown; Reposition then
            // lays out the table again with the new padding and visibility.
            if (!OLPlayerData.ScanPlayMode)
            {
                QualityTable.padding.x = 13f;
            }
            else
            {
                QualityTable.padding.x = 0f;
            }
            QualityTable.Reposition();
        }

        private void SetButtonLabelColor(OperatableItem button, Color color)
        {
            // Recolors every UILabel under the button, including those on nested children.
            var labels = button.GetComponentsInChildren<UILabel>();
            foreach (var label in labels)
            {
                label.color = color;
            }
        }
        //亮度面板
        private void UpdateBrightnessPanel(bool isHeadControl)
        {
            int brightness = GlobalService.GetBrightness();
            BrightnessLabel.text = string.Format("{0:p0}", brightness/10f);

            // ModeButton is taken out of Items directly before ClearItems; it is added back below
            // only in live mode without head control.
            if (BrightnessPanel.Items.Contains(ModeButton))
            {
                BrightnessPanel.Items.Remove(ModeButton);
            }

            BrightnessPanel.ClearItems();

            var itemList = new List<OperatableItem>();
            // In live mode without head control TopPanel is empty, so ModeButton is placed here
            // and nothing sits above this panel; otherwise navigation goes back to QualityPanel.
            if (LiveMode && !isHeadControl)
            {
                BrightnessPanel.PreviousPanel = null;
                itemList.Add(ModeButton);
            }
            else
            {
                BrightnessPanel.PreviousPanel = QualityPanel;
            }

            itemList.Add(DecreaseBrightnessButton);
            itemList.Add(IncreaseBrightnessButton);
            // Button states are set from the stored brightness, so a value of 0 opens with
            // Decrease disabled and 10 with Increase disabled.
            DecreaseBrightnessButton.Clickable = brightness > 0;
            IncreaseBrightnessButton.Clickable = brightness < MaxBrightness;
            BrightnessPanel.AddItems(itemList);
        }
        //视觉面板
        private void UpdateViewPanel(bool isHeadControl)
        {
            // Under head control ModeButton is hidden and theater layouts are chosen through the
            // cinema items instead.
            ModeButton.gameObject.SetActive(!isHeadControl);
            UpdateBrightnessPanel(isHeadControl);

            // The refresh button is shown only for live play without head control, and the
            // Contains check keeps it from being added more than once.
            if (OLPlayerData.IsLivePlayMode && !isHeadControl)
            {
                RefreshButton.gameObject.SetActive(true);
                RefreshButton.ReSelectable = true;
                if (!ViewPanel.Items.Contains(RefreshButton))
                {
                    ViewPanel.AddItems(new List<OperatableItem>{RefreshButton});
                }
            }
            else
            {
                RefreshButton.gameObject.SetActive(false);
            }

            OnlineVideoUITableManager.Instance.Binning(isHeadControl,LiveMode);

            if (isHeadControl)
            {
	            // Head-control height is 480, or 410 in live mode.
	            Background.height = LiveMode ? 410 : 480;
                //刷新视觉窗口剧院布局
                foreach (var oi in m_TheatrePanelAndItems.m_OIs)
                {
                    var oitem = (OnlineVideoSwitchCinemaItem) oi;
                    // Highlights only the cinema item whose type equals the current layout.
                    if (oitem.m_TheatreType == m_Theatre)
                    {
                        oitem.SetSelectStatus(true);
                    }
                    else
                    {
                        oitem.SetSelectStatus(false);
                    }
                }
            }
            else
            {
	            // Without head control the height is 550, or 410 in live mode, and the lock and
	            // unlock highlights follow the stored view lock.
	            Background.height = LiveMode ? 410 : 550;
                //刷新视觉窗口视觉
                bool viewLock = PlayerData.GetViewLock();
                if (viewLock)
                {
                    LockViewButton.SetSelectStatus(true);
                    UnlockViewButton.SetSelectStatus(false);
                }
                else
                {
                    UnlockViewButton.SetSelectStatus(true);
                    LockViewButton.SetSelectStatus(false);
                }
            }
        }

        #endregion

        #region auto hide settings window

        //自动隐藏
        private void ItemLostFocus(OperatableItem operatableItem)
        {
            // Losing focus restarts the idle timer, and auto-hide is rearmed only under head
            // control.
            SetShowStatus(PlayerData.HeadControl);
        }

        private void ItemGotFocus(OperatableItem operatableItem)
        {
            // While an item has focus the window never auto-hides.
            SetShowStatus(false);
        }

        private float _ShowTime = 0;
        private bool _AutoHid = false;

        private void SetShowStatus(bool autoHid)
        {
            // Records when the idle period started; CheckShowStatus measures from this time.
            _ShowTime = Time.time;
            _AutoHid = autoHid;
        }

        private void CheckShowStatus()
        {
            // The window closes once more than 2.5 seconds have passed; if armed at t=10, the
            // check at 12.5 does not fire (not greater) and the one near 13.0 does.
            if (_AutoHid && Time.time - _ShowTime > 2.5f)
            {
                OnBackButtonClick();
            }
        }

        #endregion
    }
}
