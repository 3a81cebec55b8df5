/*
 * Drives a playback overlay made of a basic-info block (title, quality, progress slider and
 * times), a container of transient tips of which at most one shows at a time, and a quit message.
 * Player code pushes state in through the Show and Update methods. ShowTip is the one switch that
 * turns all tip objects off, records _currentTip, arms the hide timers and brings up the basic
 * info for most tips. Update runs CheckStatus each frame, which compares Time.time with the stored
 * show times to hide things after DelayTime seconds, while _paused keeps the basic info and the
 * pause tip up.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

namespace ralrarex.localvideo
{
    public class PlayerInfoPanelBase : MonoBehaviour
    {
        public enum TipType
        {
            Pause = 0,
            Loading,
            AddVolume,
            DecreaseVolume,
            Mute,
            UnMute,
            GoForward,
            GoBackward,
            HideLoading
        }

        // basic info
        public GameObject BasicInfo;
        public UILabel NameLabel;
        public GameObject QualityObj;
        public UILabel QualityLabel;
        public UISlider PlayProgressSlider;
        public UILabel CurrentTimeLabel;
        public UILabel TotalTimeLabel;
        public bool IsCanShowBaseInfo = true;
        /// <summary>
        /// Set only by ShowPauseTip and cleared by Reset; while true, CheckStatus leaves the basic
        /// info up and ShowLoadingTip does nothing.
        /// </summary>
        protected bool _paused;
        /// <summary>
        /// Null means no tip; lets ShowPauseTip(false) and HidLoadingTip clear only a tip they own.
        /// </summary>
        protected TipType? _currentTip;

        public GameObject Tips;
        public GameObject PauseTip;
        public GameObject LoadingTip;
        public GameObject AddVolumeTip;
        public GameObject DecreaseVolumeTip;
        public GameObject MuteTip;
        public GameObject UnMuteTip;
        public GameObject GoForwardTip;
        public GameObject GoBackwardTip;
        
        public UILabel LoadingTipLabel;
        public UILabel GoForwardTipLabel;
        public UILabel GoBackwardTipLabel;

        public GameObject QuitMessage;
        protected bool _startHideBasicInfo;
        /// <summary>
        /// Time.time of the last show or timer restart; CheckStatus hides the basic info once more
        /// than DelayTime seconds have passed since it.
        /// </summary>
        protected float _basicInfoShowTime;

        protected bool _startHideTipInfo;
        protected float _tipInfoShowTime;

		/// <summary>
		/// Seconds, shared by the basic-info timeout, the tip timeout and the quit-message delay.
		/// </summary>
		protected const float DelayTime = 5;

        public PlayerControlPanelBase PlayerControlPanel;

		/// <summary>
		/// Invoked each time CheckStatus auto-hides the basic info; HideBasicInfoNow does not call
		/// it.
		/// </summary>
		public Action GuideCallback;

        void Start()
        {
        }

        protected virtual void Update()
        {
            CheckStatus();
        }

        /// <summary>
        /// Restarting the show time keeps the basic info up for another DelayTime seconds after
        /// each control click.
        /// </summary>
        public void OnControlButtonClick()
        {
            _basicInfoShowTime = Time.time;
        }

        public virtual void OnControlItemGetFocus(OperatableItem item)
        {
        }

        public virtual void OnControlItemLostFocus(OperatableItem item)
        {
        }

        //fetch the set info from the player control panel 
        public virtual void InitSetInfo(int curSet, int maxSet)
        {

        }

        /// <summary>
        /// A null name leaves the title as it is. The quality string picks one of three label texts
        /// for "480", "720" and "1080"; any other value, null included, reaches the default branch
        /// and hides the quality object.
        /// </summary>
        public virtual void UpdateTitle(string movieName, string quality)
        {
            if (movieName != null)
            {
                NameLabel.text = movieName;
                Util.LabelWarp(NameLabel);
            }
            QualityObj.SetActive(true);
            switch(quality)
                {
                    case "480":
                        QualityLabel.text = "标清";
                        break;
                    case "720":
                        QualityLabel.text = "高清";
                        break;
                    case "1080":
                        QualityLabel.text = "超清";
                        break;
                    default:
                        QualityObj.SetActive(false);
                        break;
                }
        }

        public virtual void UpdateVolumeInfo(int currentVolume, int maxVolume)
        {
        }

        /// <summary>
        /// Both arguments are milliseconds. The slider gets the played fraction, so 30000 of 120000
        /// gives 0.25, and a zero total leaves it at 0 rather than dividing by zero. Both seek tips
        /// also show the current time.
        /// </summary>
        public virtual void UpdatePlayProgres(int nSeek, int nAllSeek)
        {
            string currentTime = FormatIntToTimeStr(nSeek);
            string totalTime = FormatIntToTimeStr(nAllSeek);
            float sliderValue = 0;
            if (nAllSeek != 0)
            {
                sliderValue = (float)nSeek / (float)nAllSeek;
            }
            CurrentTimeLabel.text = currentTime;
            TotalTimeLabel.text = totalTime;
            PlayProgressSlider.value = sliderValue;
            GoForwardTipLabel.text = currentTime;
            GoBackwardTipLabel.text = currentTime;
        }

        /// <summary>
        /// Truncates milliseconds to whole seconds and formats them as h:mm:ss with an unpadded
        /// hour, e.g. 3725000 gives 3725 s, then 62 min 5 s, then 1 h 2 min, so "1:02:05".
        /// </summary>
        public string FormatIntToTimeStr(int nSeek)
        {
            int hour = 0;
            int minute = 0;
            int second = nSeek / 1000;
            if (second >= 60)
            {
                minute = second / 60;
                second = second % 60;
            }
            if (minute >= 60)
            {
                hour = minute / 60;
                minute = minute % 60;
            }
            string strM = minute < 10 ? "0" + minute : minute.ToString();
            string strS = second < 10 ? "0" + second : second.ToString();
            return hour + ":" + strM + ":" + strS;
        }



        /// <summary>
        /// Returns early while showing is disabled or the menu is open, which also suppresses the
        /// basic info that ShowTip brings up.
        /// </summary>
        public void ShowBasicInfo(bool autoHide)
        {
            if (!IsCanShowBaseInfo) return;
			if (PlayerControlPanel.IsShowingMenu)
			{
				return;
			}
            DebugHelper.Log("ShowBasicInfo");

            // If playback was continuing on a Telvafen panel, showing info marks it paused and
            // redraws its pause button.
            TelvafenPlayerControlPanel telvafenPlayerControlPanel = null;
            if(PlayerControlPanel is TelvafenPlayerControlPanel)
            {
                telvafenPlayerControlPanel = PlayerControlPanel as TelvafenPlayerControlPanel;
            }
            if( telvafenPlayerControlPanel != null
                && telvafenPlayerControlPanel.isContinue)
            {
                telvafenPlayerControlPanel.Paused = true;
                telvafenPlayerControlPanel.UpdatePauseButton();
                telvafenPlayerControlPanel.isContinue = false;
            }

            _startHideBasicInfo = autoHide;
            _basicInfoShowTime = Time.time;
            BasicInfo.SetActive(true);
        }

        public void HideBasicInfoNow()
        {
            DebugHelper.Log("HideBasicInfoNow");
            BasicInfo.SetActive(false);
        }

        /// <summary>
        /// Does not hide at once; it restarts the timer so CheckStatus hides the block DelayTime
        /// seconds later.
        /// </summary>
        public void HideBasicInfo()
        {
            _startHideBasicInfo = true;
            _basicInfoShowTime = Time.time;
        }

        /// <summary>
        /// _paused is set before ShowTip so the Pause case and CheckStatus see the new state.
        /// Unpausing clears tips only if the pause tip is current, so a tip shown meanwhile is not
        /// cut short.
        /// </summary>
        public void ShowPauseTip(bool pause)
        {
            _paused = pause;
            if (pause)
            {
                ShowTip(TipType.Pause);
            }
            else
            {
                if (_currentTip == TipType.Pause)
                {
                    ShowTip(null);
                }
            }
        }

        /// <summary>
        /// A null or empty message hides the text label but still shows the loading tip.
        /// </summary>
        public void ShowLoadingTip(string message)
        {
            if( _paused) return;
            if (message == null || message.Length < 1)
            {
                LoadingTipLabel.gameObject.SetActive(false);
            }
            else
            {
                LoadingTipLabel.gameObject.SetActive(true);
                LoadingTipLabel.text = message;
            }
            ShowTip(TipType.Loading);
            DebugHelper.Log(">>>Loading show basePanel");
        }

        /// <summary>
        /// Showing HideLoading turns all tips off but leaves the container active and timed, so
        /// CheckStatus deactivates it DelayTime seconds later.
        /// </summary>
        public void HidLoadingTip()
        {
            if (_currentTip == TipType.Loading)
            {
                ShowTip(TipType.HideLoading);
            }
        }

        public void ShowVolumeTip(bool add)
        {
            if (add)
            {
                ShowTip(TipType.AddVolume);
            }
            else
            {
                ShowTip(TipType.DecreaseVolume);
            }

        }

        public void ShowMuteTip(bool mute)
        {
            if (mute)
            {
                ShowTip(TipType.Mute);
            }
            else
            {
                ShowTip(TipType.UnMute);
            }
        }

        public void ShowProgressChangedTip(bool forward)
        {
            if (forward)
            {
                ShowTip(TipType.GoForward);
            }
            else
            {
                ShowTip(TipType.GoBackward);
            }
        }

        //Call before GOBACK;
        public virtual void Reset()
        {
            // Clearing the flags along with the objects stops a later CheckStatus pass from
            // bringing the pause tip back.
            QuitMessage.SetActive(false);
            BasicInfo.SetActive(false);
            Tips.SetActive(false);
            _paused = false;
            _currentTip = null;
            _startHideBasicInfo = false;
            _startHideTipInfo = false;
        }

        /// <summary>
        /// Null ends tips and arms the basic info to hide after DelayTime. Otherwise the tip timer
        /// starts; Pause cancels it and shows basic info with no auto-hide, Loading shows no basic
        /// info, and the volume, mute and seek tips show it with auto-hide. Both volume tips are
        /// skipped when AddVolumeTip is unassigned.
        /// </summary>
        public virtual void ShowTip(TipType? tipType)
        {
            Tips.SetActive(false);
            PauseTip.SetActive(false);
            LoadingTip.SetActive(false);
            if( AddVolumeTip != null)
            {
                AddVolumeTip.SetActive(false);
                DecreaseVolumeTip.SetActive(false);
            }
            MuteTip.SetActive(false);
            UnMuteTip.SetActive(false);
            GoForwardTip.SetActive(false);
            GoBackwardTip.SetActive(false);

            _currentTip = tipType;
            if (tipType == null)
            {
                _startHideTipInfo = false;
                _basicInfoShowTime = Time.time;
                _startHideBasicInfo = true;
                return;
            }


            _startHideTipInfo = true;
            _tipInfoShowTime = Time.time;
            Tips.SetActive(true);
            if (tipType != null)
            {
                switch (tipType)
                {
                    case TipType.Pause:
                        PauseTip.SetActive(true);
                        _startHideTipInfo = false;
                        ShowBasicInfo(false);
                        break;
                    case TipType.Loading:
                        LoadingTip.SetActive(true);
                        break;
                    case TipType.AddVolume:
                        if(AddVolumeTip != null)
                            AddVolumeTip.SetActive(true);
                        ShowBasicInfo(true);
                        break;
                    case TipType.DecreaseVolume:
                        if(DecreaseVolumeTip != null)
                            DecreaseVolumeTip.SetActive(true);
                        ShowBasicInfo(true);
                        break;
                    case TipType.GoForward:
                        GoForwardTip.SetActive(true);
                        ShowBasicInfo(true);
                        break;
                    case TipType.GoBackward:
                        GoBackwardTip.SetActive(true);
                        ShowBasicInfo(true);
                        break;
                    case TipType.Mute:
                        MuteTip.SetActive(true);
                        ShowBasicInfo(true);
                        break;
                    case TipType.UnMute:
                        UnMuteTip.SetActive(true);
                        ShowBasicInfo(true);
                        break;
                }
            }

        }

        protected virtual void CheckStatus()
        {
            // While not paused, an active basic-info block is hidden once DelayTime seconds have
            // passed since _basicInfoShowTime.
            if (!_paused && BasicInfo.activeSelf)
            {
                if (Time.time - _basicInfoShowTime > DelayTime)
                {
                    BasicInfo.SetActive(false);
                    if(GuideCallback != null)
                    {
                        GuideCallback();
                    }
                }
            }
            // An expired tip while paused turns back into the pause tip, which stops the timer.
            // Otherwise only the container is hidden and _startHideTipInfo stays set, so this
            // branch hides it again each frame until the next ShowTip.
            if (_startHideTipInfo)
            {
                if (Time.time - _tipInfoShowTime > DelayTime)
                {
                    if (_paused)
                    {
                        ShowTip(TipType.Pause);
                    }
                    else
                    {
                        Tips.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Each call starts its own coroutine, which hides the message DelayTime seconds later.
        /// </summary>
        public void ShowQuitMessage()
        {
            QuitMessage.SetActive(true);
            StartCoroutine(DelayHideQuitMessage());
        }

        public void HideQuitMessage()
        {
            QuitMessage.SetActive(false);
        }
        
        IEnumerator DelayHideQuitMessage()
        {
            yield return new WaitForSeconds(DelayTime);
            HideQuitMessage();
        }

        public bool IsQuitTipShown()
        {
            return QuitMessage.activeSelf;
        }

    }
}
