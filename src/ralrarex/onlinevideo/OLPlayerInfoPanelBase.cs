/*
 * Drives the on-screen information overlay of the online video player. It shows the title,
 * episode, quality, play progress and time labels, and one transient tip at a time such as pause,
 * loading, volume, mute or seek. ShowTip is the single entry point that hides every tip object,
 * records the current tip and arms the timers. CheckStatus runs each frame from Update and uses
 * those timers to auto-hide the basic info and the tips after DelayTime seconds. While paused, the
 * pause tip is kept or restored. PlayerControlPanel is consulted so that the basic info is never
 * shown over an open menu.
 */
using com.mobject.mediacore;
using ralrarex.onlinevideo;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ralrarex.onlinevideo
{
    public class OLPlayerInfoPanelBase : MonoBehaviour
    {
        public GameObject BasicInfo;
        public UILabel NameLabel;
        public GameObject QualityObj; public UILabel QualityLabel;
        public UISlider PlayProgressSlider;
        public UILabel CurrentTimeLabel;
        public UILabel TotalTimeLabel;
        public UILabel TitleTips;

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
        public OLPlayerControlPanelBase PlayerControlPanel;

        /// <summary>
        /// Seconds used for every auto-hide: basic info, tips, the title tip and the quit message.
        /// </summary>
        protected const float DelayTime = 5f;
        public bool IsCanShowBaseInfo = true;

        /// <summary>
        /// Set by ShowPauseTip. While true, loading tips are ignored, basic info never auto-hides,
        /// and an expired tip reverts to the pause tip.
        /// </summary>
        protected bool _paused;
        protected TipType? _currentTip;
        protected bool _startHideBasicInfo;
        /// <summary>
        /// Time.time when the basic info was last shown or touched. CheckStatus measures the
        /// DelayTime countdown from this value.
        /// </summary>
        protected float _basicInfoShowTime;
        protected bool _startHideTipInfo;
        /// <summary>
        /// Time.time when the current tip was shown. It is only acted on while _startHideTipInfo is
        /// true.
        /// </summary>
        protected float _tipInfoShowTime;
        public enum TipType
        {
            Pause,
            Loading,
            AddVolume,
            DecreaseVolume,
            Mute,
            UnMute,
            GoForward,
            GoBackward,
            HideLoading
        }

        public TipType? CurTipType
        {
            get { return _currentTip; }
        }
        /// <summary>
        /// Invoked by CheckStatus each time the basic info auto-hides.
        /// </summary>
        public Action GuideCallback;
        void Start()
        {

        }

        protected virtual void Update()
        {
            CheckStatus();
        }

        public void OnControlButtonClick()
        {
            // Restarts the basic info countdown so that it stays up while the user keeps pressing
            // controls.
            _basicInfoShowTime = Time.time;
        }

        public virtual void OnControlItemGetFocus(OperatableItem item)
        {
        }

        public virtual void OnControlItemLostFocus(OperatableItem item)
        {
        }

        public virtual void InitSetInfo(int curSet, int maxSet)
        {

        }

        /// <summary>
        /// A non-empty name shows the title tip for DelayTime seconds. A null or empty name hides
        /// it at once.
        /// </summary>
        public virtual void ShowTitleTips(string movieName)
        {
            if (!string.IsNullOrEmpty(movieName))
                StartCoroutine(DelayHideTitle(movieName));
            else
                TitleTips.gameObject.SetActive(false);
        }

        protected IEnumerator DelayHideTitle(string name)
        {
            // The name is cut by StringHelper.Truncate with 64 as the limit before it is
            // displayed.
            TitleTips.text = StringHelper.Truncate(name, 64); ;
            TitleTips.gameObject.SetActive(true);
            yield return new WaitForSeconds(DelayTime);
            TitleTips.gameObject.SetActive(false);
        }

        public virtual void UpdateTitle(string movieName, string quality)
        {
            if (movieName != null)
            {
                NameLabel.gameObject.SetActive(true);
                string settr = string.Empty;

                // Type ids 2, 3 and 4 of the window's current detail count as serials and get an
                // episode suffix.
                bool isSerial = OnlineVideoPlayerWindow.Instance.Detail.TypeId == 2 || OnlineVideoPlayerWindow.Instance.Detail.TypeId == 3 || OnlineVideoPlayerWindow.Instance.Detail.TypeId == 4;
                if (isSerial)
                {
                    if (OnlineVideoPlayerWindow.CurrentSet.HasValue)
                    {
                        // CurrentSet is zero-based, so set 0 is shown as episode 1.
                        settr = "  第 " + (OnlineVideoPlayerWindow.CurrentSet.Value + 1).ToString() + " 集";
                    }
                    else
                    {
                        settr = string.Empty;
                    }
                }
                NameLabel.text = movieName + settr;
                Util.LabelWarp(NameLabel);
            }
            else
            {
                NameLabel.gameObject.SetActive(false);
            }

            if (quality == null)
            {
                QualityObj.SetActive(false);
            }
            else
            {
                QualityObj.SetActive(true);
                // Maps the quality string to a label: "240", "480", "720" and "1080". Any other
                // non-null value hides the quality object, the same as null.
                switch (quality)
                {
                    case "240":
                        QualityLabel.text = "流畅";
                        break;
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
        }

        public virtual void UpdateVolumeInfo(int currentVolume, int maxVolume)
        {
        }

        public virtual void UpdatePlayProgres(int nSeek, int nAllSeek)
        {
            String current = FormatIntToTimeStr(nSeek);
            String total = FormatIntToTimeStr(nAllSeek);
            float progress = 0f;
            // A zero total leaves the slider at 0 and avoids a division by zero.
            if (nAllSeek != 0)
            {
                progress = (float)nSeek / nAllSeek;
            }

            CurrentTimeLabel.text = current;
            TotalTimeLabel.text = total;
            PlayProgressSlider.value = progress;

            // 滑动 tip
            GoForwardTipLabel.text = current;
            GoBackwardTipLabel.text = current;
        }

        /// <summary>
        /// Converts milliseconds to h:mm:ss, with minutes and seconds zero-padded and hours left
        /// unpadded. For example, 3725000 gives ss 3725, then mm 62 and ss 5, then hh 1 and mm 2,
        /// so the result is "1:02:05". The remainder below a whole second is dropped.
        /// </summary>
        public string FormatIntToTimeStr(int nSeek)
        {
            int hh = 0;
            int mm = 0;
            int ss = nSeek / 1000;

            if (ss >= 60)
            {
                mm = ss / 60;
                ss %= 60;
            }
            if (mm >= 60)
            {
                hh = mm / 60;
                mm %= 60;
            }

            string tempMM = mm < 10 ? "0" + mm : mm.ToString();
            string tempSS = ss < 10 ? "0" + ss : ss.ToString();

            return hh + ":" + tempMM + ":" + tempSS;
        }

        /// <summary>
        /// Returns without effect when IsCanShowBaseInfo is false or the control panel's menu is
        /// showing. Otherwise it shows the info and restarts its countdown.
        /// </summary>
        public void ShowBasicInfo(bool autoHide)
        {
            if(!IsCanShowBaseInfo)
            {
                return;
            }
            if (PlayerControlPanel.IsShowingMenu)
            {
                return;
            }
            _startHideBasicInfo = autoHide;
            _basicInfoShowTime = Time.time;
            BasicInfo.SetActive(true);
        }

        public void HideBasicInfoNow()
        {
            BasicInfo.SetActive(false);
        }

        public void HideBasicInfo()
        {
            // Does not hide immediately. It only restarts the countdown, so CheckStatus hides the
            // info DelayTime seconds later.
            _startHideBasicInfo = true;
            _basicInfoShowTime = Time.time;
        }

        public void ShowPauseTip(bool pause)
        {
            _paused = pause;
            if (pause)
            {
                ShowTip(TipType.Pause);
            }
            else
            {
                // Unpausing clears the tip only when the pause tip is still the current one, so
                // another tip shown meanwhile is left alone.
                if (_currentTip == TipType.Pause)
                {
                    ShowTip(null);
                }
            }
        }

        public void UpdateLoadingText(string text)
        {
            // A null text hides the label. Any text is still assigned, and a hidden label is
            // re-shown.
            if (text == null)
            {
                LoadingTipLabel.gameObject.SetActive(false);
            }
            else if (!LoadingTipLabel.gameObject.activeSelf)
            {
                LoadingTipLabel.gameObject.SetActive(true);
            }
            LoadingTipLabel.text = text;
        }

        public bool IsLoadingShow()
        {
            return _currentTip == TipType.Loading;
        }

        public void ShowLoadingTip(string message)
        {
            // While paused, loading is not shown, so the pause tip stays visible.
            if (_paused) return;
            if (message == null || message.Length<1)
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

        public void HidLoadingTip()
        {
            // Switching to HideLoading matches no case in ShowTip, so no tip child is shown. The
            // Tips container still goes active with a hide timer running until CheckStatus hides
            // it.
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
        /// <summary>
        /// Hides the quit message, the basic info and every tip, and clears the pause and timer
        /// flags. ShowTip(null) restarts the basic info timer, and the flag assignments after it
        /// override that.
        /// </summary>
        public virtual void Reset()
        {
            QuitMessage.SetActive(false);
            BasicInfo.SetActive(false);
            _paused = false;
            ShowTip(null);
            _startHideBasicInfo = false;
            _startHideTipInfo = false;
        }

        /// <summary>
        /// Every tip object is hidden first, so at most one tip is visible after the call. Null
        /// clears the tip and starts the basic info countdown.
        /// </summary>
        public virtual void ShowTip(TipType? tipType)
        {
            Tips.SetActive(false);
            PauseTip.SetActive(false);
            LoadingTip.SetActive(false);

            // The volume tips are optional. DecreaseVolumeTip is only hidden when AddVolumeTip is
            // assigned.
            if (AddVolumeTip != null)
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
            switch (tipType.Value)
            {
                // The pause tip has no auto-hide, and it shows the basic info without auto-hide.
                case TipType.Pause:
                    PauseTip.SetActive(true);
                    _startHideTipInfo = false;
                    ShowBasicInfo(false);
                    break;
                // Loading shows no basic info and is hidden by the tip timer like the other tips.
                case TipType.Loading:
                    LoadingTip.SetActive(true);
                    break;
                case TipType.AddVolume:
                    if (AddVolumeTip != null)
                    {
                        AddVolumeTip.SetActive(true);
                    }

                    ShowBasicInfo(true);
                    break;
                case TipType.DecreaseVolume:
                    if (DecreaseVolumeTip != null)
                    {
                        DecreaseVolumeTip.SetActive(true);
                    }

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

        protected virtual void CheckStatus()
        {
            // The basic info is hidden once it has been active longer than DelayTime since
            // _basicInfoShowTime, unless paused.
            if (!_paused && BasicInfo.activeSelf && Time.time - _basicInfoShowTime > DelayTime)
            {
                BasicInfo.SetActive(false);
                if(GuideCallback!=null)
                {
                    GuideCallback();
                }
            }

            // When a tip expires during a pause, ShowTip(Pause) restores the pause tip and stops
            // the tip timer. Otherwise only the Tips container is hidden.
            if (_startHideTipInfo && Time.time - _tipInfoShowTime > DelayTime)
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

        /// <summary>
        /// Shows the quit message and starts a coroutine that hides it after DelayTime seconds.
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
        private IEnumerator DelayHideQuitMessage()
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
