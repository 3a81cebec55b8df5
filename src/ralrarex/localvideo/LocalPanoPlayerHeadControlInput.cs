/*
 * Turns gaze ("head control") input into control panel actions. Awake registers the panel's
 * buttons and bars with the OperatablePanel base, whose focus and select events arrive in the
 * overrides below. Focus and select are ignored while PTInputManager.isConnectBlueTooth is set,
 * although lost focus still stops repeated seeking in that case. Keeping focus on the forward or
 * backward button arms a repeating seek that Update drives. Selecting a seek or volume button also
 * flashes a simulated press through a coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoPlayerHeadControlInput : OperatablePanel
    {
        /// <summary>
        /// SeekStep is the first seek step in seconds. SeekTime is both the focus delay before
        /// repeating starts and the interval between step doublings.
        /// </summary>
        private const int SeekStep = 5;
        private const float SeekTime = 5;
        public LocalPanoPlayerControlPanel ControlPanel;

        /// <summary>
        /// _startProgressTime is when focus began, _lastProgressTime is the time of the last
        /// repeated step, and _changeProgressStartTime is the time of the last doubling.
        /// </summary>
        private bool _isForward;
        private bool _isChangingProgress;
        private float _changeProgressStartTime;
        private int _lastChangeProgressStep;
        private float _startProgressTime;
        private float _lastProgressTime;

        /// <summary>
        /// Holds the button whose press is being simulated, or null.
        /// </summary>
        private PlayerHeadControlItem _simulatedButton;

        protected override void Awake()
        {
            base.Awake();

            AddItems(new List<OperatableItem>
            {
                ControlPanel.AddVolumeButton,
                ControlPanel.DecreaseVolumeButton,
                ControlPanel.ShowHeadControlPanel,
                ControlPanel.FowardButton,
                ControlPanel.BackwardButton,
                ControlPanel.PauseButton,
                ControlPanel.AdjustVolumeItem,
                ControlPanel.AdjustPlayProgressItem,
                ControlPanel.MuteButton,
                ControlPanel.JumpButton,
                ControlPanel.PickUpButton,
            });
        }

        private void Update()
        {
            if (_isChangingProgress)
            {
                ChangeProgress();
            }
        }

        //前进后退
        private void ChangeProgress()
        {
            // For example, with focus at t=0 nothing happens until t passes 5. Just after that, a
            // 5-second step is sent and the step doubles to 10. Steps of 10 then follow each
            // second until the next doubling to 20, up to a cap of 40. The control panel applies
            // the accumulated offset only once steps stop for 2 s, which is usually after focus
            // leaves.
            float time = Time.time;
            if (time - _startProgressTime > SeekTime)
            {
                if (time - _lastProgressTime >= 1.0f)
                {
                    _lastProgressTime = time;
                    if (_isForward)
                    {
                        ControlPanel.GoForward(_lastChangeProgressStep);
                    }
                    else
                    {
                        ControlPanel.GoBackward(_lastChangeProgressStep);
                    }
                }
                if (time - _changeProgressStartTime > SeekTime)
                {
                    _lastChangeProgressStep *= 2;
                    if (_lastChangeProgressStep > 40)
                    {
                        _lastChangeProgressStep = 40;
                    }
                    _changeProgressStartTime = time;
                }
            }
        }

        //执行选中操作
        protected override void OnItemSelected(OperatableItem operatableItem)
        {
            // Selection is ignored while the Bluetooth controller flag is set.
            if (PTInputManager.isConnectBlueTooth)
            {
                return;
            }
            base.OnItemSelected(operatableItem);
            PlayerHeadControlItem item = (PlayerHeadControlItem)operatableItem;
            switch (item.Type)
            {
                case PlayerHeadControlItemType.Pause:
                    ControlPanel.TogglePlayStatus();
                    break;
                case PlayerHeadControlItemType.Backward:
                    // A select adds one 5-second step only if less than SeekTime has passed since
                    // _changeProgressStartTime. Focus on a seek button sets that time, and each
                    // doubling moves it forward.
                    if (Time.time - _changeProgressStartTime < SeekTime)
                    {
                        ControlPanel.GoBackward(SeekStep);
                    }
                    StartSimulatingPress(item);
                    break;
                case PlayerHeadControlItemType.Forward:
                    if (Time.time - _changeProgressStartTime < SeekTime)
                    {
                        ControlPanel.GoForward(SeekStep);
                    }
                    StartSimulatingPress(item);
                    break;
                case PlayerHeadControlItemType.AddVolume:
                    ControlPanel.IncreaseVolume();
                    StartSimulatingPress(item);
                    break;
                case PlayerHeadControlItemType.DecreaseVolume:
                    ControlPanel.DecreaseVolume();
                    StartSimulatingPress(item);
                    break;
                case PlayerHeadControlItemType.Mute:
                    ControlPanel.ToggleMute();
                    break;
                case PlayerHeadControlItemType.VolumeProgressBar:
                    ControlPanel.AdjustVolume(ControlPanel.AdjustVolumeItem.Value);
                    break;
                case PlayerHeadControlItemType.ProgressBar:
                    ControlPanel.AdjustPlayProgress(ControlPanel.AdjustPlayProgressItem.Value);
                    break;
                case PlayerHeadControlItemType.Jump:
                    ControlPanel.JumpToVR();
                    break;
                case PlayerHeadControlItemType.PickUp:
                    ControlPanel.PickUp();
                    break;
            }
        }
        
        //获得焦点
        protected override void OnItemGotFocus(OperatableItem operatableItem)
        {
            if (PTInputManager.isConnectBlueTooth)
            {
                return;
            }
            // While an item has focus, the centre cross is shown and the info panel is kept
            // visible without auto-hide. Losing focus reverses both and restarts the 5-second
            // auto-hide.
            CenterCross.Instance.Show(true);
            ControlPanel.Show(false);
            base.OnItemGotFocus(operatableItem);
            PlayerHeadControlItem item = (PlayerHeadControlItem)operatableItem;
            switch (item.Type)
            {
                case PlayerHeadControlItemType.Backward:
                    OnChangeProgress(false);
                    break;
                case PlayerHeadControlItemType.Forward:
                    OnChangeProgress(true);
                    break;
                case PlayerHeadControlItemType.VolumeProgressBar:
                    ControlPanel.InfoPanel.ShowVolumeProgressBarThumb(true);
                    break;
                case PlayerHeadControlItemType.ProgressBar:
                    ControlPanel.InfoPanel.ShowPlayProgressBarThumb(true);
                    break;
            }
        }
        
        //失去焦点
        protected override void OnItemLostFocus(OperatableItem operatableItem)
        {
            if (PTInputManager.isConnectBlueTooth)
            {
                // Repeated seeking is stopped even in Bluetooth mode, so it does not keep running
                // after gaze leaves.
                _isChangingProgress = false;
                return;
            }
            CenterCross.Instance.Show(false);
            ControlPanel.Show(true);
            base.OnItemLostFocus(operatableItem);
            PlayerHeadControlItem item = (PlayerHeadControlItem)operatableItem;
            switch (item.Type)
            {
                case PlayerHeadControlItemType.Backward:
                    _isChangingProgress = false;
                    break;
                case PlayerHeadControlItemType.Forward:
                    _isChangingProgress = false;
                    break;
                case PlayerHeadControlItemType.VolumeProgressBar:
                    ControlPanel.InfoPanel.ShowVolumeProgressBarThumb(false);
                    break;
                case PlayerHeadControlItemType.ProgressBar:
                    ControlPanel.InfoPanel.ShowPlayProgressBarThumb(false);
                    break;
            }
            // This has an effect only if this item is the one being simulated.
            EndSimulatingPress(item);
        }
        
        //改变进度
        private void OnChangeProgress(bool isForward)
        {
            // Resets every timer to now and the step to 5, so each new focus starts the delay and
            // the doubling from scratch.
            _isChangingProgress = true;
            _lastChangeProgressStep = SeekStep;
            _changeProgressStartTime = Time.time;
            _isForward = isForward;
            _startProgressTime= _changeProgressStartTime;
            _lastProgressTime = _changeProgressStartTime;
        }

        //模拟按下快退快进音量加减按钮
        private void StartSimulatingPress(PlayerHeadControlItem button)
        {
            // The first select on a button only records it and turns off its waiting display, with
            // no flash. Each later select on the same button shows the focused sprite and hides it
            // 0.3 s later. StopAllCoroutines cancels the earlier hide so rapid selects keep the
            // sprite visible.
            if (_simulatedButton != button)
            {
                _simulatedButton = button;
                _simulatedButton.ShowFocusedSprite(false);
                _simulatedButton.ShowWaiting = false;
            }
            else
            {
                _simulatedButton.ShowFocusedSprite(true);
                StopAllCoroutines();
                StartCoroutine(DelayHideFocusSprite(_simulatedButton));
            }
        }

        //结束模拟按下
        private void EndSimulatingPress(PlayerHeadControlItem button)
        {
            if (_simulatedButton == button)
            {
                // Restores the waiting display and cancels any pending sprite hide.
                _simulatedButton.ShowWaiting = true;
                _simulatedButton = null;
                StopAllCoroutines();
            }
        }

        //延迟隐藏焦点效果
        private IEnumerator DelayHideFocusSprite(PlayerHeadControlItem button)
        {
            yield return new WaitForSeconds(0.3f);
            button.ShowFocusedSprite(false);
        }
    }
}
