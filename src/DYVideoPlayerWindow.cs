/*
 * Plays one video at a time through a media controller taken from one of two child objects, soft
 * or hard decoding, and reports progress to listeners through optional callbacks. Two control
 * panels, one for head control and one for a Bluetooth remote, report to the same handlers; only
 * one is shown, and when the input source changes the window carries pause and mute state across.
 * Playback status changes only through ChangeStatus, which notifies ChangeStatusCallback. A
 * hard-decoder error before playback begins restarts the same video on the soft decoder.
 */
using Penny;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DYVideoPlayerWindow:OperatableWindow
{
    private int _maxVolume;
    private int _currentVolume;
    /// <summary>
    /// Progress of the background fade from 0 to 1; Update adds half of each frame's delta time, so
    /// a fade takes about two seconds.
    /// </summary>
    private float _theaterModeLerpPercentage;

    private static Color32 PlayColor  = new Color32(76, 76, 76, 255);
    private static Color32 BlackColor = Color.black;

    /// <summary>
    /// Whether the last finished fade ended on the grey PlayColor; it picks the direction of the
    /// next fade and flips when a fade completes.
    /// </summary>
    private bool _isDark = false;
    private DYVideoPlayStatus _status = DYVideoPlayStatus.None;
    /// <summary>
    /// The last StartPlay arguments, kept so OnPlayError can restart the same video on the soft
    /// decoder.
    /// </summary>
    private string _playUrl;
    private string _title;
    private string _quality;
    private bool _is3D;
    private int _startTime;

    /// <summary>
    /// Kind of decoder last requested; InitMediaController compares it with the new request before
    /// it is updated.
    /// </summary>
    public bool IsSoftPlay { get; private set; }

    /// <summary>
    /// Follows the panel last shown for the tracked Bluetooth state. ControlPanel below follows the
    /// PlayerData.HeadControl setting instead, so the two can differ until
    /// OnTelvafenInputConnectionChanged runs.
    /// </summary>
    public DYPlayerControlPanelBase CurControlPanel
    {
        get
        {
            if (_IsBlueToothContent)
            {
                return this.TelvafenControlPanel;
            }
            else
            {
                return this.HeadControlPanel;
            }
        }
    }

    /// <summary>
    /// Chosen from the HeadControl setting; pausing, resuming, going back and the play start and
    /// end notices all go through this panel.
    /// </summary>
    public DYPlayerControlPanelBase ControlPanel
    {
        get
        {
            if (PlayerData.HeadControl)
            {
                return this.HeadControlPanel;
            }
            else
            {
                return this.TelvafenControlPanel;
            }
        }
    }
    public bool IsAnimatingBackground { get; private set; }

    public System.Action<bool> MenuCallback { get; set; }
    public System.Action<bool> BackCallback { get; set; }
    public System.Action PauseCallback { get; set; }
    public System.Action ContinueCallback { get; set; }
    public System.Action<int,object> VideoInfoCallback {get;set;}
    public System.Action<int, int> VideoErrorCallback { get; set; }
    public System.Action VideoEndCallback { get; set; }
    public System.Action VideoStartCallback { get; set; }
    public System.Action VideoSeekEndCallback { get; set; }
    public System.Action<DYVideoPlayStatus> ChangeStatusCallback { get; set; }

    public DYHeadControlPlayerControlPanel HeadControlPanel;
    public DYTelvafenPlayerControlPanel TelvafenControlPanel;
    public GameObject HardMediaPrefab;
    public GameObject SoftMediaPrefab;
    private GameObject MediaObject;
    /// <summary>
    /// Set by InitMediaController; null after Quit and after a hard-decoder error falls back to
    /// soft.
    /// </summary>
    public IMediaController _MediaController;
    public MeshRenderer BackgroundRenderer;
    public Texture2D TheatreTexture;
    public Texture2D ForestTexture;
    public CenterCross HeadController;


    /// <summary>
    /// Both panels report to the same four handlers, so the window's callbacks fire whichever panel
    /// is active. Only the panel matching the current Bluetooth connection starts shown, unpaused
    /// and unmuted.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        this.HeadControlPanel.MenuCallback = this.OnMenuCallback;
        this.HeadControlPanel.BackCallback = this.OnBackCallback;
        this.HeadControlPanel.PauseCallback = this.OnPauseCallback;
        this.HeadControlPanel.ContinueCallback = this.OnContinueCallback;

        this.TelvafenControlPanel.MenuCallback = this.OnMenuCallback;
        this.TelvafenControlPanel.BackCallback = this.OnBackCallback;
        this.TelvafenControlPanel.PauseCallback = this.OnPauseCallback;
        this.TelvafenControlPanel.ContinueCallback = this.OnContinueCallback;

        this.TelvafenControlPanel.Show(PTInputManager.isConnectBlueTooth, false, false);
        this.HeadControlPanel.Show(!PTInputManager.isConnectBlueTooth, false, false);
        this._IsBlueToothContent = PTInputManager.isConnectBlueTooth;

        PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenInputConnectionChanged;
    }

    private IEnumerator DelayInit()
    {
        // yield return 0 waits one frame before the depth scale is applied.
        yield return 0;
        this.HeadController.SetDepthScale(6450.0f, 5.4f, false);
    }

    private void OnEnable()
    {
        StartCoroutine(DelayInit());
    }



    private void OnDisable()
    {
        this.HeadController.SetDepthScale(5f, 1f, true);

        // The head cursor is shown again only when no Bluetooth remote is connected.
        if (PTInputManager.isConnectBlueTooth == false)
        {
            this.HeadController.Show(true);
        }
    }

    /// <summary>
    /// With _isDark false the background fades white to grey, otherwise grey to white; at 60 frames
    /// per second each frame adds about 0.008, and the fade stops once the percentage reaches 1.
    /// </summary>
    private void Update()
    {
        if (this.IsAnimatingBackground)
        {
            this._theaterModeLerpPercentage += Time.deltaTime * 0.5f;
            if (!(this._isDark))
            {
                this.BackgroundRenderer.material.color = Color.Lerp(Color.white, PlayColor, this._theaterModeLerpPercentage);
            }
            else
            {
                this.BackgroundRenderer.material.color = Color.Lerp(PlayColor, Color.white, this._theaterModeLerpPercentage);
            }
            if (this._theaterModeLerpPercentage >= 1f)
            {
                this._theaterModeLerpPercentage = 0f;
                this._isDark = !(this._isDark);
                this.IsAnimatingBackground = false;
            }
        }
    }

    private void OnDestroy()
    {
    }

    private void OnApplicationPause(bool paused)
    {
        // Both calls check status, so only a playing video pauses and only a paused one resumes; a
        // video the user had paused also resumes when the app returns.
        if (paused)
        {
            this.Pause();
        }
        else
        {
            this.Continue();
        }
    }

    public void SetPlayMode(bool is3dMode)
    {
        this._MediaController.SetPlayMode(is3dMode);
    }

    public void TrunVideoScreen()
    {
        this._MediaController.TrunVideoScreen();
    }
    /// <summary>
    /// 视频全屏回调
    /// </summary>
    public void OnTheaterModeChange()
    {
        this.BackgroundRenderer.material.mainTexture = this.ForestTexture;
    }
    /// <summary>
    /// Position reported when no controller exists: StartPlay sets it to the start time and Quit
    /// saves the live position before releasing the controller.
    /// </summary>
    private int _CurrentSeekPos;
    public void SwitchBackgroundColor(bool inStart = false)
    {
    }
    /// <summary>
    /// Which panel is currently shown, true for the remote's panel; CurControlPanel reads it.
    /// </summary>
    private bool _IsBlueToothContent;

    public override void OnTelvafenInputConnectionChanged(bool connected)
    {
        base.OnTelvafenInputConnectionChanged(connected);
        // Acts only on a change. Pause and mute are read from ControlPanel before the swap and
        // passed to both Show calls, then CopyToOther is called on the newly shown panel with the
        // hidden one.
        if (this._IsBlueToothContent != connected)
        {
            var paused = this.ControlPanel.Paused;
            var mute = this.ControlPanel.Mute;
            this.TelvafenControlPanel.Show(connected, paused, mute);
            this.HeadControlPanel.Show(!connected, paused, mute);
            if (connected)
            {
                this.TelvafenControlPanel.CopyToOther(this.HeadControlPanel);
            }
            else
            {
                this.HeadControlPanel.CopyToOther(this.TelvafenControlPanel);
            }
            this._IsBlueToothContent = connected;
        }
    }

    /// <summary>
    /// Notifies on every call, even when the status is unchanged.
    /// </summary>
    private void ChangeStatus(DYVideoPlayStatus status)
    {
        this._status = status;
        if (this.ChangeStatusCallback != null)
        {
            this.ChangeStatusCallback(status);
        }        
    }

    /// <summary>
    /// 暂停视频
    /// </summary>
    public void Pause(bool checkStatu = true)
    {
        // With checkStatu false the panel is paused whatever the status; otherwise only from
        // Playing.
        if (!checkStatu || this._status == DYVideoPlayStatus.Playing)
        {
            this.ControlPanel.Pause();
        }
    }

    public void Continue(bool checkStatu = true)
    {
        if (!checkStatu || this._status == DYVideoPlayStatus.Paused)
        {
            this.ControlPanel.Continue();
        }
    }

    public virtual void Back()
    {
        this.ControlPanel.Back();
    }

    /// <param name="isEnd">不是主动退出</param>
    public void Quit(bool isEnd)
    {
        // The position is read first, while the controller still exists; afterwards
        // GetCurrentPosition returns this saved value.
        _CurrentSeekPos = GetCurrentPosition();
        if (this._MediaController != null)
        {
            this._MediaController.Stop();
            this._MediaController = null;
        }
        this.ChangeStatus(DYVideoPlayStatus.None);

        // Hiding and BackCallback are deferred at least one frame, plus 2.5 s when the background
        // is dark.
        this.StartCoroutine(DelayQuit(isEnd));
    }

    private IEnumerator DelayQuit(bool isEnd)
    {
        yield return 0;
        if (_isDark)
        {
            SwitchBackgroundColor(false);
            yield return new WaitForSeconds(2.5f);
        }
        this.Hide();
        if (this.BackCallback != null)
        {
            this.BackCallback(isEnd);
        }
    }

    private void OnContinueCallback()
    {
        // The listener runs before the status changes to Playing.
        if (this.ContinueCallback != null)
        {
            this.ContinueCallback();
        }
        this.ChangeStatus(DYVideoPlayStatus.Playing);
    }

    private void OnPauseCallback()
    {
        if (this.PauseCallback != null)
        {
            this.PauseCallback();
        }
        this.ChangeStatus(DYVideoPlayStatus.Paused);
    }

    private void OnBackCallback()
    {
        this.ControlPanel.OnPlayEnd();
        // Passes false, marking this as an exit the user chose.
        this.Quit(false);
    }

    private void OnMenuCallback(bool isShowingMenu)
    {
        if (this.MenuCallback != null)
        {
            this.MenuCallback(isShowingMenu);   
        }
    }


    /// <summary>
    /// Remote buttons always go to the remote's panel, whichever panel is shown; only Back goes
    /// through ControlPanel.
    /// </summary>
    public override void OnOkButtonClick()
    {
        this.TelvafenControlPanel.OnOkButtonClick();
    }

    public override void OnMenuButtonClick()
    {
        this.TelvafenControlPanel.OnMenuButtonClick();
    }

    public override void OnBackButtonClick()
    {
        ControlPanel.ConfirmAndBack();
    }

    public override void OnUpButtonClick()
    {
        this.TelvafenControlPanel.OnUpButtonClick();
    }

    public override void OnDownButtonClick()
    {
        this.TelvafenControlPanel.OnDownButtonClick();
    }

    public override void OnLeftButtonClick()
    {
        this.TelvafenControlPanel.OnLeftButtonClick();
    }

    public override void OnRightButtonClick()
    {
        this.TelvafenControlPanel.OnRightButtonClick();
    }

    public override void OnLeftButtonUp()
    {
        this.TelvafenControlPanel.OnLeftButtonUpClick();
    }

    public override void OnRightButtonUp()
    {
        TelvafenControlPanel.OnRightButtonUpClick();
    }

    public void StartPlay(string title,string quality, string strUrl, bool is3D, int startTime, bool isSoft = true)
    {
        // Order: status becomes Preparing, the window shows, the panels are aligned to the
        // HeadControl setting so CurControlPanel and ControlPanel agree, the background resets to
        // white with the forest texture, the old controller stops, then the arguments are saved
        // and a controller is chosen before the panel starts it.
        _CurrentSeekPos = startTime;
        ChangeStatus(DYVideoPlayStatus.Preparing);
        EventManager.Instance.Notify("NotifyOnStartPlay", isSoft);
        Debug.LogWarning(" >>>StartPlay " + strUrl + " startTime " + startTime + " isSoft " + isSoft);
        this.Show();
        this.OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
        this._isDark = false;
        this.BackgroundRenderer.material.color = Color.white;

        this.BackgroundRenderer.material.mainTexture = this.ForestTexture;

        if (this._MediaController != null)
        {
            this._MediaController.Stop();
        }

        _playUrl = strUrl;
        _is3D = is3D;
        _title = title;
        _quality = quality;
        _startTime = startTime;
        InitMediaController(isSoft);
        // Set after the controller is chosen, which compares the old value with isSoft.
        this.IsSoftPlay = isSoft;
        ControlPanel.Play(_MediaController, title, quality, is3D, strUrl, startTime);
    }


    private void InitMediaController(bool isSoft)
    {
        // The controller is replaced only when the decoder kind changes or none exists; otherwise
        // the same one is reused, and its callbacks are registered again on every call.
        if (this.IsSoftPlay != isSoft || this._MediaController == null)
        {
            if (this._MediaController != null)
            {
                this._MediaController.gameObject.SetActive(false);
            }
            if (isSoft)
            {
                // Found by child path under this window.
                this._MediaController = this.transform.Find("Player/SoftMedia").gameObject.GetComponent<IMediaController>();
            }
            else
            {
                this._MediaController = this.transform.Find("Player/HardMedia").gameObject.GetComponent<IMediaController>();
            }
        }
        this._MediaController.gameObject.SetActive(true);
        this._MediaController.SetOnStartCallBack(CallOnPlayStart);
        this._MediaController.SetOnEndCallBack(OnPlayEnd);
        this._MediaController.SetErrorCallBack(OnPlayError);
        this._MediaController.SetOnSeekComplateCallBack(OnSeekComplate);
        this.CurControlPanel.HaveSeekCallBack = isSoft;

        this._MediaController.SetInfoCallBack(OnInfoCallBack);
    }

    public int GetCurrentPosition()
    {
        if (_MediaController == null)
        {
            return _CurrentSeekPos;
        }
        return _MediaController.GetSeekPosition();
    }
    /// <summary>
    /// Only the start notice is queued this way; the end, error and seek callbacks call their
    /// handlers directly.
    /// </summary>
    private void CallOnPlayStart()
    {
        //因为奇怪的安卓线程机制，所以要这么做
        Loom.QueueOnMainThread(() =>
        {
            OnPlayStart();
        });
    }

    /// <summary>
    /// 准备&&已经准备播放，回掉函数
    /// </summary>
    private void OnPlayStart()
    {
        if (!_isDark)
            SwitchBackgroundColor();
        this.ControlPanel.OnPlayStart();
        // Status passes through Start to Playing, so ChangeStatusCallback fires twice.
        this.ChangeStatus(DYVideoPlayStatus.Start);
        this.ChangeStatus(DYVideoPlayStatus.Playing);
        if (this.VideoStartCallback != null)
        {
            this.VideoStartCallback();
        }
    }

    /// <summary>
    /// 播放完成,回掉
    /// </summary>
    private void OnPlayEnd()
    {
        Debug.LogWarning("OnPlayEnd");
        // After End, IsPlaying reports false.
        this.ChangeStatus(DYVideoPlayStatus.End);
        this.ControlPanel.OnPlayEnd();

        if (this.VideoEndCallback != null)
        {
            this.VideoEndCallback();
        }

    }

    #region 播放中
    /// <summary>
    /// 播放中
    /// </summary>
    private bool IsPlaying()
    {
        // Start, Playing and Paused count as begun; Preparing, End, Failed and None do not.
        if (_status == DYVideoPlayStatus.Paused || _status == DYVideoPlayStatus.Playing || _status == DYVideoPlayStatus.Start)
        {
            return true;
        }
        return false;
    }


    private void OnPlayError(int i,int k)
    {
        Debug.LogWarning("OnPlayError " + i);
        // A hard-decoder error while still Preparing drops the controller and restarts the saved
        // video on soft without notifying listeners. StartPlay then sets IsSoftPlay true, so a
        // second error reaches Failed and VideoErrorCallback instead of retrying again.
        if (!IsSoftPlay && !IsPlaying())
        {
            this._MediaController.gameObject.SetActive(false);
            this._MediaController.Stop();
            this._MediaController = null;
            StartPlay(_title,_quality, _playUrl, _is3D, _startTime, true);
            return;
        }

        this.ChangeStatus(DYVideoPlayStatus.Failed);

        if (this.VideoErrorCallback != null)
        {
            this.VideoErrorCallback(i,k);
        }
    }

 
    private void OnSeekComplate()
    {
        // A paused remote panel resumes after a seek unless a held seek is still running.
        if (!TelvafenControlPanel.IsChangingProgress && TelvafenControlPanel.Paused)
        {
            TelvafenControlPanel.Continue();
        }
        CurControlPanel.SeekComplate();
        if (this.VideoSeekEndCallback!=null)
        {
            this.VideoSeekEndCallback();
        }
    }

    private void OnInfoCallBack(int i,object obj)
    {
        if (this.VideoInfoCallback!=null)
        {
            this.VideoInfoCallback(i, obj);
        }
    }
    #endregion

}
