/*
 * Drives video playback from a control panel. Play stores the title, quality, 3D flag, URL and
 * start position, hands the URL to an IMediaController and resets the InfoPanel display. Later
 * actions such as pause, volume, seeking, the menu, view lock and back go to the controller, the
 * global volume service and InfoPanel, and report through optional callbacks. Each frame, Update
 * handles the newest stored player status, commits a pending key seek once 2 seconds pass without
 * another seek key, refreshes the progress display about once a second and re-derives Mute from
 * the system volume. Key seeks are batched: SeekTo only previews, and SetSeekPosition performs the
 * real seek.
 */
using UnityEngine;
using System.Collections.Generic;


namespace ralrarex.localvideo
{
    public class PlayerControlPanelBase : OperatablePanel
    {
        public const string NormalQuality = "480";
        public const string HighQuality = "720";
        public const string SuperQuality = "1080";

		protected string Title{ get; private set; }

		protected string Quality{ get; private set; }
		
		protected string Url{ get; private set; }

		protected bool Is3D{ get; private set; }

		protected int StartPosition{ get; private set; }

		public bool Paused{ get; set; }

		public bool Mute{ get; protected set; }

        private bool isShowingMenu;
        public bool IsShowingMenu
        {
            get { return isShowingMenu; }
            set
            {
	            isShowingMenu = value;
            }
        }

		public bool IsLockView{ get; set; }

		private int _maxVolume;
		/// <summary>
		/// Keeps the last level set before muting, so unmuting and the volume keys can return to it
		/// while the system volume reads 0.
		/// </summary>
		protected int _currentVolume;

		protected int SeekStep{get; set;}
        protected bool _isForward;

        private float _theaterModeLerpPercentage;

		/// <summary>
		/// Holds only the newest status from PlayerStatusChanged until the next Update handles it;
		/// a status that arrives before then replaces the earlier one, which is never handled.
		/// </summary>
		private PlayerMessage _playerMessage;

		private float _startPoistion;

        public IMediaController MediaController;

        public PlayerInfoPanelBase InfoPanel;

        public bool HaveSeekCallBack = false;

        public System.Action<bool> MenuCallback{ get; set; }

        public System.Action BackCallback{ get; set; }

        public System.Action PauseCallback{ get; set; }

        public System.Action ContinueCallback{ get; set; }

        public System.Action<bool> LockCallback{ get; set; }

        public System.Action ReviewCallback{ get; set; }

        public bool IsChangingProgress{
			get{ return _isChangingProgress; }
		}

		protected bool _isChangingProgress;
        protected float _changeProgressStartTime;
        protected int _lastChangeProgressStep;

        /// <summary>
        /// Sum of the signed steps in the current key-seek burst; each step unit moves the position
        /// by 1000.
        /// </summary>
        protected int _OperateProgress;

		private bool HaveLoading = false;

		/// <summary>
		/// Real time of the last SeekTo call. A value of 0 means no key seek is pending, and any
		/// other value also holds back the once-a-second progress refresh.
		/// </summary>
		protected float _OperateStartTime;
		/// <summary>
		/// Position captured at the first SeekTo of a burst, so every later step is measured from
		/// it rather than from a position that keeps advancing during playback.
		/// </summary>
		protected int? _CurrentSeekPosition;

		protected float _LastUpdateProgressTime;
		protected bool _UpdateProgress;

		public int _CurSet = 0;
		public int _MaxSet = 0;

		private List<int> _seekQueue = new List<int>(); 

        #region life cycle
        protected override void Awake()
        {
            base.Awake();
            InitVolume();
        }

        void OnEnable()
        {
            IsShowingMenu = false;
        }

