/*
 * Maps a directional remote's OK, back and arrow keys onto the control panel. While BasicInfo is
 * hidden, an OK or arrow press only reveals it with focus on the pause button, and the action
 * itself is dropped. While BasicInfo is visible, each such press renews the 5-second auto-hide,
 * the arrows move focus along the focused item's neighbour links, and OK runs the focused item's
 * action. Back hides the visible info, or otherwise starts the quit confirmation.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoPlayerTelvafenInput : MonoBehaviour
    {
        private const int SeekStep = 5;
        public LocalPanoPlayerControlPanel ControlPanel;
        public PlayerHeadControlItem currentItem;
        private bool _isChangingProgress;
        private bool _isForward;
        private float _changeProgressStartTime;
        private int _lastChangeProgressStep;
        private float _lastProgressTime;

        private void Update()
        {
            if (_isChangingProgress)
            {
                ChangeProgress();
            }
        }

        //连续两秒快进快退步长加倍
        private void ChangeProgress()
        {
            // Steps once per second and doubles the step every 2 s, up to 40. For example,
            // starting at 5 from t=0, it sends 5 at t=1, then 5 at t=2 and doubles to 10, then 10
            // at t=3, then 10 at t=4 and doubles to 20.
            float time = Time.time;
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
            if (time - _changeProgressStartTime >= 2)
            {
                _changeProgressStartTime = time;
                _lastChangeProgressStep *= 2;
                if (_lastChangeProgressStep > 40)
                {
                    _lastChangeProgressStep = 40;
                }
            }
        }

        //确定键点击
        public void OnOkButtonClick()
        {
            if (DefaultFocus())
            {
                ItemSelected();
            }
        }
        
        //点击后执行快进快退暂停音量加减等一系列动作
        private void ItemSelected()
        {
            // Forward and Backward send a single 5-second step. The control panel collects
            // repeated presses and applies them once 2 s pass with no further step.
            switch (currentItem.Type)
            {
                case PlayerHeadControlItemType.Backward:
                    _isForward = false;
                    _isChangingProgress = true; 
                    _changeProgressStartTime = Time.time;
                    _lastProgressTime = _changeProgressStartTime;
                    _lastChangeProgressStep = SeekStep;
                    _isChangingProgress = false;
                    ControlPanel.GoBackward(SeekStep);
                    break;
                case PlayerHeadControlItemType.Pause:
                case PlayerHeadControlItemType.Continue:
                    ControlPanel.TogglePlayStatus();
                    break;
                case PlayerHeadControlItemType.Forward:
                    _isForward = true;
                    _isChangingProgress = true;
                    _changeProgressStartTime = Time.time;
                    _lastProgressTime = _changeProgressStartTime;
                    _lastChangeProgressStep = SeekStep;
                    _isChangingProgress = false;
                    ControlPanel.GoForward(SeekStep);
                    break;
                case PlayerHeadControlItemType.AddVolume:
                    ControlPanel.IncreaseVolume();
                    break;
                case PlayerHeadControlItemType.DecreaseVolume:
                    ControlPanel.DecreaseVolume();
                    break;
                case PlayerHeadControlItemType.Jump:
                    ControlPanel.JumpToVR();
                    break;
                case PlayerHeadControlItemType.PickUp:
                    ControlPanel.PickUp();
                    break;
            }
        }

        //返回键点击
        public void OnBackButtonClick()
        {
            // When the info is visible, Back only hides it and drops focus. The quit confirmation
            // comes only on a press while the info is hidden.
            if (!ControlPanel.InfoPanel.BasicInfo.activeSelf)
            {
                ControlPanel.ConfirmAndBack();
            }
            else
            {
                if (currentItem)
                {
                    currentItem.LostFocus();
                }
                ControlPanel.InfoPanel.BasicInfo.SetActive(false);
            }
        }

        //左键点击
        public void OnLeftButtonClick()
        {
            // Focus moves only if a neighbour exists in that direction. The old item loses focus
            // before the new one gains it.
            if (DefaultFocus() && currentItem.LeftWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.LeftWin;
                currentItem.GotFocus();
            }
        }

        //右键点击
        public void OnRightButtonClick()
        {
            if (DefaultFocus() && currentItem.RightWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.RightWin;
                currentItem.GotFocus();
            }
        }
        
        //上键点击
        public void OnUpButtonClick()
        {
            if (DefaultFocus() && currentItem.TopWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.TopWin;
                currentItem.GotFocus();
            }
        }
        
        //下键点击
        public void OnDownButtonClick()
        {
            if (DefaultFocus() && currentItem.BottomWin != null)
            {
                currentItem.LostFocus();
                currentItem = currentItem.BottomWin;
                currentItem.GotFocus();
            }
        }

        //默认焦点设置
        private bool DefaultFocus()
        {
            // Returns false after setting up the default focus, which tells callers to drop the
            // key. Both branches call ShowBasicInfo(true), which also restarts the auto-hide
            // timer.
            if (!ControlPanel.InfoPanel.BasicInfo.activeSelf)
            {
                if (currentItem)
                {
                    currentItem.LostFocus();
                }
                ControlPanel.PauseButton.GotFocus();
                currentItem = ControlPanel.PauseButton;
                ControlPanel.InfoPanel.ShowBasicInfo(true);
                return false;
            }
            else
            {
                ControlPanel.InfoPanel.ShowBasicInfo(true);
                return true;
            }
        }
    }
}
