/*
 * Draws the player overlay: title and quality, time labels and progress slider, and at most one
 * tip at a time. Basic info and tips hide themselves. Showing either records a time, and
 * CheckStatus, polled every half second from Start, hides it once DelayTime seconds pass. The
 * pause tip stays up with the basic info, and returns when another tip expires while paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DYPlayerInfoPanelBase : MonoBehaviour
{
	protected enum TipType
	{
		Pause,
		Loading,
		AddVolume,
		DecreaseVolume,
		Mute,
		UnMute,
		GoForward,
		GoBackward
	}
	
	/// <summary>
	/// Seconds before basic info, tips and the quit message hide on their own.
	/// </summary>
	protected const float DelayTime = 5f;
	private bool _paused;
	/// <summary>
	/// Tip last passed to ShowTip, or null; hiders compare against it so they remove only their own
	/// tip.
	/// </summary>
	private DYPlayerInfoPanelBase.TipType? _currentTip;
	private bool _startHideBasicInfo;
	private float _basicInfoShowTime;
	private bool _startHideTipInfo;
	private float _tipInfoShowTime;
	public GameObject BasicInfo;
	public UILabel NameLabel;
	public GameObject QualityObj;
	public UILabel QualityLabel;
	public UISlider PlayProgressSlider;
	public UILabel CurrentTimeLabel;
	public UILabel TotalTimeLabel;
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
	
	// Methods
	private void Start()
	{
		base.InvokeRepeating ("CheckStatus", 0.5f, 0.5f);
	}
	
	/// <summary>
	/// Maps the three quality strings of DYPlayerControlPanelBase to label text; any other value,
	/// or null, hides the quality badge.
	/// </summary>
	public virtual void UpdateTitle(string movieName, string quality)
	{
		this.NameLabel.text = movieName;
        Util.LabelWarp(this.NameLabel);
        this.QualityObj.SetActive(true);
		string text = quality;
		if (text != null)
		{
			if (DYPlayerControlPanelBase.HighQuality != text)
			{
				if (DYPlayerControlPanelBase.NormalQuality != text)
				{
					if (DYPlayerControlPanelBase.SuperQuality != text)
					{
                        this.QualityObj.SetActive(false);
					}
					else
					{
						this.QualityLabel.text = "超清";
					}
				}
				else
				{
					this.QualityLabel.text = "标清";
				}
			}
			else
			{
				this.QualityLabel.text = "高清";
			}
		}
		else
		{
            this.QualityObj.SetActive(false);
		}
	}
	
	public virtual void UpdateVolumeInfo(int currentVolume, int maxVolume)
	{
	}
	
	/// <summary>
	/// Times are milliseconds. Example: 30000 of 120000 shows 0:00:30 and 0:02:00 with the slider
	/// at 0.25. A total of 0 or less leaves the slider at 0 rather than dividing by zero. The seek
	/// tip labels get the current time too, which is where the seek preview appears.
	/// </summary>
	public virtual void UpdatePlayProgres(int nSeek, int nAllSeek)
	{
		string currentTime = this.FormatIntToTimeStr (nSeek);
		string totalTime = this.FormatIntToTimeStr (nAllSeek);
		float value = (nAllSeek > 0) ? ((float)nSeek / (float)nAllSeek) : 0f;
		this.CurrentTimeLabel.text = currentTime;
		this.TotalTimeLabel.text = totalTime;
		this.PlayProgressSlider.value = value;
		this.GoForwardTipLabel.text = currentTime;
		this.GoBackwardTipLabel.text = currentTime;
	}
	
	/// <summary>
	/// Example: 3725000 ms is 3725 s, then 62 min 5 s, then 1 h 2 min, giving "1:02:05"; hours are
	/// not padded.
	/// </summary>
	private string FormatIntToTimeStr(int nSeek)
	{
		int hours = 0;
		int minutes = 0;
		int seconds = nSeek / 1000;
		if (seconds >= 60)
		{
			minutes = seconds / 60;
			seconds %= 60;
		}
		if (minutes >= 60)
		{
			hours = minutes / 60;
			minutes %= 60;
		}
		string minutesText = (minutes >= 10) ? minutes.ToString() : ("0" + minutes);
		string secondsText = (seconds >= 10) ? seconds.ToString() : ("0" + seconds);
		return hours + ":" + minutesText + ":" + secondsText;
	}
	
	/// <summary>
	/// With autoHide false the info stays until HideBasicInfo or a later call starts the countdown.
	/// </summary>
	public void ShowBasicInfo(bool autoHide)
	{
		this._startHideBasicInfo = autoHide;
		this._basicInfoShowTime = Time.time;
		this.BasicInfo.SetActive (true);
	}
	
	/// <summary>
	/// Does not hide at once; starts the countdown CheckStatus acts on.
	/// </summary>
	public void HideBasicInfo()
	{
		this._startHideBasicInfo = true;
		this._basicInfoShowTime = Time.time;
	}
	
	/// <summary>
	/// Unpausing clears the tip only when the pause tip is current, so a newer tip stays.
	/// </summary>
	public void ShowPauseTip(bool pause)
	{
		this._paused = pause;
		if (pause)
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.Pause));
		}
		else if (this._currentTip == DYPlayerInfoPanelBase.TipType.Pause)
		{
			this.ShowTip (null);
		}
	}
	
	/// <summary>
	/// Ignored while paused; an empty message hides the label but the tip is still shown.
	/// </summary>
	public void ShowLoadingTip(string message)
	{
		if (this._paused)
		{
			return;
		}
		if (message == null || message.Length < 1)
		{
			this.LoadingTipLabel.gameObject.SetActive (false);
		}
		else
		{
			this.LoadingTipLabel.gameObject.SetActive (true);
			this.LoadingTipLabel.text = message;
		}
		this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.Loading));
	}
	
	public void HidLoadingTip()
	{
		if (this._currentTip == DYPlayerInfoPanelBase.TipType.Loading)
		{
			this.ShowTip (null);
		}
	}
	
	public void ShowVolumeTip(bool add)
	{
		if (add)
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.AddVolume));
		}
		else
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.DecreaseVolume));
		}
	}
	
	public void ShowMuteTip(bool mute)
	{
		if (mute)
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.Mute));
		}
		else
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.UnMute));
		}
	}
	
	public void ShowProgressChangedTip(bool forward)
	{
		if (forward)
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.GoForward));
		}
		else
		{
			this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.GoBackward));
		}
	}
	
	/// <summary>
	/// Hides all overlays and clears pause, current tip and both countdowns.
	/// </summary>
	public virtual void Reset()
	{
		this.QuitMessage.SetActive (false);
		this.BasicInfo.SetActive (false);
		this.Tips.SetActive (false);
		this._paused = false;
		this._currentTip = null;
		this._startHideBasicInfo = false;
		this._startHideTipInfo = false;
	}
	
	/// <summary>
	/// Hides every tip, then shows only the requested one. Null clears tips and starts the basic
	/// info countdown. Other tips start a countdown, except Pause, which stays and pins the basic
	/// info. Loading leaves the basic info as it was.
	/// </summary>
	private void ShowTip(DYPlayerInfoPanelBase.TipType? tipType)
	{
		this.Tips.SetActive (false);
		this.PauseTip.SetActive (false);
		this.LoadingTip.SetActive (false);
		this.AddVolumeTip.SetActive (false);
		this.DecreaseVolumeTip.SetActive (false);
		this.MuteTip.SetActive (false);
		this.UnMuteTip.SetActive (false);
		this.GoForwardTip.SetActive (false);
		this.GoBackwardTip.SetActive (false);
		this._currentTip = tipType;
		if (!tipType.HasValue)
		{
			this._startHideTipInfo = false;
			this._basicInfoShowTime = Time.time;
			this._startHideBasicInfo = true;
			return;
		}
		this._startHideTipInfo = true;
		this._tipInfoShowTime = Time.time;
		this.Tips.SetActive (true);
		if (tipType.HasValue)
		{
			switch (tipType.Value)
			{
			case DYPlayerInfoPanelBase.TipType.Pause:
				this.PauseTip.SetActive (true);
				this._startHideTipInfo = false;
				this.ShowBasicInfo (false);
				break;
			case DYPlayerInfoPanelBase.TipType.Loading:
				this.LoadingTip.SetActive (true);
				break;
			case DYPlayerInfoPanelBase.TipType.AddVolume:
				this.AddVolumeTip.SetActive (true);
				this.ShowBasicInfo (true);
				break;
			case DYPlayerInfoPanelBase.TipType.DecreaseVolume:
				this.DecreaseVolumeTip.SetActive (true);
				this.ShowBasicInfo (true);
				break;
			case DYPlayerInfoPanelBase.TipType.GoForward:
				this.GoForwardTip.SetActive (true);
				this.ShowBasicInfo (true);
				break;
			case DYPlayerInfoPanelBase.TipType.GoBackward:
				this.GoBackwardTip.SetActive (true);
				this.ShowBasicInfo (true);
				break;
			case DYPlayerInfoPanelBase.TipType.Mute:
				this.MuteTip.SetActive (true);
				this.ShowBasicInfo (true);
				break;
			case DYPlayerInfoPanelBase.TipType.UnMute:
				this.UnMuteTip.SetActive (true);
				this.ShowBasicInfo (true);
				break;
			}
		}
	}
	
	/// <summary>
	/// When the tip countdown expires while paused, the pause tip is reshown, which also stops the
	/// countdown; otherwise the tips container is hidden.
	/// </summary>
	private void CheckStatus()
	{
		if (this._startHideBasicInfo && Time.time - this._basicInfoShowTime > DelayTime)
		{
			this.BasicInfo.SetActive (false);
		}
		if (this._startHideTipInfo && Time.time - this._tipInfoShowTime > DelayTime)
		{
			if (this._paused)
			{
				this.ShowTip (new DYPlayerInfoPanelBase.TipType? (DYPlayerInfoPanelBase.TipType.Pause));
			}
			else
			{
				this.Tips.SetActive (false);
			}
		}
	}
	
	/// <summary>
	/// Each call starts a coroutine that hides the message after DelayTime.
	/// </summary>
	public void ShowQuitMessage()
	{
		this.QuitMessage.SetActive (true);
		base.StartCoroutine (this.DelayHideQuitMessage());
		this.ShowBasicInfo (true);
	}
	
	public void HideQuitMessage()
	{
		this.QuitMessage.SetActive (false);
	}
	
	private IEnumerator DelayHideQuitMessage()
	{
		yield return new WaitForSeconds (DelayTime);
		this.HideQuitMessage ();
	}
	
	/// <summary>
	/// Lets ConfirmAndBack decide whether this press confirms the exit.
	/// </summary>
	public bool IsQuitTipShown()
	{
		return this.QuitMessage.activeSelf;
	}
}
