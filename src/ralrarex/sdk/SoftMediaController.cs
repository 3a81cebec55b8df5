/*
 * Plays flat video through the BFMovie component on the same object, mapping each
 * FlatMediaController call onto one BFMovie call. Awake must run first, since every other member
 * uses the BFMovie it fetches. PlayMovie starts playback, applies the 2D or 3D mode and then asks
 * the base class to load subtitles for the URL.
 */
using System;
using ralrarex.localvideo;

namespace ralrarex.sdk
{
    /// <summary>
    /// 软解(decodeType 0)：BFMovie播放平面视频
    /// </summary>
    public class SoftMediaController : FlatMediaController
    {
        private BFMovie _bfMovie;

        protected override void Awake()
        {
            base.Awake();
            _bfMovie = GetComponent<BFMovie>();
        }

        /// <summary>
        /// Stop also calls CheckDestroy after stopping.
        /// </summary>
        public override void Stop() { _bfMovie.Stop(); _bfMovie.CheckDestroy(); }
        public override void Pause() { _bfMovie.Pause(); }
        /// <summary>
        /// Play resumes the paused movie rather than starting a new one.
        /// </summary>
        public override void Play() { _bfMovie.Resume(); }
        public override void SetScreenSize(int width, int height, bool aspect = true) { _bfMovie.SetScreenSize(width, height, aspect); }

        public override void PlayMovie(string url, bool is3D, int startTime = 0)
        {
            _bfMovie.SetLogEnabled(false);
            // startTime is passed through as the start position.
            _bfMovie.PlayMovie(url, startTime, new PlayMovietListener(_bfMovie));
            SetPlayMode(is3D);
            LoadSubTitle(url);
        }

        public override int GetDuration() { return _bfMovie.GetDuration(); }
        public override int GetSeekPosition() { return _bfMovie.Current(); }
        public override void SetSeekPosition(int position) { _bfMovie.Seek(position); }
        public override int GetDownLoadSpeed() { return _bfMovie.GetDownLoadSpeed(); }
        public override void TrunVideoScreen() { _bfMovie.FlipLR(); }

        public override void SetPlayMode(bool bIs3DMode)
        {
            if (bIs3DMode)
                _bfMovie.SwitchTo3D(true);
            else
                _bfMovie.SwitchTo2D();
        }

        public override void SetInfoCallBack(Action<int, object> onInfo) { _bfMovie.OnInfoCallBack = onInfo; }
        /// <summary>
        /// BFMovie reports one error code, so the second argument is always 0.
        /// </summary>
        public override void SetErrorCallBack(Action<int, int> onError) { _bfMovie.OnErrorCallback = p => onError(p, 0); }
        public override void SetOnEndCallBack(Action onEnd) { _bfMovie.OnEnd = onEnd; }
        public override void SetOnStartCallBack(Action onStart) { _bfMovie.OnStart = onStart; }
        public override void SetOnSeekComplateCallBack(Action onSeekEnd) { _bfMovie.OnSeekComplate = onSeekEnd; }
        public override int GetDecodeType() { return 0; }
    }
}