        protected virtual void Update()
        {
			HandlePlayerMessage ();

			// The seek is committed before _CurrentSeekPosition is cleared, because
			// SetSeekPosition reads it as the base. realtimeSinceStartup makes the 2-second wait
			// ignore Time.timeScale.
			if(_OperateStartTime!=0 && Time.realtimeSinceStartup - _OperateStartTime>2){
				SetSeekPosition(_OperateProgress);
				_CurrentSeekPosition=null;
				_OperateStartTime=0;
				_OperateProgress=0;
			}

			if(Time.time-_LastUpdateProgressTime>1){
				_LastUpdateProgressTime=Time.time;

				UpdatePlayProgress();
			}

			// Mute follows the system volume every frame, so a volume of 0 counts as muted no
			// matter what set it.
			if (Services.GlobalService.GetVolume () <= 0) {
				Mute = true;
			} else {
				Mute = false;
			}
			UpdateMuteButton();
        }

		/// <summary>
		/// Leaving the app pauses playback if it was running; coming back does not resume it.
		/// </summary>
		void OnApplicationPause(bool paused){
			if (paused && !Paused) {
				Pause ();
			}
		}
        #endregion

        /// <summary>
        /// Only sets the Paused flag and the pause tip; the media controller is not paused or
        /// resumed here.
        /// </summary>
        public virtual void Show(bool show, bool paused, bool mute)
        {
			Paused = paused;
			gameObject.SetActive(show);
			if(show)
			{
				InitVolume();
				InfoPanel.ShowPauseTip(Paused);
			} 
        }

		public virtual void StartPlay(){

		}

		protected virtual void UpdateMuteButton(){

		}

		private void InitVolume()
		{
			_maxVolume = Services.GlobalService.GetMaxVolume();
			_currentVolume = Services.GlobalService.GetVolume();
			InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
		}

		private void StartUpdatePlayProgress()
		{
			_UpdateProgress = true;
			_LastUpdateProgressTime = Time.time;
		}

		private void CancelUpdatePlayProgress()
		{
			_UpdateProgress = false;
		}

		public void InitSetInfo(int curSet, int maxSet){
			_CurSet = curSet;
			_MaxSet = maxSet;
			InfoPanel.InitSetInfo (_CurSet, _MaxSet);
		}

		#region user actios
		public virtual void Play(IMediaController mediaController, string title, string quality, bool is3D, string url, int startTime)
        {
            Title = title;
            Quality = quality;
			Is3D = is3D;
            Url = url;
			StartPosition = startTime;
            // While the player setting reports changeDecode, the menu state is kept across this
            // call; otherwise the menu closes.
            if (!VideoPlayerSetting.Instance.m_pVideoPlayer.changeDecode)
            {
                IsShowingMenu = false;
            }
            // A null argument keeps the existing MediaController.
            if( mediaController != null )
            {
                MediaController = mediaController;
            }
			MediaController.PlayMovie(url, is3D, startTime);
            
			Paused = false;
           InfoPanel.Reset();
			InfoPanel.UpdateTitle(title, quality);
			InitVolume();
			InfoPanel.UpdatePlayProgres(startTime, GetTotalTime());
			InfoPanel.HideBasicInfoNow();
			IsLockView = false;
		}

		//other设置当前播放de属性
		public virtual void CopyToOther(PlayerControlPanelBase other){
			// Copies other's playback state into this panel. The view lock comes from PlayerData
			// instead, and the progress shown is other's start position, not its current playback
			// position.
			Title = other.Title;
			Quality = other.Quality;
			Is3D = other.Is3D;
			Url = other.Url;
			StartPosition= other.StartPosition;
			Paused= other.Paused;
			IsLockView= PlayerData.GetViewLock();
			if (Paused) {
				InfoPanel.ShowPauseTip (true);
			}
			IsShowingMenu= other.IsShowingMenu;
			MediaController= other.MediaController;

			InfoPanel.Reset();
			InfoPanel.UpdateTitle(Title, Quality);
			InitVolume();
			InfoPanel.UpdatePlayProgres(StartPosition, GetTotalTime());
			InitSetInfo(other._CurSet, other._MaxSet);
		}
		
        public virtual void Play()
        {
            MediaController.Play();
        }

