/*
 * Connects a MediaPlayerCtrl component to the IMediaController interface so that local panorama
 * files can be played. Awake hooks the player's ready and end events, so it must run before
 * PlayMovie. PlayMovie records the url, sets IsPlaying and loads the file. It then sends the video
 * frames either to the two stereo screens or to the single flat screen of LocalPanoScreen. When
 * the player raises its ready or end event, the start or end callback stored by the caller is
 * invoked. IsPlaying is set by PlayMovie and cleared by OnEndMovie, which keeps repeated end
 * events from reaching the caller more than once per PlayMovie.
 */
using System;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoHardMediaController : IMediaController
    {
        private Action _startCallback;
        private Action _endCallback;
        public MediaPlayerCtrl MediaPlayerCtrl;
        public bool Is3D { get; private set; }
        public bool IsPlaying { get; private set; }
        public string Url { get; private set; }
        /// <summary>
        /// Turns off automatic resume on application resume, so a resumed app does not start
        /// playback on its own.
        /// </summary>
        private void Awake()
        {
            MediaPlayerCtrl.OnApplicationResumePlay = false;
            MediaPlayerCtrl.OnReady = OnReady;
            MediaPlayerCtrl.OnEnd = OnEndMovie;
        }

        private void OnDestroy()
        {
            Stop();
        }

        /// <summary>
        /// Unloads as well as stopping, so a later PlayMovie must load the file again. OnDestroy
        /// calls this so the loaded media is released together with the component.
        /// </summary>
        public override void Stop()
        {
            MediaPlayerCtrl.Stop();
            MediaPlayerCtrl.UnLoad();
        }

        public override void Pause()
        {
            MediaPlayerCtrl.Pause();
        }

        public override void Play()
        {
            MediaPlayerCtrl.Play();
        }

        public override void SetScreenSize(int width, int height, bool aspect = true)
        {
        }

        public override void PlayMovie(string url, bool is3D, int startTime = 0)
        {
            Url = url;
            IsPlaying = true;
    		string surl = string.Format("file:/{0}",url);
    		
    		// A load exception is only logged. The screen setup below still runs, and IsPlaying
    		// stays true.
    		try
    		{
    			MediaPlayerCtrl.Load(surl, startTime);
    		}
    		catch (Exception e)
    		{
    			DebugHelper.LogError(e.ToString());
    		}
    		
            SetPlayMode(is3D);
            DebugHelper.Log(string.Format("local panorama video, path:{0}", surl));
            DebugHelper.Log(string.Format("hard media player, is3d:{0}", is3D));
        }

        public override int GetDuration()
        {
            return MediaPlayerCtrl.GetDuration();
        }

        public override int GetSeekPosition()
        {
            return MediaPlayerCtrl.GetSeekPosition();
        }

        public override void SetSeekPosition(int position)
        {
            MediaPlayerCtrl.SeekTo(position);
        }

        /// <summary>
        /// Always reports a speed of 0.
        /// </summary>
        public override int GetDownLoadSpeed()
        {
            return 0;
        }

        public override void TrunVideoScreen()
        {
        }

        /// <summary>
        /// In 3D the player gets separate left and right target objects. In 2D the right target is
        /// cleared, so only the flat screen receives frames, and LocalPanoScreen is told to set
        /// itself up for this player.
        /// </summary>
        public override void SetPlayMode(bool bIs3DMode)
        {
            Is3D = bIs3DMode;
            if (bIs3DMode)
            {
                MediaPlayerCtrl.m_TargetMaterial = LocalPanoScreen.Instance.ThreeDLeftScreen.gameObject;
                MediaPlayerCtrl.m_TargetMaterial_right = LocalPanoScreen.Instance.ThreeDRightScreen.gameObject;
            }
            else
            {
                MediaPlayerCtrl.m_TargetMaterial = LocalPanoScreen.Instance.TwoDScreen.gameObject;
                MediaPlayerCtrl.m_TargetMaterial_right = null;
                LocalPanoScreen.Instance.SetScreenForHardMediaPlayer();
            }
        }

        public override void SetInfoCallBack(Action<int, object> onInfo)
        {
        }

        public override void SetErrorCallBack(Action<int, int> onError)
        {
            MediaPlayerCtrl.OnErrorBack = onError;
        }

        public override void SetOnEndCallBack(Action onEnd)
        {
            _endCallback = onEnd;
        }

        public override void SetOnStartCallBack(Action onStart)
        {
            _startCallback = onStart;
        }

        public override void SetOnSeekComplateCallBack(Action onSeekEnd)
        {
        }

        public override void setSubTitleIndex(int index)
        {
        }

        /// <summary>
        /// The start callback runs first. The player's own volume is then set to full, 1.0. This is
        /// separate from the system volume that the control panel manages.
        /// </summary>
        private void OnReady()
        {
            if (_startCallback != null)
            {
                _startCallback();
            }
            MediaPlayerCtrl.SetVolume(1.0f);
        }

        /// <summary>
        /// The end callback fires only if PlayMovie set IsPlaying since the last end event.
        /// Clearing the flag afterwards suppresses duplicate end events.
        /// </summary>
        private void OnEndMovie()
        {
            if (IsPlaying && _endCallback != null)
            {
                _endCallback();
            }
            IsPlaying = false;
        }

        /// <summary>
        /// Always returns the constant 1.
        /// </summary>
        public override int GetDecodeType()
        {
            return 1;
        }
    }
}
