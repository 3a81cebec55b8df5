/*
 * Acts as the central playback controller that the head-gaze and remote input components call
 * into. Play binds an IMediaController, starts the movie and resets the info panel. Pause,
 * Continue and TogglePlayStatus keep Paused in step with the controller and the panel, and they
 * fire the pause and continue callbacks. Volume is kept as an integer step of the system volume
 * from GlobalService, and Mute follows zero or explicit muting. There are two seek paths:
 * AdjustPlayProgress seeks at once to a fraction of the duration, while GoForward and GoBackward
 * only build up a previewed offset that Update applies after two seconds with no further steps.
 */
using System;
using static Services;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoPlayerControlPanel : OperatablePanel
    {
        /// <summary>
        /// These hold system volume steps from GlobalService. InitVolume, AdjustVolume,
        /// IncreaseVolume and DecreaseVolume refresh them.
        /// </summary>
        private int _maxVolume;
        private int _currentVolume;
        private float _startPoistion;
        private int _seekStep;
        public LocalPanoPlayerInfoPanel InfoPanel;

        public PlayerHeadControlItem FowardButton;
        public PlayerHeadControlItem BackwardButton;
        public PlayerHeadControlItem PauseButton;
        public PlayerHeadControlItem DecreaseVolumeButton;
        public PlayerHeadControlItem AddVolumeButton;
        public PlayerHeadControlItem MuteButton;
        public PlayerHeadControlItem JumpButton;
        public PlayerHeadControlItem PickUpButton;

        public LocalPanoProgressBarItem AdjustVolumeItem;
        public LocalPanoProgressBarItem AdjustPlayProgressItem;

        public OperatableItem ShowHeadControlPanel;

        /// <summary>
        /// This is replaced only when Play receives a non-null controller.
        /// </summary>
        public IMediaController MediaController { get; private set; }
        public int SeekStep { get; protected set; }
        public bool Paused { get; private set; }
        public bool Mute { get; private set; }

        /// <summary>
        /// 返回回调
        /// </summary>
        /// <value>返回回调</value>
        public Action<bool> BackCallback { get; set; }

        /// <summary>
        /// 暂停回调
        /// </summary>
        /// <value>暂停回调</value>
        public Action PauseCallback { get; set; }
        /// <summary>
        /// 播放回调
        /// </summary>
        /// <value>播放回调</value>
        public Action ContinueCallback { get; set; }

        protected override void Awake()
        {
            // InitVolume needs InfoPanel to be assigned when Awake runs.
            base.Awake();
            InitVolume();
        }

        private void Update()
        {
            // Applies a pending stepped seek once 2 real seconds have passed since the last
            // GoForward or GoBackward. realtimeSinceStartup is not affected by Time.timeScale.
            // Resetting both fields lets the next step capture a fresh base position.
            if (_operateStartTime > 0 && Time.realtimeSinceStartup - _operateStartTime > 2)
            {
                SetSeekPosition(_operateProgress);
                _operateStartTime = 0;
                _operateProgress = 0;
            }
            // After OnPlayStart, this refreshes the progress display about once per second of game
            // time.
            if (_updateProgress && Time.time - _lastUpdateProgressTime > 1.0f)
            {
                _lastUpdateProgressTime = Time.time;
                UpdatePlayProgress();
            }
        }

        public void Show(bool autoHide)
        {
            InfoPanel.ShowBasicInfo(autoHide);
        }

        /// <summary>
        /// 更新位置
        /// </summary>
        public void UpdatePosition()
        {
            InfoPanel.UpdatePosition();
        }

        /// <summary>
        /// 开始隐藏
        /// </summary>
        public void StartHide()
        {
            InfoPanel.StartHideBasicInfo();
        }

        private void InitVolume()
        {
            _maxVolume = GlobalService.GetMaxVolume();
            _currentVolume = GlobalService.GetVolume();
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume, false);
        }

        private float _changeProgressStartTime;
        private int _lastChangeProgressStep;
        public bool IsChangingProgress { get; private set; }

        /// <summary>
        /// _operateProgress is the signed total, in seconds, of steps not yet applied, and 0 means
        /// none. _operateStartTime is the real time of the latest step, or 0. _currentSeekPosition
        /// is the playback position in ms when the first step of a run was taken.
        /// </summary>
        private int _operateProgress;
        private float _operateStartTime;
        private int _currentSeekPosition;

        private void StartUpdatePlayProgress()
        {
            DebugHelper.Log("start update play progress");
            _updateProgress = true;
            _lastUpdateProgressTime = Time.time;
        }

        private void CancelUpdatePlayProgress()
        {
            _updateProgress = false;
        }

        /// <summary>
        /// 播放
        /// </summary>
        /// <param name="mediaController">MediaController接口</param>
        /// <param name="title">播放视频的名称</param>
        /// <param name="is3D">是否为3D视频</param>
        /// <param name="path">播放视频的路径</param>
        /// <param name="startTime">起始播放位置</param>
        public void Play(IMediaController mediaController, string title, bool is3D, string path, int startTime)
        {
            // A null argument keeps the previous controller. The first call must therefore pass a
            // controller, or PlayMovie below has nothing to call.
            if (mediaController != null)
            {
                MediaController = mediaController;
            }

            DebugHelper.Log(String.Format("play panorama video, path:{0}, title:{1}, is3D:{2}, startTime:{3}", path, title, is3D, startTime));
            MediaController.PlayMovie(path, is3D, startTime);

            Paused = false;
            InfoPanel.Reset();
            InfoPanel.UpdateTitle(title);
            InitVolume();
            // The progress display starts at the requested start time, measured against whatever
            // duration the controller reports right now.
            InfoPanel.UpdatePlayProgres(startTime, GetTotalTime());
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void Pause()
        {
            DebugHelper.Log("pause:");
            // A second Pause while already paused does nothing, so the callback fires only once.
            if (Paused)
            {
                return;
            }
            // While not muted, the volume is re-read from the system on pause, so that changes made
            // outside the app show up in the panel.
            if (!Mute)
            {
                InitVolume();
            }
            InfoPanel.TogglePause(true);
            // The pause is skipped when no controller is assigned, but the panel and the flag
            // still change.
            if (MediaController)
            {
                MediaController.Pause();
                DebugHelper.Log("media controller paused");
            }
            Paused = true;

            if (PauseCallback != null)
            {
                PauseCallback();
            }
        }

        /// <summary>
        /// 继续
        /// </summary>
        public void Continue()
        {
            DebugHelper.Log("continue");
            if (!Paused)
            {
                return;
            }
            // Continue does nothing while IsChangingProgress is true, even if playback is paused.
            if (IsChangingProgress)
            {
                return;
            }
            InfoPanel.TogglePause(false);
            if (MediaController)
            {
                MediaController.Play();
            }
            Paused = false;
            if (ContinueCallback != null)
            {
                ContinueCallback();
            }
        }

        /// <summary>
        /// 设置暂停或继续
        /// </summary>
        public void TogglePlayStatus()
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
        /// 调节音量
        /// </summary>
        /// <param name="value"></param>
        public void AdjustVolume(float value)
        {
            // The fraction is clamped to [0,1], then scaled by the system maximum and truncated.
            // For example, with a maximum of 15 a value of 0.5 gives step 7, and a value of 0.05
            // gives step 0, which sets Mute. The panel call always passes false for mute.
            if (value < 0)
            {
                value = 0;
            }
            if (value > 1)
            {
                value = 1;
            }
            _maxVolume = GlobalService.GetMaxVolume();
            _currentVolume = (int)(_maxVolume * value);
            GlobalService.SetVolume(_currentVolume);

            Mute = _currentVolume == 0 ? true : false;
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume, false);
        }

        /// <summary>
        /// 增大音量
        /// </summary>
        public void IncreaseVolume()
        {
            // Moves up one step, writing to the system only when below the maximum. It always
            // clears Mute. For example, if muted at 7 it becomes 8 and the system volume becomes
            // 8.
            _maxVolume = GlobalService.GetMaxVolume();
            if (_currentVolume < _maxVolume)
            {
                _currentVolume++;
                GlobalService.SetVolume(_currentVolume);
            }
            if (_currentVolume > _maxVolume)
            {
                _currentVolume = _maxVolume;
            }

            Mute = false;
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume, Mute);
        }

        /// <summary>
        /// 减小音量
        /// </summary>
        public void DecreaseVolume()
        {
            // Moves down one step, writing to the system only when above zero. For example, going
            // from 1 to 0 sets Mute.
            _maxVolume = GlobalService.GetMaxVolume();
            if (_currentVolume > 0)
            {
                _currentVolume--;
                GlobalService.SetVolume(_currentVolume);
            }
            if (_currentVolume < 0)
            {
                _currentVolume = 0;
            }

            Mute = _currentVolume == 0 ? true : false;
            InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume, Mute);
        }

        /// <summary>
        /// 切换静音状态
        /// </summary>
        public void ToggleMute()
        {
            // Muting sets the system volume to 0 but keeps _currentVolume. For example, muting at
            // 7 and then unmuting restores 7.
            if (!Mute)
            {
                Mute = true;
                GlobalService.SetVolume(0);
                InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume, Mute);
            }
            else
            {
                Mute = false;
                GlobalService.SetVolume(_currentVolume);
                InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume, Mute);
            }
        }

        /// <summary>
        /// 调节播放进度
        /// </summary>
        /// <param name="value">Value.</param>
        public void AdjustPlayProgress(float value)
        {
            // Resumes playback if paused and discards any pending stepped seek, so Update does not
            // override this seek later.
            if (Paused)
            {
                Continue();
            }

            _operateStartTime = 0;
            _operateProgress = 0;

            int nAllSeek = GetTotalTime();
            // The value is a fraction of the duration in ms. For example, 0.25 of 200000 gives
            // 50000, and the result is clamped to [0, duration].
            int nSeek = (int)(value * nAllSeek);
            if (nSeek > nAllSeek)
            {
                nSeek = nAllSeek;
            }
            if (nSeek <= 0)
            {
                nSeek = 0;
            }
            DebugHelper.Log("percent " + value + " nSeek " + nSeek);

            InfoPanel.UpdatePlayProgres(nSeek, nAllSeek);
            MediaController.SetSeekPosition(nSeek);
        }

        /// <summary>
        /// 快进
        /// </summary>
        public void GoForward(int step)
        {
            SeekTo(step, true);
        }

        /// <summary>
        /// 快退
        /// </summary>
        public void GoBackward(int step)
        {
            SeekTo(-step, false);
        }

        /// <summary>
        /// Only moves the panel preview; the real seek happens in Update. The value is in seconds
        /// and its sign gives the direction. For example, at position 60000, two forward steps of 5
        /// give _operateProgress 10 and a preview of 70000. If steps cancel back to 0, the next
        /// step captures the base position again.
        /// </summary>
        public void SeekTo(int value, bool forward)
        {
            if (_operateProgress == 0)
            {
                //开始快进之前的播放时间
                _currentSeekPosition = GetCurrentPosition();
            }
            _operateStartTime = Time.realtimeSinceStartup;

            _operateProgress += value;
            int nSeek = _currentSeekPosition;
            nSeek += 1000 * _operateProgress;

            int duration = GetTotalTime();

            if (nSeek > duration)
            {
                nSeek = duration;
            }
            if (nSeek <= 0)
            {
                nSeek = 0;
            }

            InfoPanel.UpdatePlayProgres(nSeek, duration);
        }

        /// <summary>
        /// Adds the value in seconds to the controller's position at the moment of applying, not to
        /// _currentSeekPosition. For example, a position of 90000 with value 10 gives 100000,
        /// clamped to [0, duration]. Paused playback is resumed first.
        /// </summary>
        private void SetSeekPosition(int value)
        {
            if (Paused)
            {
                Continue();
            }
            int nSeek = MediaController.GetSeekPosition();
            int duration = MediaController.GetDuration();
            nSeek += 1000 * value;
            if (nSeek > duration)
            {
                nSeek = duration;
            }
            if (nSeek <= 0)
            {
                nSeek = 0;
            }
            MediaController.SetSeekPosition(nSeek);
        }

        /// <summary>
        /// 获取当前播放时间
        /// </summary>
        /// <returns></returns>
        public int GetCurrentPosition()
        {
            return MediaController.GetSeekPosition();
        }

        /// <summary>
        /// 获取总播放时间
        /// </summary>
        /// <returns></returns>
        public int GetTotalTime()
        {
            // Returns 0 when no controller is assigned.
            if (!MediaController)
            {
                return 0;
            }
            return MediaController.GetDuration();
        }

        /// <summary>
        /// 返回
        /// </summary>
        public void Back(bool isToVR = false)
        {
            if (BackCallback != null)
            {
                BackCallback(isToVR);
            }
        }

        /// <summary>
        /// 结束播放询问
        /// </summary>
        public void ConfirmAndBack()
        {
            // Works in two steps. The first call shows the quit message. A call while that message
            // is visible hides it and goes back with isToVR set to false.
            if (LocalVideoQuitMessage.Instance.IsVisible())
            {
                LocalVideoQuitMessage.Instance.ShowMessage(false);
                Back(false);
            }
            else
            {
                LocalVideoQuitMessage.Instance.ShowMessage(true);
            }
        }

        private bool _updateProgress;
        private float _lastUpdateProgressTime;

        private void UpdatePlayProgress()
        {
            // The refresh is skipped while a stepped seek is pending, so the preview from SeekTo
            // is not overwritten. With no controller it shows 0 of 100.
            if (_operateStartTime > 0)
            {
                return;
            }
            int nSeek = 0;
            int duration = 100;
            if (MediaController != null)
            {
                nSeek = MediaController.GetSeekPosition();
                duration = MediaController.GetDuration();
            }
            InfoPanel.UpdatePlayProgres(nSeek, duration);
        }

        /// <summary>
        /// Starts the once-per-second progress refresh in Update. OnPlayEnd stops it.
        /// </summary>
        public void OnPlayStart()
        {
            StartUpdatePlayProgress();
        }

        public void OnPlayEnd()
        {
            CancelUpdatePlayProgress();

        }

        public void OnPlayError(int i)
        {
            Debug.LogWarning("play error: " + i);

        }

        public void JumpToVR()
        {
            Back(true);
        }

        public void PickUp()
        {
            // Hides the info immediately instead of waiting for the auto-hide timer.
            InfoPanel.HideBasicInfo();
        }
    }
}