        public virtual void Pause()
        {
            // Repeated calls do nothing while paused. When not muted, the cached volume is first
            // refreshed from the system.
            if (Paused)
            {
                return;
            }
            DebugHelper.Log(string.Format("pause----------------"));

            if (!Mute)
            {
                InitVolume();
            }
            InfoPanel.ShowPauseTip(true);

            if (MediaController)
            {
                MediaController.Pause();
            }
            Paused = true;

            if( PauseCallback != null )
            {
                PauseCallback();
            }
        }

        public virtual void Continue()
        {
            if (!Paused)
            {
                return;
            }
            DebugHelper.LogWarning(string.Format("continue--------------------"));

			InfoPanel.ShowPauseTip(false);
           
            MediaController.Play();

            Paused = false;
            if (ContinueCallback != null)
            {
                ContinueCallback();
            }
        }

		public virtual void TogglePlayStatus(){
			if (Paused) {
				Continue();
			} else {
				Pause();
			}
		}

		/// <summary>
		/// Clamps to 0..1 and truncates: a maximum of 15 at 0.5 gives 7. Setting any level, even 0,
		/// clears Mute until the next Update re-derives it.
		/// </summary>
		public virtual void SetVolumePercent(float value){
			if (value < 0) {
				value = 0;
			}
			if (value > 1) {
				value = 1;
			}
			Mute = false;

			_maxVolume = Services.GlobalService.GetMaxVolume();
			
			_currentVolume = (int)(_maxVolume * value);

			InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
			InfoPanel.ShowVolumeTip(true);
			Services.GlobalService.SetVolume(_currentVolume);
		}

		//增加音量
		public virtual void IncreaseVolume()
		{
			// While muted, the system reads 0 and _currentVolume still holds the level from before
			// muting, so from a cached 6 one press sets 7 and unmutes. Otherwise the level read
			// from the system is used, and at the maximum nothing is written.
			int tmp = Services.GlobalService.GetVolume();
			if (tmp != 0)
			{
				Mute = false;
			}
			if (!Mute)
			{
				_currentVolume = tmp;
			}
			_maxVolume = Services.GlobalService.GetMaxVolume();
			DebugHelper.Log(">>>Volume " + _currentVolume + "/" + _maxVolume);
			if (_currentVolume < _maxVolume)
			{
				_currentVolume += 1;
				Services.GlobalService.SetVolume(_currentVolume);
			}

			if (_currentVolume > _maxVolume)
			{
				_currentVolume = _maxVolume;
			}

			InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
			InfoPanel.ShowVolumeTip(true);
			Mute = false;
		}

		//降低音量
		public virtual void DecreaseVolume()
		{
			// Follows the same steps as IncreaseVolume: while muted, a cached 6 becomes 5.
			// Reaching 0 sets Mute.
			int tmp = Services.GlobalService.GetVolume();
			if (tmp != 0)
			{
				Mute = false;
			}
			if (!Mute)
			{
				_currentVolume = tmp;
			}
			_maxVolume = Services.GlobalService.GetMaxVolume();
			DebugHelper.Log(">>>Volume " + _currentVolume + "/" + _maxVolume);
			if (_currentVolume > 0)
			{
				_currentVolume -= 1;
				Services.GlobalService.SetVolume(_currentVolume);
			}

			if (_currentVolume < 0)
			{
				_currentVolume = 0;
			}

			InfoPanel.UpdateVolumeInfo(_currentVolume, _maxVolume);
			InfoPanel.ShowVolumeTip(false);
			if (_currentVolume <= 0)
			{
				Mute = true;
			}
			else
			{
				Mute = false;
			}
		}

		//设置静音
		public virtual void ToggleMute()
		{
			// Muting writes 0 to the system but keeps _currentVolume. Unmuting restores that
			// level, unless the system volume has meanwhile been set to a non-zero level, in which
			// case that level is kept.
			if (!Mute)
			{
				Mute = true;
				Services.GlobalService.SetVolume(0);
				InfoPanel.ShowMuteTip(true);
			}
			else
			{
				int tmp = Services.GlobalService.GetVolume();
				if (tmp != 0) {
					_currentVolume = tmp; 
				}
				Mute = false;
				Services.GlobalService.SetVolume(_currentVolume);
				InfoPanel.ShowMuteTip(false);
			}
		}

