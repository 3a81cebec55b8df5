/*
 * Adapts MediaPlayerCtrl to the flat player's controller interface. PlayMovie loads the url at the
 * start time, points the output at the screens for the mode, and loads the subtitles through the
 * base class. The player's ready and end events are forwarded to the callbacks given by
 * SetOnStartCallBack and SetOnEndCallBack. Screen size, download speed, info and seek-complete
 * members do nothing or return 0; the rest pass straight to MediaPlayerCtrl.
 */
using System;
using UnityEngine;

namespace ralrarex.localvideo
{
    /// <summary>
    /// 硬解(decodeType 1)：MediaPlayerCtrl播放平面视频；准备好后回调开始，只在本次播放中回调一次结束。
    /// 3D时画面左右分别绘制到两块屏幕上
    /// </summary>
    public class HardMediaController : FlatMediaController
    {
        public MediaPlayerCtrl MediaPlayerCtrl;
        public GameObject TwoDScreen;
        public GameObject ThreeDLeftScreen;
        public GameObject ThreeDRightScreen;
        private Action _startCallback;
        private Action _endCallback;
        /// <summary>
        /// Set by PlayMovie and cleared by the first end event, so a second end event for the same
        /// load does not reach _endCallback.
        /// </summary>
        private bool _isPlaying;

        protected override void Awake()
        {
            base.Awake();
            MediaPlayerCtrl.OnApplicationResumePlay = false;
            MediaPlayerCtrl.OnReady = OnReady;
            MediaPlayerCtrl.OnEnd = OnEndMovie;
        }

        public override void Stop() { MediaPlayerCtrl.Stop(); MediaPlayerCtrl.UnLoad(); }
        public override void Pause() { MediaPlayerCtrl.Pause(); }
        public override void Play() { MediaPlayerCtrl.Play(); }
        public override void SetScreenSize(int width, int height, bool aspect = true) { }

        public override void PlayMovie(string url, bool is3D, int startTime = 0)
        {
            // Set before Load so an end event for this play is passed on.
            _isPlaying = true;
            MediaPlayerCtrl.Load(url, startTime);
            SetPlayMode(is3D);
            LoadSubTitle(url);
        }

        public override int GetDuration() { return MediaPlayerCtrl.GetDuration(); }
        public override int GetSeekPosition() { return MediaPlayerCtrl.GetSeekPosition(); }
        public override void SetSeekPosition(int position) { MediaPlayerCtrl.SeekTo(position); }
        public override int GetDownLoadSpeed() { return 0; }
        public override void TrunVideoScreen() { }
        public override void SetPlayMode(bool bIs3DMode)
        {
            // In 3D the left and right screens each get a target; in 2D only TwoDScreen is given
            // and the right target is set to null.
            MediaPlayerCtrl.m_TargetMaterial = bIs3DMode ? ThreeDLeftScreen : TwoDScreen;
            MediaPlayerCtrl.m_TargetMaterial_right = bIs3DMode ? ThreeDRightScreen : null;
        }
        public override void SetInfoCallBack(Action<int, object> onInfo) { }
        public override void SetErrorCallBack(Action<int, int> onError) { MediaPlayerCtrl.OnErrorBack = onError; }
        public override void SetOnEndCallBack(Action onEnd) { _endCallback = onEnd; }
        public override void SetOnStartCallBack(Action onStart) { _startCallback = onStart; }
        public override void SetOnSeekComplateCallBack(Action onSeekEnd) { }
        public override int GetDecodeType() { return 1; }

        private void OnReady()
        {
            if (_startCallback != null)
            {
                _startCallback();
            }
            // Volume is set to full on every ready, after the start callback.
            MediaPlayerCtrl.SetVolume(1.0f);
        }

        private void OnEndMovie()
        {
            if (_isPlaying && _endCallback != null)
            {
                _endCallback();
            }
            _isPlaying = false;
        }
    }
}
