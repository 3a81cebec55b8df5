/*
 * Adapts the BFMovie component on the same GameObject to IMediaController, mostly forwarding each
 * call straight to it. PlayMovie builds a fresh listener, plays the panorama onto
 * LocalPanoScreen's 2D sphere and then mirrors that sphere; the is3D argument is only logged. Stop
 * both stops and calls CheckDestroy, and OnDestroy calls Stop, so destroying the component ends
 * playback.
 */
using System;
using UnityEngine;

namespace ralrarex.localvideo
{
	public class LocalPanoSoftMediaController : IMediaController
	{
		private BFMovie _bfMovie;
        private PlayMovietListener _listener;

		void Awake ()
		{
			_bfMovie = GetComponent<BFMovie> ();
            _listener = new PlayMovietListener(_bfMovie);
		}

		void OnDestroy ()
		{
			Stop ();
		}

		public override void Stop ()
		{
			_bfMovie.Stop ();
			_bfMovie.CheckDestroy ();
		}

		public override void Pause ()
		{
			_bfMovie.Pause ();
		}

		public override void Play ()
		{
			// Play resumes a paused movie. Starting a movie goes through PlayMovie.
			_bfMovie.Resume ();
		}

		public override void SetScreenSize (int width, int height, bool aspect = true)
		{
			_bfMovie.SetScreenSize (width, height, aspect);
		}

		public override void PlayMovie (string url, bool is3D, int startTime = 0)
		{
            _listener = new PlayMovietListener(_bfMovie);
            _bfMovie.SetLogEnabled(false);
            // LocalPanoScreen.Instance must resolve here, since its TwoDScreen is the render
            // target.
            _bfMovie.PlayPanorama(url, startTime, _listener, LocalPanoScreen.Instance.TwoDScreen);
            LocalPanoScreen.Instance.SetScreenForSoftMediaPlayer();

            DebugHelper.Log(string.Format("local panorama video, path:{0}", url));
            DebugHelper.Log(string.Format("soft media player, is3d:{0}", is3D));
		}

		public override int GetDuration ()
		{
			return _bfMovie.GetDuration ();
		}

		public override int GetSeekPosition ()
		{
			return _bfMovie.Current ();
		}

		public override void SetSeekPosition (int inc)
		{
			_bfMovie.Seek (inc);
		}

		public override int GetDownLoadSpeed ()
		{
			return _bfMovie.GetDownLoadSpeed ();
		}

		public override void TrunVideoScreen ()
		{
			_bfMovie.FlipLR ();
		}

		public override void SetPlayMode (bool bIs3DMode)
		{
			if (bIs3DMode)
				_bfMovie.SwitchTo3D (true);
			else
				_bfMovie.SwitchTo2D ();
		}

		public override void SetInfoCallBack (Action<int, object> onInfo)
		{
			_bfMovie.OnInfoCallBack = onInfo;
		}

		public override void SetErrorCallBack (Action<int, int> onError)
		{
			// BFMovie reports a single error code. The wrapper passes it as the first argument and
			// always 0 as the second.
			_bfMovie.OnErrorCallback = (p) => {
				onError (p, 0);
			};
		}

		public override void SetOnEndCallBack (Action onEnd)
		{
            DebugHelper.Log("set on end");
            _bfMovie.OnEnd = onEnd;
		}

		public override void SetOnStartCallBack (Action onStart)
		{
			_bfMovie.OnStart = onStart;
		}

		public override void SetOnSeekComplateCallBack (Action onSeekEnd)
		{
			_bfMovie.OnSeekComplate = onSeekEnd;
		}
        public override void setSubTitleIndex(int index)
        {
        }
        public bool IsTextureReady()
        {
            // Reports BFMovie's IsInitPtr flag as texture readiness.
            return _bfMovie.IsInitPtr;
        }

        public override int GetDecodeType()
        {
            return 0;
        }
	}
}
