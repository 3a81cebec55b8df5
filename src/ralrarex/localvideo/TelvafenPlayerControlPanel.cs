/*
 * Drives the on-screen playback controls used with the Telvafen input: arrow keys move focus
 * between linked PlayerHeadControlItem entries, OK activates the focused item, and the pause and
 * mute sprites follow the player state. The first key press while InfoPanel.BasicInfo is hidden
 * only reveals it with the pause button focused; later presses act on currentItem. Choosing
 * forward or backward starts a held seek that Update repeats through ChangeProgress, with a step
 * that grows over time, until OnOkButtonPressUp clears the flags. isPressed stops further OK
 * clicks from restarting a seek that is already held.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class TelvafenPlayerControlPanel : PlayerControlPanelBase
    {
        public PlayerHeadControlItem FowardButton;
        public PlayerHeadControlItem BackwardButton;
        public PlayerHeadControlItem PauseButton;
        public PlayerHeadControlItem DecreaseVolumeButton;
        public PlayerHeadControlItem AddVolumeButton;

        public UISprite PauseButtonSprite;
        public UISprite PauseButtonFocusSprite;
        public UISprite MuteButtonSprite;
        public UISprite MuteButtonFocusSprite;

       
        /// <summary>
        /// Set to false when a held seek starts and to true once ChangeProgress has issued a repeat
        /// step.
        /// </summary>
        private bool _IsForwardOrBack = false;

        /// <summary>
        /// Casts the base InfoPanel, so it throws InvalidCastException if InfoPanel is any other
        /// panel type.
        /// </summary>
        private TelvafenPlayerInfoPanel TelvafenInfoPanel
        {
            get
            {
                return (TelvafenPlayerInfoPanel)this.InfoPanel;
            }
        }

		protected override void Awake()
        {
			base.Awake();

            // The step passed to GoForward or GoBackward on the first press of a seek, and the
            // starting value that ChangeProgress doubles.
            this.SeekStep = 5;
        }

        void OnEnable()
        {
            this.UpdatePauseButton();
            this.UpdateMuteButton();
        }

        void OnDisable()
        {
            // Drops the highlight from the old item and resets focus to the pause button, so the
            // next activation starts from a known item.
            if (currentItem)
            {
                currentItem.LostFocus();
            }

            currentItem = PauseButton;
        }

        /// <summary>
        /// True from the start of a forward or backward seek until OK is released; ItemSelected
        /// checks it so a seek is not restarted while held.
        /// </summary>
        bool isPressed = false;
        protected override void Update()
        {
            base.Update();
            if (this._isChangingProgress)
            {
                this.ChangeProgress();

            }
        }

        /// <summary>
        /// DefaultFocus returns false on the press that only reveals the info panel, so the base
        /// handler and ItemSelected run only when the panel was already visible.
        /// </summary>
        public override void OnOkButtonClick()
        {
            if (DefaultFocus())
            {
                base.OnOkButtonClick();
                ItemSelected();
            }          
        }

        /// <summary>
        /// Issues at most one seek per second of Time.time and doubles the step every two seconds,
        /// up to 40. With SeekStep 5, ItemSelected seeks 5 at t0, then this method seeks 5 at t0+1
        /// and t0+2, doubles to 10, seeks 10 at t0+3 and t0+4, doubles to 20, and so on, holding at
        /// 40.
        /// </summary>
        private void ChangeProgress()
        {
            if (!this._isChangingProgress)
                return;
            var currentTime = Time.time;
            if (currentTime - this.LastProgressTime >= 1.0f)
            {
                this.LastProgressTime = currentTime;
                _IsForwardOrBack = true;
                if (this._isForward)
                {
                    this.GoForward(this._lastChangeProgressStep);
                }
                else
                {
                    this.GoBackward(this._lastChangeProgressStep);
                }
            }

            // Checked after the seek, so a doubled step is first used on the next one-second tick.
            if ((currentTime - this._changeProgressStartTime) >= 2.0f)
            {
                this._changeProgressStartTime = currentTime;
                this._lastChangeProgressStep *= 2;
                if (this._lastChangeProgressStep > 40)
                    this._lastChangeProgressStep = 40;
            }
        }

        public PlayerHeadControlItem currentItem;
        public bool isContinue = false;

        public override void CopyToOther(PlayerControlPanelBase other)
        {
            base.CopyToOther(other);
            // After the base copy, reapplies the view lock stored in PlayerData, but only while
            // this panel is active in the hierarchy.
            if (base.gameObject.activeInHierarchy)
            {
                SceneInitializer.Instance.SetViewLock(PlayerData.GetViewLock(), false);
            }           
        }

        /// <summary>
        /// Refreshes both sprites after the base call has applied the paused and mute values passed
        /// in.
        /// </summary>
        public override void Show(bool show, bool paused, bool mute)
        {
            base.Show(show,paused,mute);
            this.UpdatePauseButton();
            this.UpdateMuteButton();
        }

        public override void IncreaseVolume()
        {
            base.IncreaseVolume();
            this.UpdateMuteButton();
        }

        public override void DecreaseVolume()
        {
            base.DecreaseVolume();
            this.UpdateMuteButton();
        }

        public override void Pause()
        {
            base.Pause();
            this.UpdatePauseButton();
        }

        public override void Continue()
        {
            base.Continue();
            this.UpdatePauseButton();
        }

        /// <summary>
        /// Ends a held seek; clearing isPressed lets the next OK on forward or backward start a new
        /// one.
        /// </summary>
        public override void OnOkButtonPressUp()
        {
            base.OnOkButtonPressUp();
            this._isChangingProgress = false;
            isPressed = false;
        }

        /// <summary>
        /// Shows the Pause icon while playing and the Play icon while paused, keeping the normal
        /// and focus sprites in step.
        /// </summary>
        public void UpdatePauseButton()
        {
            if (!this.Paused)
            {
                this.PauseButtonSprite.spriteName = "Pause";
                this.PauseButtonFocusSprite.spriteName = "Pause_Focus";
            }
            else
            {
                this.PauseButtonSprite.spriteName = "Play";
                this.PauseButtonFocusSprite.spriteName = "Play_Focus";
            }
            DebugHelper.Log("PauseButtonSprite.spriteName" + PauseButtonSprite.spriteName);
        }

        protected override void UpdateMuteButton()
        {
            if (this.Mute)
            {
                this.MuteButtonSprite.spriteName = "Mute_Item";
                this.MuteButtonFocusSprite.spriteName = "Mute_Item_Focus";
            }
            else
            {
                this.MuteButtonSprite.spriteName = "Sound_Item";
                this.MuteButtonFocusSprite.spriteName = "Sound_Item_Focus";
            }
        }

        public override void OnBackButtonClick()
        {
            // While the info panel is hidden, Back goes through ConfirmAndBack; while it is shown,
            // Back only hides it and removes focus from the current item.
            if (!InfoPanel.BasicInfo.activeSelf)
            {
                this.ConfirmAndBack();
            }
            else
            {
                if (currentItem)
                {
                    currentItem.LostFocus();
                }
                this.InfoPanel.BasicInfo.SetActive(false);
            }
        }

        public override void OnMenuButtonClick()
        {
            base.ToggleMenu();
        }

        public override void OnLeftButtonClick()
        {
            // All four direction handlers follow this pattern: the first press only reveals the
            // panel, and focus stays put when the item has no neighbour in that direction.
            if (DefaultFocus()&&currentItem.LeftWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.LeftWin;
                currentItem.GotFocus();
            }
        }

        public override void OnRightButtonClick()
        {
            if (DefaultFocus() && currentItem.RightWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.RightWin;
                currentItem.GotFocus();
            }
        }

        public override void OnUpButtonClick()
        {
            if (DefaultFocus() && currentItem.TopWin != null) {
                currentItem.LostFocus();
                currentItem = currentItem.TopWin;
                currentItem.GotFocus();
            }
                
        }

        public override void OnDownButtonClick()
        {
            if (DefaultFocus() && currentItem.BottomWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.BottomWin;
                currentItem.GotFocus();
            }
               
        }

        /// <summary>
        /// Returns false when BasicInfo was hidden, after focusing PauseButton and showing the
        /// panel, so the waking key press does nothing else; otherwise shows the panel again and
        /// returns true so callers act on currentItem.
        /// </summary>
        private bool DefaultFocus()
        {
            if (!InfoPanel.BasicInfo.activeSelf)
            {
                if (currentItem)
                {
                    currentItem.LostFocus();
                }
                PauseButton.GotFocus();
                currentItem = PauseButton;
                this.InfoPanel.ShowBasicInfo(true);
                return false;
            }
            else
            {
                InfoPanel.ShowBasicInfo(true);
                return true;
            }
        }

        /// <summary>
        /// Time.time of the last seek step; ChangeProgress compares it with one second.
        /// </summary>
        private float LastProgressTime = 0.0f;

        /// <summary>
        /// Runs the action of the focused item; callers reach it only after DefaultFocus returned
        /// true.
        /// </summary>
        private void ItemSelected()
        {
            InfoPanel.OnControlButtonClick();
            switch (currentItem.Type)
            {
                case PlayerHeadControlItemType.Backward:
                    {
                        if (!isPressed)
                        {
                            // Both timers start now, so the first repeat comes one second after
                            // this immediate seek.
                            this._isForward = false;
                            this._isChangingProgress = true;
                            this._changeProgressStartTime = Time.time;
                            this.LastProgressTime = this._changeProgressStartTime;
                            this._lastChangeProgressStep = this.SeekStep;
                            _IsForwardOrBack = false;
                            isPressed = true;
                            this.GoBackward(this.SeekStep);
                        }
                    }
                    break;
                case PlayerHeadControlItemType.Pause:
                // Pause and Continue items share one toggle, after which the sprite is refreshed.
                case PlayerHeadControlItemType.Continue:
                    this.TogglePlayStatus();
                    this.UpdatePauseButton();
                    break;
                case PlayerHeadControlItemType.Forward:
                    {
                        if (!isPressed)
                        {
                            this._isForward = true;
                            this._isChangingProgress = true;
                            this._changeProgressStartTime = Time.time;
                            this.LastProgressTime = this._changeProgressStartTime;
                            this._lastChangeProgressStep = this.SeekStep;
                            _IsForwardOrBack = false;
                            DebugHelper.Log("SeekStep" + this.SeekStep);
                            isPressed = true;
                            this.GoForward(this.SeekStep);
                        }
                    }
                    break;
                case PlayerHeadControlItemType.AddVolume:
                    this.IncreaseVolume();
                    break;
                case PlayerHeadControlItemType.DecreaseVolume:
                    this.DecreaseVolume();
                    break;
                case PlayerHeadControlItemType.Jump:
                    this.JumpToVR();
                    break;
            }
        }
    }
}