		//快进
		public virtual void GoForward(int step)
		{
			SeekTo(step, true);

			DebugHelper.Log(">>Progress GoForward >"+GetCurrentPosition());
		}

		//快退
		public virtual void GoBackward(int step)
		{
			// Backward steps are passed negated so that they subtract from the burst offset.
			SeekTo(-step, false);

			DebugHelper.Log(">>Progress GoBackward >"+GetCurrentPosition());
		}

		/// <summary>
		/// Seeks at once and cancels any pending key seek, so Update will not overwrite it later.
		/// With a total of 120000, a value of 0.25 gives 30000; with no controller the total is 0,
		/// so the target is 0. A target equal to the current position returns without updating the
		/// display.
		/// </summary>
		public void SeekToPercent(float value){
			if (Paused) {
				Continue ();
			}
			_CurrentSeekPosition = null;
			_OperateStartTime=0;
			_OperateProgress=0;

			int total = GetTotalTime ();
			int nSeek = (int)(value * total);
			if(nSeek > total)
			{
				nSeek = total;
			}

			if(nSeek <= 0)
			{
				nSeek = 0;
			}
	
			bool forward=true;
			int cur = GetCurrentPosition ();
			if (nSeek == cur) {
				//要调到的时间和当前时间相同
				return;
			} 
			if (nSeek < cur) {
				forward = false;
			}

			DebugHelper.Log ("percent " + value + " nSeek " + nSeek);
			InfoPanel.UpdatePlayProgres(nSeek, total);
			InfoPanel.ShowProgressChangedTip(forward);
			MediaController.SetSeekPosition(nSeek);

		}

		/// <summary>
		/// Only previews: it adds value to the burst offset and shows the target, and Update
		/// performs the real seek later. For example, a start of 30000 and two GoForward(10) calls
		/// give an offset of 20 and a target of 50000.
		/// </summary>
		public void SeekTo(int value, bool forward){
			DebugHelper.Log (">>>>>>>>>>>>seek :" + value);
			if (_CurrentSeekPosition == null) {
				_CurrentSeekPosition=GetCurrentPosition();
			}
			
			_OperateStartTime=Time.realtimeSinceStartup;
			_OperateProgress+=value;
			int nSeek = _CurrentSeekPosition.Value;
			nSeek += 1000 * _OperateProgress;
			
			int total = GetTotalTime ();
			// The clamp rewrites the offset to the largest value that fits, so a later press back
			// starts from the end rather than from an overshoot. At 110000 of 120000, an offset of
			// 20 becomes 10.
			if (nSeek > total) {
				//大于总时间就会把Operate减到最大值
				_OperateProgress=(total- _CurrentSeekPosition.Value)/1000;
				nSeek = total;
			}
			
			if(nSeek <= 0)
			{
				//小于0时间就会把Operate减到最小值
				_OperateProgress = -_CurrentSeekPosition.Value/1000;
				nSeek = 0;
			}
			
			InfoPanel.UpdatePlayProgres(nSeek, total);
			InfoPanel.ShowProgressChangedTip(forward);
		}

		/// <summary>
		/// Applies the batched offset. It resumes playback if paused, then seeks to the captured
		/// base plus 1000 per offset unit, clamped between 0 and the duration. Without a captured
		/// base it starts from the controller's current position.
		/// </summary>
		private void SetSeekPosition(int value){
			if (Paused) {
				Continue ();
			}

			int position = MediaController.GetSeekPosition ();
			if (_CurrentSeekPosition != null) {
				position=_CurrentSeekPosition.Value;
			}

			int mDuration = MediaController.GetDuration();
			position+=1000*value;
			
			if(position > mDuration)
			{
				position = mDuration;
			}
			
			if(position <= 0)
			{
				position = 0;
			}
			DebugHelper.Log(">>Progress SetSeekPosition >"+position);
			MediaController.SetSeekPosition (position);
		}

		public void SeekComplate(){

		}


