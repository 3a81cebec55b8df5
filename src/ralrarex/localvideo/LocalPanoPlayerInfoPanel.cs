/*
 * Displays the title, playback time, volume, and pause and mute icons, and controls when the
 * BasicInfo group is visible. Auto-hide works by StartHideBasicInfo recording the time;
 * CheckStatus in Update then hides BasicInfo after 5 s and fires BasicInfoHide, unless
 * ShowBasicInfo(false) or a pause cancels it. While head control is off and the info is visible,
 * the panel is swung around the origin to follow head yaw. While a progress bar has focus, a thumb
 * follows the gaze point and labels the time or percentage under it.
 */
using System;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoPlayerInfoPanel : MonoBehaviour
    {
        public GameObject BasicInfo;
        public UILabel NameLabel;
        public UISlider PlayProgressSlider;
        public UILabel CurrentTimeLabel;
        public UILabel TotalTimeLabel;
        public UILabel SoundLabel;
        public UISlider SoundSlider;
        public UISprite PauseButtonSprite;
        public UISprite PauseButtonFocusSprite;
        public UISprite MuteButtonSprite;
        public UISprite MuteButtonFocusSprite;

        public UILabel PlayProgressThumbLabel;
        public GameObject PlayProgressThumb;

        public UILabel VolumeProgressThumbLabel;
        public GameObject VolumeProgressThumb;

        public UISprite PlayProgressBarBackgroundSprite;
        public UISprite VolumeProgressBarBackgroundSprite;

        private bool _paused;
        /// <summary>
        /// 隐藏 自动隐藏
        /// </summary>
        /// <value>隐藏 回调</value>
        public Action BasicInfoHide { get; set; }
        private bool _startHideBasicInfo;
        private float _basicInfoShowTime;
        private bool _isPlayProgressFocus;
        private bool _isVolumeProgressFocus;
        private float _playProgressBarWidth;
        private float _volumeProgressBarWidth;
        private int _duration;
        private MojingVRHead _vrHead;
        /// <summary>
        /// These capture the placement set in Awake. UpdatePosition and ResetViewCallback always
        /// start from them.
        /// </summary>
        private Vector3 _defaultPosition;
        private Quaternion _defaultRotation;

        private void Awake()
        {
            _vrHead = FindObjectOfType<MojingVRHead>();
            _defaultPosition = transform.position;
            _defaultRotation = transform.rotation;
            // This assignment replaces whatever reset-view callback SceneInitializer held before.
            SceneInitializer.Instance.ResetViewCallback = ResetViewCallback;
        }

        private void Start()
        {
            // The thumb math divides by these widths, and they stay 0 until Start has run.
            _playProgressBarWidth = PlayProgressBarBackgroundSprite.width;
            _volumeProgressBarWidth = VolumeProgressBarBackgroundSprite.width;
        }

        private void Update()
        {
            CheckStatus();
            if (_isPlayProgressFocus)
            {
                UpdatePlayProgressBarThumb();
            }
            if (_isVolumeProgressFocus)
            {
                UpdateVolumeProgressBarThumb();
            }
            if (!PlayerData.HeadControl && BasicInfo.activeSelf)
            {
                UpdatePosition();
            }
        }

        public void ShowBasicInfo(bool autoHide)
        {
            BasicInfo.SetActive(true);
            if (autoHide)
            {
                StartHideBasicInfo();
            }
            else
            {
                StopHideBasicInfo();
            }
        }

        public void UpdatePosition()
        {
            // Resetting to the default placement first keeps the rotation from adding up every
            // frame. For example, a head yaw of 90 swings the panel a quarter turn around the
            // vertical axis through the origin.
            transform.position = _defaultPosition;
            transform.rotation = _defaultRotation;
            transform.RotateAround(Vector3.zero, Vector3.up, _vrHead.transform.localEulerAngles.y);
        }

        private void ResetViewCallback()
        {
            transform.position = _defaultPosition;
            transform.rotation = _defaultRotation;
        }

        public void HideBasicInfo()
        {
            _startHideBasicInfo = false;
            BasicInfo.SetActive(false);
            if (BasicInfoHide != null)
            {
                BasicInfoHide();
            }
        }

        public void StopHideBasicInfo()
        {
            _startHideBasicInfo = false;
        }

        public void StartHideBasicInfo()
        {
            _startHideBasicInfo = true;
            _basicInfoShowTime = Time.time;
        }

        public void Reset()
        {
            BasicInfo.SetActive(false);
            _startHideBasicInfo = false;
            // TogglePause(false) arms the auto-hide timer again, so BasicInfoHide fires about 5 s
            // after Reset even though BasicInfo is already hidden.
            TogglePause(false);
        }

        public void UpdateTitle(String movieName)
        {
            NameLabel.text = movieName;
            Util.LabelWarp(NameLabel);

        }

        public void UpdateVolumeInfo(int currentVolume, int maxVolume, bool mute)
        {
            // For example, 7 of 15 gives 46.67, shown as "46%", and a slider value of 0.467.
            int precent = (int)((float)currentVolume /(float)maxVolume * 100);
            SoundLabel.text = precent + "%";
            SoundSlider.value = (float)currentVolume / (float)maxVolume;

            if (mute)
            {
                MuteButtonSprite.spriteName = "Mute_Item";
                MuteButtonFocusSprite.spriteName = "Mute_Item_Focus";
            }
            else
            {
                MuteButtonSprite.spriteName = "Sound_Item";
                MuteButtonFocusSprite.spriteName = "Sound_Item_Focus";
            }
        }

        /// <summary>
        /// Both inputs are in ms. The duration is stored for the play progress thumb.
        /// </summary>
        public void UpdatePlayProgres(int nSeek, int nAllSeek)
        {
            String currentTime = FormatIntToTimeStr(nSeek);
            String totalTime = FormatIntToTimeStr(nAllSeek);
            var value = (float)nSeek / (float)nAllSeek;
            CurrentTimeLabel.text = currentTime;
            TotalTimeLabel.text = totalTime;
            PlayProgressSlider.value = value;
            _duration = nAllSeek;
        }

        /// <summary>
        /// Converts ms to "h:mm:ss", with the hour not padded. For example, 3725000 ms is 3725 s,
        /// which is 62 min 5 s, which gives "1:02:05".
        /// </summary>
        private String FormatIntToTimeStr(int nSeek)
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

            String min = minute < 10 ? "0" + minute : minute.ToString();
            String sec = second < 10 ? "0" + second : second.ToString();

            String time = hour + ":" + min + ":" + sec;
            return time;
        }

        private void CheckStatus()
        {
            if (_startHideBasicInfo)
            {
                if (Time.time - _basicInfoShowTime > 5f)
                {
                    HideBasicInfo();
                }
            }
        }

        public void TogglePause(bool paused)
        {
            DebugHelper.Log("toggle pause:" + paused);
            _paused = paused;
            // Pausing shows the info without auto-hide and switches to the "Play" icon. Resuming
            // arms auto-hide and shows the "Pause" icon.
            if (_paused)
            {
                ShowBasicInfo(false);
                PauseButtonSprite.spriteName = "Play";
                PauseButtonFocusSprite.spriteName = "Play_Focus";
            }
            else
            {
                StartHideBasicInfo();
                PauseButtonSprite.spriteName = "Pause";
                PauseButtonFocusSprite.spriteName = "Pause_Focus";
            }
        }


        public void ShowVolumeProgressBarThumb(bool show)
        {
            VolumeProgressThumb.SetActive(show);
            _isVolumeProgressFocus = show;
        }

        private void UpdateVolumeProgressBarThumb()
        {
            // The gaze point is converted into the bar's local space, where x is measured from the
            // bar's centre. It is shifted by half the width plus 6 and then divided by the width.
            // For example, width 200 and x 0 give (0+100+6)/200 = 0.53, shown as "53%". Only the
            // upper limit, 100, is enforced.
            Vector3 localPosition = VolumeProgressBarBackgroundSprite.transform.InverseTransformPoint(CenterCross.Instance.GetHead().position);
            float tempX = localPosition.x + _volumeProgressBarWidth / 2f + 6;
            float percentage = tempX / _volumeProgressBarWidth;
            int currentVolume = (int)(percentage * 100);
            if (currentVolume > 100)
            {
                currentVolume = 100;
            }
            VolumeProgressThumbLabel.text = currentVolume + "%";
            VolumeProgressThumb.transform.localPosition = new Vector3(localPosition.x, VolumeProgressThumb.transform.localPosition.y,
                VolumeProgressThumb.transform.localPosition.z);
        }

        public void ShowPlayProgressBarThumb(bool show)
        {
            PlayProgressThumb.SetActive(show);
            _isPlayProgressFocus = show;
        }

        private void UpdatePlayProgressBarThumb()
        {
            // This uses the same mapping without the offset, scaled by the stored duration. For
            // example, width 400, x -100 and a duration of 200000 give 0.25, then 50000, shown as
            // "0:00:50".
            Vector3 localPosition = PlayProgressBarBackgroundSprite.transform.InverseTransformPoint(CenterCross.Instance.GetHead().position);
            float tempX = localPosition.x + _playProgressBarWidth / 2f;
            float percentage = tempX / _playProgressBarWidth;
            int currentTime = (int)(percentage * _duration);
            string timeStr = FormatIntToTimeStr(currentTime);
            PlayProgressThumbLabel.text = timeStr;
            PlayProgressThumb.transform.localPosition = new Vector3(localPosition.x, PlayProgressThumb.transform.localPosition.y,
                PlayProgressThumb.transform.localPosition.z);
        }
    }
}
