/*
 * Maps each gaze-selected item of the flat player's control panel to a base-class player command,
 * and keeps the pause and mute sprites in line with the base's Paused and Mute state. Every
 * selection first notifies the info panel, then switches on the item's type; both progress bars
 * carry their value on a LocalPanoProgressBarItem. Pause, Continue and ToggleMute call the base
 * first and then redraw their sprite, so the sprite reads the new state.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    /// <summary>
    /// The flat player's gaze controls, shown while no remote is connected: each item below it runs its command when
    /// the gaze selects it.
    /// </summary>
    public class HeadControlPlayerControlPanel : PlayerControlPanelBase
    {
        public DYDelayQuit _DelayQuit;

        public UISprite PauseButtonSprite;
        public UISprite PauseButtonFocusSprite;
        public UISprite MuteButtonSprite;
        public UISprite MuteButtonFocusSprite;

        protected override void Awake()
        {
            base.Awake();
            // Backward and Forward items seek by this step through the base's GoBackward and
            // GoForward.
            SeekStep = 10;
        }

        public override void Show(bool show, bool paused, bool mute)
        {
            base.Show(show, paused, mute);
            // Both sprites are redrawn after the base call, so they follow whatever state Show
            // leaves.
            UpdatePauseButton();
            UpdateMuteButton();
        }

        protected override void OnItemSelected(OperatableItem operatableItem)
        {
            base.OnItemSelected(operatableItem);
            PlayerHeadControlItem item = (PlayerHeadControlItem)operatableItem;
            InfoPanel.OnControlButtonClick();
            switch (item.Type)
            {
                case PlayerHeadControlItemType.Cancel:
                    Back();
                    break;
                case PlayerHeadControlItemType.ShowToolbar:
                    InfoPanel.ShowBasicInfo(true);
                    break;
                case PlayerHeadControlItemType.Backward:
                    GoBackward(SeekStep);
                    break;
                case PlayerHeadControlItemType.Pause:
                // Pause and Continue share one toggle, so either item flips the current state,
                // whichever sprite it shows.
                case PlayerHeadControlItemType.Continue:
                    TogglePlayStatus();
                    break;
                case PlayerHeadControlItemType.Forward:
                    GoForward(SeekStep);
                    break;
                case PlayerHeadControlItemType.AddVolume:
                    IncreaseVolume();
                    break;
                case PlayerHeadControlItemType.DecreaseVolume:
                    DecreaseVolume();
                    break;
                case PlayerHeadControlItemType.Mute:
                    ToggleMute();
                    break;
                case PlayerHeadControlItemType.Settings:
                    ToggleMenu();
                    break;
                case PlayerHeadControlItemType.LockView:
                    LockView();
                    break;
                case PlayerHeadControlItemType.ProgressBar:
                    // Items of type ProgressBar or VolumeProgressBar must be
                    // LocalPanoProgressBarItem, or the cast throws; Value is passed on as the
                    // percent.
                    SeekToPercent(((LocalPanoProgressBarItem)item).Value);
                    break;
                case PlayerHeadControlItemType.VolumeProgressBar:
                    SetVolumePercent(((LocalPanoProgressBarItem)item).Value);
                    break;
                case PlayerHeadControlItemType.Jump:
                    JumpToVR();
                    break;
            }
        }

        /// <summary>
        /// Gazing at a control keeps the info shown; leaving it lets the info hide, unless the menu is open or the
        /// play is paused.
        /// </summary>
        protected override void OnItemGotFocus(OperatableItem operatableItem)
        {
            base.OnItemGotFocus(operatableItem);
            InfoPanel.ShowBasicInfo(false);
        }

        protected override void OnItemLostFocus(OperatableItem operatableItem)
        {
            base.OnItemLostFocus(operatableItem);
            if (!IsShowingMenu && !Paused)
            {
                InfoPanel.HideBasicInfo();
            }
        }

        /// <summary>
        /// The window hands Back to the panel shown (VideoPlayerWindow.OnBackButtonClick): two presses quit.
        /// </summary>
        public override void OnBackButtonClick()
        {
            ConfirmAndBack();
        }

        public override void Pause()
        {
            base.Pause();
            // Redrawn after base.Pause so the sprite shows the new Paused value.
            UpdatePauseButton();
        }

        public override void Continue()
        {
            base.Continue();
            UpdatePauseButton();
        }

        public override void ToggleMute()
        {
            base.ToggleMute();
            // Redrawn after the base toggles Mute, for the same reason.
            UpdateMuteButton();
        }

        void UpdatePauseButton()
        {
            // Paused shows the Play sprite and playing shows Pause, so the button shows the action
            // its toggle would take.
            PauseButtonSprite.spriteName = Paused ? "Play" : "Pause";
            PauseButtonFocusSprite.spriteName = Paused ? "Play_Focus" : "Pause_Focus";
        }

        protected override void UpdateMuteButton()
        {
            // Muted shows Mute_Item, unmuted Sound_Item, each with a matching focus sprite.
            MuteButtonSprite.spriteName = Mute ? "Mute_Item" : "Sound_Item";
            MuteButtonFocusSprite.spriteName = Mute ? "Mute_Item_Focus" : "Sound_Item_Focus";
        }
    }
}
