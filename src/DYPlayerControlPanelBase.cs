/*
 * Drives video playback from button input and mirrors it on a DYPlayerInfoPanelBase: it starts
 * movies through an IMediaController, toggles pause, steps the global volume, and previews and
 * applies seeks. Seeks are batched. Each GoForward or GoBackward call adds whole seconds to a
 * pending offset and only shows a preview. Update applies the total once two real-time seconds
 * pass with no further step. Status reports stored by PlayerStatusChanged are handled on the next
 * Update, which also refreshes progress about once a second.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DYPlayerControlPanelBase : OperatablePanel
{
	public const string NormalQuality = "480";
	public const string HighQuality = "720";
	public const string SuperQuality = "1080";
	private int _maxVolume;
	private int _currentVolume;
	private float _theaterModeLerpPercentage;
	private PlayerMessage _playerMessage;
	private float _startPoistion;
	public IMediaController MediaController;
	public DYPlayerInfoPanelBase InfoPanel;
	public bool HaveSeekCallBack;
	protected bool _isForward;
	protected bool _isChangingProgress;
	protected float _changeProgressStartTime;
	protected int _lastChangeProgressStep;
	/// <summary>
	/// Seconds of seek offset built up since the last applied seek; zero means no burst has started
	/// yet.
	/// </summary>
	protected int _OperateProgress;
	private bool HaveLoading;
	/// <summary>
	/// Real time of the latest seek step; zero means no seek is pending, which both Update and
	/// UpdatePlayProgress test.
	/// </summary>
	protected float _OperateStartTime;
	/// <summary>
	/// Playback position in milliseconds taken when a seek burst starts, used only for the preview.
	/// </summary>
	protected int _CurrentSeekPosition;
	private List<int> _seekQueue = new List<int>();
	protected float _LastUpdateProgressTime;
	protected bool _UpdateProgress;
	
	// Properties
	protected string Title { get; private set; }
	protected string Quality { get; private set; }
	protected string Url { get; private set; }
	protected bool Is3D { get; private set; }
	protected int StartPosition { get; private set; }
    public bool Paused { get; private set; }
	public bool Mute { get; private set; }
	protected bool IsShowingMenu { get; private set; }
	protected int SeekStep { get; set; }
	public Action<bool> MenuCallback { get; set; }
	public Action BackCallback { get; set; }
	public Action PauseCallback { get; set; }
	public Action ContinueCallback { get; set; }
    
	public bool IsChangingProgress
	{
	    get { return this._isChangingProgress; }
	}
	
	// Methods
	protected override void Awake()
	{
		base.Awake ();
		InitVolume ();
	}
	
	private void OnEnable()
	{
		this.IsShowingMenu = false;
	}
	
	protected virtual void Update()
	{
		this.HandlePlayerMessage ();
		// realtimeSinceStartup is not scaled by Time.timeScale, so the two-second wait before
		// applying a seek keeps running even if the game clock is slowed or stopped.
		if (this._OperateStartTime != 0f && Time.realtimeSinceStartup - this._OperateStartTime > 2f)
		{
			this.SetSeekPosition (this._OperateProgress);
			this._OperateStartTime = 0f;
			this._OperateProgress = 0;
		}
		if (Time.time - this._LastUpdateProgressTime > 1f)
		{
			this._LastUpdateProgressTime = Time.time;
			this.UpdatePlayProgress ();
		}
	}
	
	/// <summary>
	/// Pauses when the application goes to the background; coming back does not resume playback.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused && !this.Paused)
		{
			this.Pause ();
		}
	}
	
	/// <summary>
	/// Stores the given pause and mute flags; volume, basic info and the pause tip are refreshed
	/// only when showing.
	/// </summary>
	public virtual void Show(bool show, bool paused, bool mute)
	{
		this.Paused = paused;
		this.Mute = mute;
		base.gameObject.SetActive (show);
		if (show)
		{
			this.InitVolume ();
			this.InfoPanel.ShowBasicInfo (true);
			this.InfoPanel.ShowPauseTip (this.Paused);
		}
	}
	
	/// <summary>
	/// The cached current volume is what ToggleMute restores on unmute.
	/// </summary>
	private void InitVolume()
	{
		this._maxVolume = Services.GlobalService.GetMaxVolume ();
		this._currentVolume = Services.GlobalService.GetVolume ();
		this.InfoPanel.UpdateVolumeInfo (this._currentVolume, this._maxVolume);
	}
	
	private void StartUpdatePlayProgress()
	{
		this._UpdateProgress = true;
		this._LastUpdateProgressTime = Time.time;
	}
	
	private void CancelUpdatePlayProgress()
	{
		this._UpdateProgress = false;
	}
	
	/// <summary>
	/// A null or destroyed mediaController keeps the existing MediaController, which then must
	/// already be set. Pause is cleared without firing PauseCallback or ContinueCallback.
	/// </summary>
	public virtual void Play(IMediaController mediaController, string title, string quality, bool is3D, string url, int startTime)
	{
		this.Title = title;
		this.Quality = quality;
		this.Is3D = is3D;
		this.Url = url;
		this.StartPosition = startTime;
		if ((UnityEngine.Object)mediaController != null)
		{
			this.MediaController = mediaController;
		}
		this.MediaController.PlayMovie (url, is3D, startTime);
		this.Paused = false;
		this.InfoPanel.Reset ();
		this.InfoPanel.UpdateTitle (title, quality);
		this.InitVolume ();
		this.InfoPanel.UpdatePlayProgres (startTime, this.GetTotalTime ());
		this.InfoPanel.ShowBasicInfo (true);
	}
	
	/// <summary>
	/// Copies details, pause and menu state and the controller from other into this panel, then
	/// redraws this panel's InfoPanel without restarting playback.
	/// </summary>
	public void CopyToOther(DYPlayerControlPanelBase other)
	{
		this.Title = other.Title;
		this.Quality = other.Quality;
		this.Is3D = other.Is3D;
		this.Url = other.Url;
		this.StartPosition = other.StartPosition;
		this.Paused = other.Paused;
		if (this.Paused)
		{
			this.InfoPanel.ShowPauseTip (true);
		}
		this.IsShowingMenu = other.IsShowingMenu;
		this.MediaController = other.MediaController;
		this.InfoPanel.Reset ();
		this.InfoPanel.UpdateTitle (this.Title, this.Quality);
		this.InitVolume ();
		this.InfoPanel.UpdatePlayProgres (this.StartPosition, this.GetTotalTime ());
	}
	
	public virtual void Play()
	{
		this.MediaController.Play ();
	}
	
	/// <summary>
	/// Does nothing when already paused. The controller is paused only if it is still a live Unity
	/// object, but Paused is set and PauseCallback fires either way.
	/// </summary>
	public virtual void Pause()
	{
		if (this.Paused)
		{
			return;
		}
		Debug.LogWarning (string.Format ("pause----------------", new object[0]));
		this.InitVolume ();
		this.InfoPanel.ShowPauseTip (true);
		if ((UnityEngine.Object)this.MediaController)
		{
			this.MediaController.Pause ();
		}
		this.Paused = true;
		if (this.PauseCallback != null)
		{
			this.PauseCallback ();
		}
	}
	
	public virtual void Continue()
	{
		if (!this.Paused)
		{
			return;
		}
		Debug.LogWarning (string.Format ("continue--------------------", new object[0]));
		this.InfoPanel.ShowPauseTip (false);
		this.MediaController.Play ();
		this.Paused = false;
		if (this.ContinueCallback != null)
		{
			this.ContinueCallback ();
		}
	}
	
	public virtual void TogglePlayStatus()
	{
		if (this.Paused)
		{
			this.Continue ();
		}
		else
		{
			this.Pause ();
		}
	}
	
	/// <summary>
	/// Re-reads volume from the global service so outside changes count, then raises it one step.
	/// Example: max 15 and current 14 gives 15; another call sets nothing.
	/// </summary>
	public virtual void IncreaseVolume()
	{
		this.Mute = false;
		this._currentVolume = Services.GlobalService.GetVolume ();
		this._maxVolume = Services.GlobalService.GetMaxVolume ();
		if (this._currentVolume < this._maxVolume)
		{
			this._currentVolume++;
			Services.GlobalService.SetVolume (this._currentVolume);
		}
		if (this._currentVolume > this._maxVolume)
		{
			this._currentVolume = this._maxVolume;
		}
		this.InfoPanel.UpdateVolumeInfo (this._currentVolume, this._maxVolume);
		this.InfoPanel.ShowVolumeTip (true);
	}
	
	/// <summary>
	/// Lowers one step down to zero and writes to the service only when a step was taken.
	/// </summary>
	public virtual void DecreaseVolume()
	{
		this.Mute = false;
		this._currentVolume = Services.GlobalService.GetVolume ();
		this._maxVolume = Services.GlobalService.GetMaxVolume ();
		if (this._currentVolume > 0)
		{
			this._currentVolume--;
			Services.GlobalService.SetVolume (this._currentVolume);
		}
		if (this._currentVolume < 0)
		{
			this._currentVolume = 0;
		}
		this.InfoPanel.UpdateVolumeInfo (this._currentVolume, this._maxVolume);
		this.InfoPanel.ShowVolumeTip (false);
	}
	
	public virtual void ToggleMute()
	{
		if (!this.Mute)
		{
			this.Mute = true;
			Services.GlobalService.SetVolume (0);
			this.InfoPanel.ShowMuteTip (true);
		}
		else
		{
			this.Mute = false;
			Services.GlobalService.SetVolume (this._currentVolume);
			this.InfoPanel.ShowMuteTip (false);
		}
	}
	
	public virtual void GoForward(int step)
	{
		this.SeekTo (step, true);
	}
	
	public virtual void GoBackward(int step)
	{
		this.SeekTo (-step, false);
	}
	
	/// <summary>
	/// Adds value seconds to the pending offset and previews the target without seeking. Example:
	/// at 60000 ms, GoForward(10) twice gives offset 20 and preview 80000 ms, clamped to 0 and the
	/// duration. The snapshot is taken only while the offset is zero, so a whole burst builds on
	/// one start point.
	/// </summary>
	public void SeekTo(int value, bool forward)
	{
		if (this._OperateProgress == 0)
		{
			this._CurrentSeekPosition = this.GetCurrentPosition ();
		}
		this._OperateStartTime = Time.realtimeSinceStartup;
		this._OperateProgress += value;
		int position = this._CurrentSeekPosition;
		position += 1000 * this._OperateProgress;
		int total = this.GetTotalTime ();
		if (position > total)
		{
			position = total;
		}
		if (position <= 0)
		{
			position = 0;
		}
		this.InfoPanel.UpdatePlayProgres (position, total);
		this.InfoPanel.ShowProgressChangedTip (forward);
	}
	
	/// <summary>
	/// Adds the offset to the controller's position at the time of applying, not to the preview
	/// snapshot. Resumes first if paused.
	/// </summary>
	private void SetSeekPosition(int value)
	{
		if (this.Paused)
		{
			this.Continue ();
		}
		int position = this.MediaController.GetSeekPosition ();
		int duration = this.MediaController.GetDuration ();
		position += 1000 * value;
		if (position > duration)
		{
			position = duration;
		}
		if (position <= 0)
		{
			position = 0;
		}
		this.MediaController.SetSeekPosition (position);
	}
	
	public void SeekComplate()
	{
	}
	
	public int GetCurrentPosition()
	{
		return this.MediaController.GetSeekPosition ();
	}
	
	/// <summary>
	/// Returns 0 without a live controller, which leaves the slider at 0.
	/// </summary>
	public int GetTotalTime()
	{
		if (!(UnityEngine.Object)this.MediaController)
		{
			return 0;
		}
		return this.MediaController.GetDuration ();
	}
	
    public virtual void Back()
	{
		if (this.BackCallback != null)
		{
			this.BackCallback ();
		}
	}

	/// <summary>
	/// The first call shows the quit message, which hides itself after a delay. A second call while
	/// it is visible hides it and calls Back.
	/// </summary>
	public virtual void ConfirmAndBack()
	{
		if (this.InfoPanel.IsQuitTipShown ())
		{
			this.InfoPanel.HideQuitMessage ();
			this.Back ();
		}
		else
		{
			this.InfoPanel.ShowQuitMessage ();
		}
	}
	
	/// <summary>
	/// Opening the menu pins the basic info; closing it starts the hide countdown instead of hiding
	/// at once.
	/// </summary>
	public virtual void ToggleMenu()
	{
		this.IsShowingMenu = !this.IsShowingMenu;
		if (this.IsShowingMenu)
		{
			this.InitVolume ();
			this.InfoPanel.ShowBasicInfo (false);
		}
		else
		{
			this.InfoPanel.HideBasicInfo ();
		}
		if (this.MenuCallback != null)
		{
			this.MenuCallback (this.IsShowingMenu);
		}
	}

	/// <summary>
	/// Skipped during a pending seek so the preview stays; without a live controller it shows 0 of
	/// 100.
	/// </summary>
	private void UpdatePlayProgress()
	{
		if (this._OperateStartTime != 0f)
		{
			return;
		}
		int nSeek = 0;
		int nAllSeek = 100;
		if ((UnityEngine.Object)this.MediaController != null)
		{
			nSeek = this.MediaController.GetSeekPosition ();
			nAllSeek = this.MediaController.GetDuration ();
		}
		this.InfoPanel.UpdatePlayProgres (nSeek, nAllSeek);
	}

	/// <summary>
	/// Keeps only the latest status; a newer call before Update replaces an unhandled one.
	/// </summary>
	public void PlayerStatusChanged(int status, object message)
	{
		this._playerMessage = new PlayerMessage (status, message);
		Debug.LogWarning (string.Format ("player status changed:{0}, {1}", status, message), null);
	}
	
	/// <summary>
	/// Codes 701 and 703 show the loading tip with the download speed divided by 1000, for example
	/// 256000 becomes "256k/s". Codes 702 and 704 hide it. The message is cleared whatever its
	/// code.
	/// </summary>
	private void HandlePlayerMessage()
	{
		if (this._playerMessage == null)
		{
			return;
		}
		int statusCode = this._playerMessage.StatusCode;
		if (statusCode != 701 && statusCode != 703)
		{
			if (statusCode == 702 || statusCode == 704)
			{
				this.HaveLoading = false;
				this.InfoPanel.HidLoadingTip ();
			}
		}
		else
		{
			int i = this.MediaController.GetDownLoadSpeed () / 1000;
			this.HaveLoading = true;
			this.InfoPanel.ShowLoadingTip (string.Format ("{0}k/s", i));
			Debug.LogWarning (string.Format ("get download speed:{0}", i), null);
		}
		this._playerMessage = null;
	}
	
	public void OnPlayStart()
	{
		this.StartUpdatePlayProgress ();
		Debug.LogWarning ("play start", null);
	}
	
	public void OnPlayEnd()
	{
		Debug.LogWarning ("play end", null);
		this.CancelUpdatePlayProgress ();
	}
	
	public void OnPlayError(int i)
	{
		Debug.LogWarning ("play error: " + i, null);
	}
}

/// <summary>
/// Carries one status code and payload from PlayerStatusChanged to HandlePlayerMessage.
/// </summary>
public class PlayerMessage
{
	public PlayerMessage(int code, object message)
	{
		this.StatusCode = code;
		this.Message = message;
	}
	
	// Properties
	public int StatusCode { get; set; }
	public object Message { get; set; }
}