		public int GetCurrentPosition(){
			return MediaController.GetSeekPosition ();
		}

		public int GetTotalTime(){
			if (!MediaController) {
				return 0;
			}
			return MediaController.GetDuration ();
		}

        public virtual void Back()
        {
            if (BackCallback != null)
            {
                BackCallback();
            }
        }

		public virtual void ConfirmAndBack()
		{
			// Going back takes two calls: the first shows the quit message, and the second, while
			// that message is still shown, hides it and calls Back.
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

        public virtual void ToggleMenu()
        {
            // Opening the menu refreshes the volume and hides the basic info at once; closing it
            // calls the non-immediate HideBasicInfo. MenuCallback receives the new state.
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
            // Toggles the lock. ResetView instead always unlocks and passes true as the second
            // argument of SetViewLock.
            IsLockView = !IsLockView;
            SceneInitializer.Instance.SetViewLock(IsLockView, false);
            if (LockCallback != null)
            {
                LockCallback(IsLockView);
            }
        }

        //复位视见
        public virtual void ResetView()
        {
            IsLockView = false;
            SceneInitializer.Instance.SetViewLock(IsLockView, true);
            if (ReviewCallback != null)
            {
                ReviewCallback();
            }
        }

		private bool isJumpVR=false;
		public bool IsJumpVR{
			get{
				return isJumpVR;
			}
			set{
				isJumpVR=value;
			}
		}

		public virtual void JumpToVR(){
			// The flag is set before Back so that a BackCallback can read IsJumpVR.
			isJumpVR = true;
			InfoPanel.HideBasicInfoNow();
			Back();
		}
        #endregion

        #region EventHanders
		/// <summary>
		/// Skipped while a key seek is pending, so the preview from SeekTo stays on screen. Without
		/// a controller it shows 0 of 100.
		/// </summary>
		private void UpdatePlayProgress(){
			if (_OperateStartTime != 0) {
				return;
			}


			int position = 0;
			int duration = 100;
			if(MediaController!=null){
				position = MediaController.GetSeekPosition ();
				duration = MediaController.GetDuration ();

			}

			InfoPanel.UpdatePlayProgres(position, duration);
		}

		/// <summary>
		/// Only stores the status; InfoPanel reacts on the next Update through HandlePlayerMessage.
		/// </summary>
		public void PlayerStatusChanged(int status, object message){
			_playerMessage = new PlayerMessage (status, message);
			DebugHelper.LogWarning (string.Format ("player status changed:{0}, {1}", status, message));
		}
		

		private void HandlePlayerMessage(){
			if (_playerMessage == null) {
				return;
			}

			switch (_playerMessage.StatusCode) {
			case 701:
			case 703:
				// The speed is divided by 1000 and truncated for the tip, so 256000 shows as
				// 256k/s. Any other status code is cleared with no effect.
				int speed = MediaController.GetDownLoadSpeed() / 1000;
				HaveLoading = true;
				InfoPanel.ShowLoadingTip(string.Format("{0}k/s", speed));
				DebugHelper.LogWarning(string.Format("get download speed:{0}", speed));
				break;
			case 702:
			case 704:
				HaveLoading = false;
				InfoPanel.HidLoadingTip();
				break;
			}
			_playerMessage = null;
		}

        /// <summary>
        /// Runs the StartPlay hook, then restarts the progress timer from now.
        /// </summary>
        public void OnPlayStart()
        {
            StartPlay();
            StartUpdatePlayProgress();
            DebugHelper.LogWarning("play start");
        }

        public void OnPlayEnd()
        {
            DebugHelper.LogWarning("play end");
			CancelUpdatePlayProgress();
        }

		public void OnPlayError(int i){
			DebugHelper.LogWarning("play error: " + i);
		}
        #endregion
    }

	/// <summary>
	/// Pairs a player status code with its payload for HandlePlayerMessage.
	/// </summary>
	public class PlayerMessage{
		public PlayerMessage(int code, object message){
			StatusCode = code;
			Message = message;
		}

		public int StatusCode{ get; set; }

		public object Message{ get; set; }
	}
}
