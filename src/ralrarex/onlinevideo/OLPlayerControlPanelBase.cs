/*
 * Drives an online video player's control panel. It forwards play, pause, volume, seek, menu and
 * view-lock requests to the media controller, the global volume service and the info panel, and
 * reports them through optional callbacks. Relative seeks are buffered: SeekTo only adds up steps
 * and previews them, and Update commits the total to the controller once two real-time seconds
 * pass without another step. Update also applies the latest player status message and refreshes
 * the progress bar and loading speed about once a second. Volume and Mute are shared state that
 * the volume methods keep in step with the OS volume, so a muted level can be restored later.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static Services;

namespace ralrarex.onlinevideo
{
    public class OLPlayerControlPanelBase : OperatablePanel
    {
        public const string LowQuality  = "240";
        public const string NormalQuality = "480";
        public const string HighQuality = "720";
        public const string SuperQuality = "1080";

        private int _maxVolume;
        /// <summary>
        /// Levels are read from and written to GlobalService. While muted, the OS volume is 0 but
        /// _currentVolume keeps the level that unmuting or a volume step resumes from.
        /// </summary>
        protected int _currentVolume;

        private float _theaterModeLerpPercentage = 0.0f;
        /// <summary>
        /// Holds the latest status from PlayerStatusChanged until HandlePlayerMessage applies and
        /// clears it on the next Update; a newer status arriving before then replaces it.
        /// </summary>
        private PlayerMessage _playerMessage = null;
        private float _startPoistion;

        public IMediaController MediaController;
        public OLPlayerInfoPanelBase InfoPanel;

        protected string Title { get; private set; }
        protected string Quality { get; private set; }
        protected string Url { get; private set; }
        protected bool Is3D { get; private set; }
        protected int StartPosition { get; private set; }
        public bool Paused { get; protected set; }
        public bool Mute { get; protected set; }
        public bool IsShowingMenu { get; private set; }
        public bool IsLockView { get; set; }
        public Action<bool> MenuCallback { get; set; }
        public Action BackCallback { get; set; }
        public Action PauseCallback { get; set; }
        public Action ContinueCallback { get; set; }
        public Action<bool> LockCallback { get; set; }
        public Action ReviewCallback { get; set; }
        public Action<bool> ChangeSetCallback;

        public bool HaveSeekCallBack = false;
        protected bool _isForward = false;
        protected bool _isChangingProgress = false;
        protected float _changeProgressStartTime = 0;
        protected int _lastChangeProgressStep = 0;
        /// <summary>
        /// Pending relative seek in steps, each worth 1000 position units; SeekTo adds to it and
        /// Update commits it.
        /// </summary>
        protected int _OperateProgress;
        private bool HaveLoading = false;
  
        /// <summary>
        /// Zero means no seek is pending; UpdatePlayProgress skips while it is nonzero so the seek
        /// preview stays on screen.
        /// </summary>
        protected float _OperateStartTime = 0;  //操作开始时间
        /// <summary>
        /// Captured at the first step of a burst and used as the base for every later step and for
        /// the commit, so steps do not compound on a moving position.
        /// </summary>
        protected int? _CurrentSeekPosition;                   //当前快进快退值
        protected float _LastUpdateProgressTime = 0;
        protected bool _UpdateProgress = false;

        protected int SeekStep { get; set; }

        public bool IsChangingProgress
        {
            get
            {
                return _isChangingProgress;
            }
        }

        /// <summary>
        /// 当前选集
        /// </summary>
        public int _CurSet=0;

        /// <summary>
        /// 总集数
        /// </summary>
        public int _MaxSet = 0;

        private List<int> _seekQueue = new List<int>();
        protected PLAY_MODE m_playMode = PLAY_MODE.PlayVideo;

        /// <summary>
        /// InitVolume touches InfoPanel, so InfoPanel must be assigned before this component wakes.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            InitVolume();
        }

        void OnEnable()
        {
            // Every re-enable starts with the menu closed, so the next ToggleMenu opens it.
            IsShowingMenu = false;
        }

        protected virtual void Update()
        {
            HandlePlayerMessage();

            // Commits a buffered seek after 2 seconds of unscaled real time with no new SeekTo
            // call. SetSeekPosition must run before _CurrentSeekPosition is cleared, because it
            // uses that value as its base.
            if (_OperateStartTime != 0 && (Time.realtimeSinceStartup - _OperateStartTime) > 2)
            {
                SetSeekPosition(_OperateProgress);

                _CurrentSeekPosition = null;
                _OperateStartTime = 0;
                _OperateProgress = 0;
            }

            // The progress bar and loading speed refresh on scaled game time, roughly once per
            // second.
            if (Time.time - _LastUpdateProgressTime > 1f)
            {
                _LastUpdateProgressTime = Time.time;

                UpdatePlayProgress();
                UpdateLoadingSpeed();
            }
        }

        /// <summary>
        /// Pauses when the app is suspended; returning to the app does not resume playback here.
        /// </summary>
        void OnApplicationPause(bool paused)
        {
            if (paused && !Paused)
            {
                Pause();
            }
        }

        /// <summary>
        /// Takes Paused and Mute from the caller rather than from the controller, then, if shown,
        /// rereads volume and sets the pause tip to match.
        /// </summary>
        public virtual void Show(bool show, bool paused, bool mute)
        {
            Paused = paused;
            Mute = mute;

            gameObject.SetActive(show);
            if (show)
            {
                InitVolume();
                InfoPanel.ShowPauseTip(Paused);
            }
        }

        public virtual void StartPlay()
        {
        }

        /// <summary>
        /// Rereads both levels from the OS service and repaints the volume display. Pause skips it
        /// while muted, so a remembered level in _currentVolume is not replaced.
        /// </summary>
        private void InitVolume()
        {
            _maxVolume = GlobalService.GetMaxVolume();
            _currentVolume = GlobalService.GetVolume();
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
        }

        /// <summary>
        /// Sets the flag and restarts the one-second refresh timer, so the first refresh comes
        /// about a second after playback starts.
        /// </summary>
        private void StartUpdatePlayProgress()
        {
            _UpdateProgress = true;
            _LastUpdateProgressTime = Time.time;
        }

        private void CancelUpdatePlayProgress()
        {
            _UpdateProgress = false;
        }



        public void InitSetInfo(int curSet, int maxSet)
        {
            _CurSet = curSet;
            _MaxSet = maxSet;
            InfoPanel.InitSetInfo(_CurSet,_MaxSet);
        }

        public virtual void HideAllGuide()
        {
        }

        /// <summary>
        /// A null controller keeps the one already held, so MediaController must already be set or
        /// be passed here. The progress bar starts at startTime and the view lock is cleared.
        /// Paused is set false directly rather than through Continue, so ContinueCallback is not
        /// raised.
        /// </summary>
        public virtual void Play(IMediaController mediaController, string title, string quality, bool is3D, string url, int startTime)
        {
            Title = title;
            Quality = quality;
            Is3D = is3D;
            Url = url;
            StartPosition = startTime;

            if (mediaController != null)
            {
                MediaController = mediaController;
            }
            MediaController.PlayMovie(url, is3D, startTime);
            Paused = false;
            InfoPanel.Reset();
            InfoPanel.UpdateTitle(title, quality);
            InitVolume();
            InfoPanel.UpdatePlayProgres(startTime, GetTotalTime());
            InfoPanel.ShowBasicInfo(true);
            IsLockView = false;
        }

        /// <summary>
        /// Copies playback state from the given panel into this one, so this panel mirrors the same
        /// controller and title. Only a loading tip carries over; the pause tip is reapplied from
        /// Paused, and volume is reread from the OS rather than copied.
        /// </summary>
        public virtual void CopyToOther(OLPlayerControlPanelBase other)
        {
            Title = other.Title;
            Quality = other.Quality;
            Is3D = other.Is3D;
            Url = other.Url;
            StartPosition = other.StartPosition;
            Paused = other.Paused;
            IsShowingMenu = other.IsShowingMenu;
            MediaController = other.MediaController;

            OLPlayerInfoPanelBase.TipType? oldTipType = other.InfoPanel.CurTipType;
            InfoPanel.Reset();

            if (oldTipType == OLPlayerInfoPanelBase.TipType.Loading && oldTipType != null)
            {
                InfoPanel.ShowTip(oldTipType);
            }
            if (Paused)
            {
                InfoPanel.ShowPauseTip(true);
            }
            InfoPanel.UpdateTitle(Title, Quality);
            InitVolume();
            InfoPanel.UpdatePlayProgres(StartPosition, GetTotalTime());
            // InitSetInfo also pushes the episode numbers to this panel's own info panel.
            InitSetInfo(other._CurSet, other._MaxSet);

            UpdatePauseButton();
        }

        public virtual void Play()
        {
            MediaController.Play();
        }

        /// <summary>
        /// Does nothing when already paused, so PauseCallback fires once per transition. When
        /// muted, volume is not reread, which keeps the level held in _currentVolume for unmuting.
        /// </summary>
        public virtual void Pause()
        {
            if (Paused)
            {
                return;
            }
            Debug.LogWarning(string.Format("pause----------------"));
            if (!Mute)
            {
                InitVolume();
            }
            InfoPanel.ShowPauseTip(true);

            if(MediaController)
                MediaController.Pause();
            Paused = true;

            if (PauseCallback != null)
            {
                PauseCallback();
            }
        }

        /// <summary>
        /// Does nothing unless paused, so ContinueCallback fires once per resume.
        /// </summary>
        public virtual void Continue()
        {
            if (!Paused)
            {
                return;
            }
            Debug.LogWarning(string.Format("continue--------------------"));

            InfoPanel.ShowPauseTip(false);
            MediaController.Play();
            Paused = false;

            if (ContinueCallback != null)
            {
                ContinueCallback();
            }
        }

        public virtual void UpdatePauseButton()
        {
        }

        public virtual void TogglePlayStatus()
        {
            if (Paused)
            {
                Continue();
            }
            else
            {
                Pause();
            }
        }

        /// <summary>
        /// Clamps to 0..1 and scales by the OS maximum with truncation: with a maximum of 15, 0.5
        /// gives 7. Any call clears Mute, even with 0.
        /// </summary>
        public virtual void SetVolumePercent(float value)
        {
            if (value < 0)
            {
                value = 0;
            }
            if (value > 1f)
            {
                value = 1f;
            }

            Mute = false;

            _maxVolume = GlobalService.GetMaxVolume();
            _currentVolume = (int)(_maxVolume * value);
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
            InfoPanel.ShowVolumeTip(true);
            GlobalService.SetVolume(_currentVolume);
        }

        /// <summary>
        /// A nonzero OS volume means sound is on, so Mute is cleared and the OS level adopted. If
        /// still muted, the step starts from the remembered level: muted with 8 stored and OS 0,
        /// the result is 9 and the OS is set to 9. At the maximum no OS call is made.
        /// </summary>
        public virtual void IncreaseVolume()
        {
            int osVolume = GlobalService.GetVolume();
            if (osVolume != 0)
            {
                Mute = false;
            }

            if (!Mute)
                _currentVolume = osVolume;
            _maxVolume = GlobalService.GetMaxVolume();

            DebugHelper.Log(">>>Volume " + _currentVolume + "/" + _maxVolume);
            if (_currentVolume < _maxVolume)
            {
                _currentVolume++;
                GlobalService.SetVolume(_currentVolume);
            }
            if (_currentVolume > _maxVolume)
            {
                _currentVolume = _maxVolume;
            }
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
            InfoPanel.ShowVolumeTip(true);
            Mute = false;
        }

        /// <summary>
        /// Picks its base the same way as IncreaseVolume. Reaching 0 sets Mute and shows the mute
        /// tip: 1 stored gives 0 and Mute becomes true. From mute with 8 stored it sets 7 and
        /// unmutes.
        /// </summary>
        public virtual void DecreaseVolume()
        {
            int osVolume = GlobalService.GetVolume();
            if (osVolume != 0)
            {
                Mute = false;
            }

            if (!Mute)
                _currentVolume = osVolume;
            _maxVolume = GlobalService.GetMaxVolume();
            DebugHelper.Log(">>>Volume " + _currentVolume + "/" + _maxVolume);
            if (_currentVolume > 0)
            {
                _currentVolume--;
                GlobalService.SetVolume(_currentVolume);
            }
            if (_currentVolume < 0)
            {
                _currentVolume = 0;
            }
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
            if (_currentVolume <= 0)
            {
                Mute = true;
            }
            else
            {
                Mute = false;
            }
            if (Mute)
            {
                InfoPanel.ShowMuteTip(true);
            }
            else
            {
                InfoPanel.ShowVolumeTip(false);
            }
        }

        /// <summary>
        /// Muting zeroes the OS volume but keeps _currentVolume, so unmuting restores it. If the OS
        /// volume was raised elsewhere in the meantime, that nonzero value is used instead.
        /// </summary>
        public virtual void ToggleMute()
        {
            if (!Mute)
            {
                Mute = true;
                GlobalService.SetVolume(0);
                InfoPanel.ShowMuteTip(true);
            }
            else
            {
                int osVolume = GlobalService.GetVolume();
                if (osVolume != 0)
                {
                    _currentVolume = osVolume;
                }

                Mute = false;
                GlobalService.SetVolume(_currentVolume);
                InfoPanel.ShowMuteTip(false);
            }
        }

        /// <summary>
        /// The step is only buffered by SeekTo, so the logged position is still the controller's,
        /// not the preview.
        /// </summary>
        public virtual void GoForward(int step)
        {
            SeekTo( step, true);
            DebugHelper.Log(">>Progress GoForward >" + GetCurrentPosition());
        }

        public virtual void GoBackward(int step)
        {
            SeekTo( -step, false);
            DebugHelper.Log(">>Progress GoBackward >" + GetCurrentPosition());
        }


        /// <summary>
        /// Seeks at once, bypassing the buffer. It resumes playback, drops any pending SeekTo
        /// steps, clamps value times duration to 0..duration, and returns without seeking if that
        /// equals the current position. Example: 0.25 of 200000 gives 50000, and the tip direction
        /// is backward if the current position is 80000.
        /// </summary>
        public void SeekToPercent(float value)
        {
            if (Paused)
            {
                Continue();
            }

            _CurrentSeekPosition = null;
            _OperateStartTime = 0;
            _OperateProgress = 0;

            int duration = GetTotalTime();
            int nSeek = (int)(value * duration);
            if (nSeek > duration)
            {
                nSeek = duration;
            }
            if (nSeek <= 0)
            {
                nSeek = 0;
            }

            bool forward = true;
            int nSeded = GetCurrentPosition();
            if (nSeek == nSeded)
                return;
            else if (nSeek < nSeded)
                forward = false;

            DebugHelper.Log("percent " + value + " nSeek " + nSeek);

            InfoPanel.UpdatePlayProgres(nSeek, duration);
            InfoPanel.ShowProgressChangedTip(forward);
            MediaController.SetSeekPosition(nSeek);
        }


        /// <summary>
        /// Only previews the seek. It adds value to _OperateProgress from a base captured on the
        /// first step and restarts the 2-second commit timer in Update. Past either end, the step
        /// count is clamped so later opposite steps start from the limit. Example: with base 30000
        /// and duration 60000, four +10 steps give 70000, which is clamped to 60000 with
        /// _OperateProgress set to 30.
        /// </summary>
        public void SeekTo(int value, bool forward)
        {
            if (_CurrentSeekPosition == null)
            {
                _CurrentSeekPosition = GetCurrentPosition();
            }
            _OperateStartTime = Time.realtimeSinceStartup;
            _OperateProgress += value;

            int newPos = _CurrentSeekPosition.Value;
            newPos += 1000 * _OperateProgress;

            int totalDuration = GetTotalTime();
            if (newPos > totalDuration)
            {
                _OperateProgress = (totalDuration - _CurrentSeekPosition.Value) / 1000;
                newPos = totalDuration;
            }
            if (newPos <= 0)
            {
                _OperateProgress = (0 - _CurrentSeekPosition.Value) / 1000;
                newPos = 0;
            }

            InfoPanel.UpdatePlayProgres(newPos, totalDuration);
            InfoPanel.ShowProgressChangedTip(forward);
        }

        /// <summary>
        /// Converts the step count to a position from the buffered base, or from the live position
        /// when none is buffered. It clamps the result to 0..duration and resumes playback if
        /// paused before seeking.
        /// </summary>
        void SetSeekPosition(int value)
        {
            if (MediaController == null)
            {
                return;
            }
            if (Paused)
            {
                Continue();
            }

            int pos = MediaController.GetSeekPosition();
            if (_CurrentSeekPosition != null)
                pos = _CurrentSeekPosition.Value;
            int duration = MediaController.GetDuration();
            pos += 1000 * value;
            if (pos > duration)
            {
                pos = duration;
            }
            if (pos <= 0)
            {
                pos = 0;
            }
            DebugHelper.Log(">>Progress SetSeekPosition >" + pos);

            MediaController.SetSeekPosition(pos);
        }

        public void SeekComplate()
        {
        }

        /// <summary>
        /// Both getters return 0 without a controller, so seeks then clamp to position 0.
        /// </summary>
        public int GetCurrentPosition()
        {
            if (MediaController != null)
            {
                return MediaController.GetSeekPosition();
            }
            return 0;
        }

        public int GetTotalTime()
        {
            if (!MediaController)
            {
                return 0;
            }
            return MediaController.GetDuration();
        }

        public virtual void Back()
        {
            if (BackCallback != null)
            {
                BackCallback();
            }
        }

        /// <summary>
        /// Two-step quit: the first call shows the quit message, and a second call while it is
        /// shown hides it and runs Back.
        /// </summary>
        public virtual void ConfirmAndBack()
        {
            if (InfoPanel.IsQuitTipShown())
            {
                InfoPanel.HideQuitMessage();
                Back();
            }
            else
            {
                InfoPanel.ShowQuitMessage();
            }
        }

        /// <summary>
        /// Opening the menu rereads volume and hides basic info immediately; closing it uses the
        /// info panel's non-immediate hide. MenuCallback receives the new state.
        /// </summary>
        public virtual void ToggleMenu()
        {
            IsShowingMenu = !IsShowingMenu;

            DebugHelper.Log(transform.name + "IsShowingMenu " + IsShowingMenu);

            if (IsShowingMenu)
            {
                InitVolume();
                InfoPanel.HideBasicInfoNow();
            }
            else
            {
                InfoPanel.HideBasicInfo();
            }

            if (MenuCallback != null)
            {
                MenuCallback(IsShowingMenu);
            }
        }

        public virtual void LockView()
        {
            IsLockView = !IsLockView;
            SceneInitializer.Instance.SetViewLock(IsLockView, false);

            if (LockCallback != null)
            {
                LockCallback(IsLockView);
            }
        }

        public virtual void ResetView()
        {
            IsLockView = false;
            SceneInitializer.Instance.SetViewLock(IsLockView);

            if (ReviewCallback != null)
            {
                ReviewCallback();
            }
        }

        /// <summary>
        /// Runs only while the loading tip is shown. It prefers the P2P speed when that service is
        /// active and otherwise uses the controller's speed.
        /// </summary>
        public void UpdateLoadingSpeed()
        {
            if (InfoPanel.IsLoadingShow())
            {
                int speed = 10;
                if (IP2PServices.Instance.P2PActive())
                {
                    speed = IP2PServices.Instance.P2PGetSpeed();
                }
                else 
                if (MediaController!=null)
                {
                    speed = MediaController.GetDownLoadSpeed();
                }
                // Shifting right by 10 divides by 1024 with truncation: 2048 shows 2k/s, and
                // anything below 1024, including the default 10 used when there is no source,
                // clears the text.
                speed >>= 10;

                if (speed <= 0)
                {
                    InfoPanel.UpdateLoadingText(null);
                }
                else
                {
                    InfoPanel.UpdateLoadingText(string.Format("{0}k/s", speed) );
                }
                Debug.LogWarning(string.Format("get download speed:{0}", speed));
            }
        }

        /// <summary>
        /// Skipped while a seek is buffered, so the preview is not overwritten. With no controller
        /// it draws 0 of 100.
        /// </summary>
        void UpdatePlayProgress()
        {
            if (_OperateStartTime != 0)
            {
                return;
            }

            int position = 0;
            int duration = 100;
            if (MediaController != null)
            {
                position = MediaController.GetSeekPosition();
                duration = MediaController.GetDuration();
            }
            InfoPanel.UpdatePlayProgres(position, duration);

        }

        /// <summary>
        /// Only records the status; the UI change happens in HandlePlayerMessage on the next
        /// Update.
        /// </summary>
        public void PlayerStatusChanged(int status, object message)
        {
            _playerMessage = new PlayerMessage(status, message);
            Debug.LogWarning(string.Format("player status changed:{0}, {1}", status, message));
        }

        private void HandlePlayerMessage()
        {
            if (_playerMessage == null)
                return;

            // 701 and 703 show the loading tip with its speed, 702 and 704 hide it, and other
            // codes are dropped.
            switch (_playerMessage.StatusCode)
            {
                case 701: // MEDIA_INFO_BUFFERING_START:
                case 703: // MEDIA_INFO_NETWORK_BANDWIDTH:
    
                    HaveLoading = true;

                    InfoPanel.ShowLoadingTip(null);
                    UpdateLoadingSpeed();
                    break;

                case 702: // MEDIA_INFO_BUFFERING_END:
                case 704: // MEDIA_INFO_DOWNLOAD_RATE_CHANGED:
                    HaveLoading = false;
                    InfoPanel.HidLoadingTip();
                    break;
            }

            // Cleared for every code, so each recorded status is handled at most once.
            _playerMessage = null;
            return;
        }

        /// <summary>
        /// StartPlay is the subclass hook; the progress refresh timing restarts from here.
        /// </summary>
        public void OnPlayStart()
        {
            StartPlay();
            StartUpdatePlayProgress();
            Debug.LogWarning("play start");
        }

        public void OnPlayEnd()
        {
            Debug.LogWarning("play end");
            CancelUpdatePlayProgress();
        }

        public void OnPlayError(int i)
        {
            Debug.LogWarning("play error: " + i);
        }

    }

    /// <summary>
    /// Pairs a status code with its payload so it can be handled later in Update.
    /// </summary>
    public class PlayerMessage
    {
        public PlayerMessage(int code, object message)
        {
            StatusCode = code;
            Message = message;
        }

        public int StatusCode { get; set; }

        public object Message { get; set; }
    }
}
