/*
 * Extends the base control panel for head-gaze input. Selected items are mapped to the base
 * playback, volume, menu and episode actions, and the pause and mute overrides repaint their
 * button sprites after the base logic runs. Focus changes show or hide the info panel's basic info
 * and the center cross. One-time guides are tracked in PlayerData, and locking the view starts a
 * half-second poll of head roll that unlocks once the head tilts into set ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Services;

namespace ralrarex.onlinevideo
{
    public class OLPlayerHeadControlPanel : OLPlayerControlPanelBase
    {
        public UISprite PauseButtonSprite;
        public UISprite PauseButtonFocusSprite;
        public UISprite MuteButtonSprite;
        public UISprite MuteButtonFocusSprite;

        public GameObject m_GuideObject;

        public GameObject m_HeadControlProgressObject;
        public GameObject m_ProgressObj;
        
        public OperatableItem[] ItemList;

        private bool m_IsShowToolbar = false;
        protected override void Awake()
        {
            base.Awake();
            SeekStep = 10;
        }

        /// <summary>
        /// Registers the inspector-assigned items with the operatable panel, then hooks the guide
        /// callback, which OnGuideCallback may later unhook.
        /// </summary>
        void Start()
        {
            ClearItems();
            AddItems(ItemList);

            InfoPanel.GuideCallback = OnGuideCallback;
        }

        public override void Show(bool show, bool paused, bool mute)
        {
            base.Show(show, paused, mute);
            if (show)
            {
                // The guide coroutine starts on each show but does nothing once the guide is
                // recorded as finished.
                StartCoroutine(DelayGuide());
            }

            UpdatePauseButton();
            UpdateMuteButton();
        }

        /// <summary>
        /// Waits one frame, then, the first time only, swaps the progress bar for the progress
        /// guide for 3 seconds. The guide is marked finished before it is shown, so it will not
        /// replay even if the wait is cut short.
        /// </summary>
        private IEnumerator DelayGuide()
        {
            yield return null;
            if (!PlayerData.IsGuideFinished(GuideType.OLHeadControlProgress))
            {
                PlayerData.FinishGuide(GuideType.OLHeadControlProgress);
                m_HeadControlProgressObject.SetActive(true);
                m_ProgressObj.SetActive(false);
                yield return new WaitForSeconds(3);
                m_HeadControlProgressObject.SetActive(false);
                m_ProgressObj.SetActive(true);
            }
        }

        public override void HideAllGuide()
        {
            m_GuideObject.SetActive(false);
        }

        /// <summary>
        /// While the view is locked, back only unlocks it; otherwise it goes through the two-step
        /// quit confirmation.
        /// </summary>
        public override void OnBackButtonClick()
        {
            if (IsLockView)
            {
                ResetView();
                return;
            }
            ConfirmAndBack();
        }

        protected override void OnItemSelected(OperatableItem operatableItem)
        {
            base.OnItemSelected(operatableItem);
            // Every item in ItemList must be an OLPlayerControlItem, or this cast throws.
            OLPlayerControlItem controlItem = (OLPlayerControlItem)operatableItem;
            Debug.LogWarning("OnItemSelected" + controlItem.Type.ToString());
            switch (controlItem.Type)
            {
                case OLPlayerControlItemType.Cancel:
                    Back();
                    break;

                // Backward and Forward change episode through ChangeSetCallback, with false and
                // true, rather than seeking.
                case OLPlayerControlItemType.Backward:
                    if (ChangeSetCallback != null)
                    {
                        ChangeSetCallback(false);
                    }
                    break;

                case OLPlayerControlItemType.Pause:
                case OLPlayerControlItemType.Continue:
                    TogglePlayStatus();
                    break;

                case OLPlayerControlItemType.Forward:
                    if (ChangeSetCallback != null)
                    {
                        ChangeSetCallback(true);
                    }
                    break;

                case OLPlayerControlItemType.AddVolume:
                    IncreaseVolume();
                    break;

                case OLPlayerControlItemType.DecreaseVolume:
                    DecreaseVolume();
                    break;

                case OLPlayerControlItemType.Mute:
                    ToggleMute();
                    break;

                case OLPlayerControlItemType.Settings:
                    ToggleMenu();
                    break;

                case OLPlayerControlItemType.Guide:
                    m_GuideObject.SetActive(false);
                    break;

                case OLPlayerControlItemType.AdjustView:
                    AdjustmentView.Instance.OnSelectCallback(controlItem);
                    break;

                case OLPlayerControlItemType.LockView:
                    ToggleLockView();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Locks the view and starts tracking, hides basic info, shows the unlock tip now and hides
        /// it after 5 seconds, then polls HeadControlUnlockView every 0.5 seconds. The poll is
        /// started by method name, so that string and the one in CancelInvoke must match the
        /// method's name.
        /// </summary>
        private void ToggleLockView()
        {
            SceneInitializer.Instance.SetViewLock(true,false);
            PlayerData.SetViewLock(true);
            PlayerData.StartTracker = true;
            InfoPanel.BasicInfo.SetActive(false);
            StartCoroutine(HideUnlockTip(0, true));
            StartCoroutine(HideUnlockTip(5, false));
            InvokeRepeating("HeadControlUnlockView", 0, 0.5f);
        }

        /// <summary>
        /// The cast requires InfoPanel to be an OLHeadControlInfoPanel whenever the lock is used.
        /// </summary>
        private IEnumerator HideUnlockTip(float waitTime, bool isChange)
        {
            yield return new WaitForSeconds(waitTime);
            ((OLHeadControlInfoPanel)InfoPanel).IsShowLockTip(isChange);
        }

        /// <summary>
        /// Reads the head's z Euler angle, 0 to 360 degrees, and unlocks once it lies in 270–330 or
        /// 30–90, or in those ranges shifted by 180 when the screen is flipped. For example, z of
        /// 300 unlocks when unflipped, and 120 unlocks when flipped. Unlocking also offers the
        /// control guide and stops the repeat.
        /// </summary>
        private void HeadControlUnlockView()
        {
            bool isLowhead = false;
            Vector3 fixedRotation = Mojing.SDK.headPose.Orientation.eulerAngles;
            if (PlayerData.ScreenFlipped)
            {
                if ((fixedRotation.z > 210f && fixedRotation.z < 270f) ||
                    (fixedRotation.z > 90f && fixedRotation.z < 150f))
                {
                    isLowhead = true;
                }
            }
            else
            {
                if ((fixedRotation.z > 270f && fixedRotation.z < 330f) ||
                    (fixedRotation.z > 30f && fixedRotation.z < 90f))
                {
                    isLowhead = true;
                }
            }
            if (isLowhead)
            {
                SceneInitializer.Instance.SetViewLock(false);
                PlayerData.SetViewLock(false);
                OnGuideCallback();
                CancelInvoke("HeadControlUnlockView");
            }
        }

        /// <summary>
        /// Shows the pause icon while playing and the play icon while paused; these sprite names
        /// must exist in the sprites' atlas.
        /// </summary>
        public override void UpdatePauseButton()
        {
            if (!Paused)
            {
                PauseButtonSprite.spriteName = "btn_pause";
                PauseButtonFocusSprite.spriteName = "btn_pause_focus";
            }
            else
            {
                PauseButtonSprite.spriteName = "btn_play";
                PauseButtonFocusSprite.spriteName = "btn_play_focus";
            }
        }

        void UpdateMuteButton()
        {
            if (Mute)
            {
                MuteButtonSprite.spriteName = "btn_nosound";
                MuteButtonFocusSprite.spriteName = "btn_nosound_focus";
            }
            else
            {
                MuteButtonSprite.spriteName = "btn_sound";
                MuteButtonFocusSprite.spriteName = "btn_sound_focus";
            }
        }

        protected override void OnItemGotFocus(OperatableItem operatableItem)
        {
            base.OnItemGotFocus(operatableItem);
            OLPlayerControlItem controlItem = (OLPlayerControlItem)operatableItem;
            // Once the show-toolbar item has lost focus, any other typed item gaining focus hides
            // basic info at once; the switch below may show it again.
            if (controlItem.Type != OLPlayerControlItemType.None &&
                m_IsShowToolbar)
            {
                InfoPanel.HideBasicInfoNow();
            }
            switch (controlItem.Type)
            {
                case OLPlayerControlItemType.Guide:
                    break;

                // Refocusing the show-toolbar item resets the flag and shows basic info, unless
                // the view is locked.
                case OLPlayerControlItemType.ShowToolbar:
                    if (!OnlineVideoManager.Instance.IsViewLock())
                    {
                        m_IsShowToolbar = false;
                        InfoPanel.ShowBasicInfo(false);
                    }
                    break;

                case OLPlayerControlItemType.HideToolbar:
                    if (!OnlineVideoManager.Instance.IsViewLock())
                    {
                        InfoPanel.HideBasicInfoNow();
                    }
                    break;

                case OLPlayerControlItemType.HidePanel:
                    // The center cross is hidden over this item unless playback status is paused;
                    // losing focus restores it.
                    if (OnlineVideoPlayerWindow.Status != OLVideoPlayStatus.Paused)
                    {
                        CenterCross.Instance.Show(false);
                    }
                    break;

                case OLPlayerControlItemType.Continue:
                case OLPlayerControlItemType.None:
                    break;

                default:
                    InfoPanel.ShowBasicInfo(false);
                    break;
            }
        }

        protected override void OnItemLostFocus(OperatableItem operatableItem)
        {
            base.OnItemLostFocus(operatableItem);
            OLPlayerControlItem controlItem = (OLPlayerControlItem)operatableItem;

            switch (controlItem.Type)
            {
                case OLPlayerControlItemType.Guide:
                    break;

                case OLPlayerControlItemType.HidePanel:
                    CenterCross.Instance.Show(true);
                    break;

                case OLPlayerControlItemType.ShowToolbar:
                    m_IsShowToolbar = true;
                    break;

                default:
                    // Basic info stays up while the menu is open or playback is paused.
                    if (!IsShowingMenu && !Paused)
                    {
                        InfoPanel.HideBasicInfo();
                    }
                    break;
            }
        }

        /// <summary>
        /// Pause, Continue and the volume methods repaint their sprites after the base logic.
        /// TogglePlayStatus calls these overrides, so its path repaints too.
        /// </summary>
        public override void Pause()
        {
            base.Pause();
            UpdatePauseButton();
        }

        public override void Continue()
        {
            base.Continue();
            UpdatePauseButton();
        }

        public override void IncreaseVolume()
        {
            base.IncreaseVolume();
            UpdateMuteButton();
        }

        public override void DecreaseVolume()
        {
            base.DecreaseVolume();
            UpdateMuteButton();
        }

        public override void ToggleMute()
        {
            base.ToggleMute();
            UpdateMuteButton();
        }

        /// <summary>
        /// Ignored while the view is locked. The first call shows the control guide for 3 seconds
        /// and records it as finished; a later call unhooks itself from InfoPanel so it is not
        /// called again.
        /// </summary>
        private void OnGuideCallback()
        {
            if (OnlineVideoManager.Instance.IsViewLock())
                return;

            if (!PlayerData.IsGuideFinished(GuideType.OLPlayerControl))
            {
                StartCoroutine(DelayGuideHide());
                PlayerData.FinishGuide(GuideType.OLPlayerControl);
            }
            else
            {
                InfoPanel.GuideCallback = null;
                return;
            }
        }

        private IEnumerator DelayGuideHide()
        {
            m_GuideObject.SetActive(true);
            yield return new WaitForSeconds(3);
            m_GuideObject.SetActive(false);
        }

    }
}
