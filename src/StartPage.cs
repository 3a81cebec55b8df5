/*
 * Runs the start screen that comes before the launcher scene. On first run it checks gyroscope
 * calibration through the Android activity and the screen height. If a check fails it shows
 * warnings and a five-second progress bar before revealing the enter prompt; later runs show the
 * prompt at once. Confirm input (remote OK, a touch, or the prompt's click callback) fades the
 * page and loads the "launcher" scene, while back quits. Each frame it also turns the page 180°
 * when the head rolls upside down, and a remote connecting or disconnecting switches between
 * remote and head control.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using NorteNor;

/// <summary>
/// 启动页控制脚本
/// </summary>
public class StartPage : MonoBehaviour
{
    private MojingVRHead _vrHead;
    private Transform _vrHeadTransform;
    private bool _showGyroLable;
    private bool _showResolutionLable;
    private bool _showEnterLable;
    /// <summary>
    /// DateUtil timestamp at which the first-run wait began, 0 if it never ran. The 5000 units
    /// after it form the wait window checked by Update and OnOkButtonClick.
    /// </summary>
    private long _startDate;
    private int _state; // 0: none, 1: show guide,  2: show video
    private bool _flipScreen { get { return PlayerData.ScreenFlipped; } set { PlayerData.ScreenFlipped = value; } } // the players read the flip as PlayerData.ScreenFlipped
    /// <summary>
    /// True while the first-run checks are pending; confirm input is ignored meanwhile.
    /// </summary>
    private bool _isLoading;

    public Camera mLeftCam;
    public Camera mRightCam;
    public GameObject mGuideObj, mStartObj;
	public Transform mGB;
    public UILabel mGuideSec;
    public UIGrid tipsGrid;
    public UISlider progressBar;
    public GameObject mStartPage;
	public StartPageVideo mVideoPlay;
	public string mVideoPath;
    public GameObject mGyroLable;
    public GameObject mResolutionLable;
    public GameObject mEnterLable;
	
	/// <summary>
	/// 启动页控制类单例对象
	/// </summary>
    public static StartPage Instance;

    #region MonoBehaviour functions
    void Awake()
    {
		Instance = this;
        _vrHead = GameObject.FindObjectOfType<MojingVRHead>();
        _vrHeadTransform = _vrHead.transform;

        // These three registrations on the shared input manager are removed again in OnDestroy.
        EventDelegate.Add(PTInputManager.Instance.OKBtnDo, OnOkButtonClick);
        EventDelegate.Add(PTInputManager.Instance.BackBtnDo, OnBackButtonClick);
		PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenStatusChanged;
    }

    void Start()
    {
		UILoading.Show(1);
        mLeftCam.backgroundColor = Color.black;
        mRightCam.backgroundColor = Color.black;
        mVideoPlay.gameObject.SetActive(false);
        StartCoroutine(CheckState());
		// Applies the current remote state once at start instead of waiting for the first change
		// event.
		OnTelvafenStatusChanged(PTInputManager.isConnectBlueTooth);

        SceneInitializer.ResetUIDepth();
    }

    void OnDestroy()
    {
        Instance = null;
		EventDelegate.Remove(PTInputManager.Instance.OKBtnDo, OnOkButtonClick);
		EventDelegate.Remove(PTInputManager.Instance.BackBtnDo, OnBackButtonClick);
		PTInputManager.Instance.TelvafenStatusChanged -= OnTelvafenStatusChanged;
    }

    void Update()
    {
        long ltime = DateUtil.getTimeStamp();
        if (_startDate != 0 && _startDate + 5000 >= ltime)
        {
            // Fraction of the wait elapsed, e.g. 2500 units after _startDate gives 0.5. Outside
            // the window, or when _startDate is 0, the bar is hidden every frame.
            progressBar.value = ((float)(ltime - _startDate)) / 5000;
        }
        else
        {
            ObjectUtil.UpdateActive2Object(progressBar.gameObject, false);
        }

		float zAngle = _vrHeadTransform.localEulerAngles.z;
		// Flips when roll enters 135–225° and flips back only within 45° of upright. Angles
		// between those bands cause no toggle, e.g. 200 flips, 100 does nothing, 30 unflips.
		if (!_flipScreen)
		{
			if (zAngle > 135 && zAngle < 225)
			{
                _flipScreen = true;
				FlipScreen();
			}
		}
		else
		{
			if (zAngle > 315 || zAngle < 45)
            {
                _flipScreen = false;
				FlipScreen();
			}
		}

        if (Input.GetKeyDown(KeyCode.Escape))
        {
			OnBackButtonClick();
		}
		else if (Input.touchCount > 0)
        {
			// Touches confirm only in states 0 and 1.
			if (_state == 0 || _state == 1)
			{
				OnOkButtonClick();
			}
        }
    }
    #endregion

	private void OnTelvafenStatusChanged(bool connected)
	{
        // A connected remote turns head control off. The head rotation is then pinned to match the
        // flip state and tracking stops, while a disconnect restores head control with tracking.
        PlayerData.HeadControl = !connected;
        CenterCross.Instance.EnableControl(PlayerData.HeadControl);
        
		if (connected)
		{
			if (_flipScreen)
			{
				_vrHeadTransform.localRotation = Quaternion.Euler(0, 0, 180);
			}
			else
			{
				_vrHeadTransform.localRotation = Quaternion.identity;
			}
            mEnterLable.GetComponent<UILabel>().text = "按遥控器OK键";
            PlayerData.StartTracker = false;
            CameraAngleController.Instance.EndTrack();
		}
		else
		{
            mEnterLable.GetComponent<UILabel>().text = "瞄准此处进入";
            _vrHeadTransform.localRotation = Quaternion.identity;
            PlayerData.StartTracker = true;
            CameraAngleController.Instance.StartTrack(15, 15);
		}
	}

    void FlipScreen()
    {
        // The head's local rotation is cleared while the page turns 180° about the z axis through
        // mGB, then restored. Each call toggles the orientation, so it must be paired with a
        // change of _flipScreen as Update does.
        Quaternion q = _vrHeadTransform.localRotation;
        _vrHeadTransform.localRotation = Quaternion.identity;
        transform.RotateAround(mGB.position, new Vector3(0, 0, 1), 180);
        _vrHeadTransform.localRotation = q;
	}

    void OnBackButtonClick()
    {
        Services.GlobalService.Quit();
    }

	void OnOkButtonClick()
	{
		DebugHelper.Log("beShowEnterLable" + _showEnterLable + ", IsHeadControl:" + PlayerData.HeadControl + ", mState:" + _state);
		bool enter = PlayerData.IsGuideFinished(GuideType.StartPageEnter);
		// Confirm is ignored during the wait window or while loading. On a first run under head
		// control it also waits until the enter prompt is shown.
		if ((_startDate != 0 && _startDate + 5000 >= DateUtil.getTimeStamp()) || _isLoading)
		{
			return;
		}

		if (!enter)
		{
			if (!_showEnterLable && PlayerData.HeadControl)
			{
				return;
			}
		}
		
		// State 0 shrinks the start object to 0.9 over 0.3 s before moving on, state 1 moves on at
		// once, and later states hand over to the video player.
		if (_state == 0)
        {
            TweenScale tts = TweenScale.Begin(mStartObj, 0.3f, new Vector3(0.9f, 0.9f, 1f));
            tts.AddOnFinished(EnterNext);
        }
        else if (_state == 1)
        {
            EnterNext();
        }
        else
        {
            mVideoPlay.EnterNext();
        }
	}

	void EnterNext()
	{
        // Stops the prompt's motion, fades the page to alpha 0 over one second and disables the
        // prompt's collider. The scene loads only when the fade finishes.
        iTween.Stop(mEnterLable);
		TweenAlpha ta = TweenAlpha.Begin(gameObject, 1f, 0.0f);
		ta.AddOnFinished(TweenFinished);
		mEnterLable.GetComponent<BoxCollider>().enabled = false;
        ++_state;
    }

    void TweenFinished()
    {
        PlayerData.StartTracker = true;
        SceneManager.Instance.LoadLevel("launcher");
	}
    IEnumerator StartGuidePage()
    {
        mGuideObj.SetActive(true);
        int sec = 5;
        int cs = sec;
        while (cs > 0)
        {
            mGuideSec.text = cs + "s";
            yield return new WaitForSeconds(1.0f);
            --cs;
        }
        _state = 1;
        EnterNext();
    }

    bool IsReslutionFit()
    {
        // Screens shorter than 1080 pixels count as unfit.
        if (Screen.height < 1080)
        {
            return false;
        }
        return true;
    }

    IEnumerator CheckState()
    {
        yield return null; // 延迟一帧，等待视频显示线程跑完，修复视频第一帧不能同步显示问题

        // Guide flags are loaded before the first query.
        PlayerData.InitGuideFlags();
        bool enter = PlayerData.IsGuideFinished(GuideType.StartPageEnter);
        if (!enter)
		{
            _isLoading = true;
            // The guide is marked finished at once, so the next launch takes the quick branch even
            // if this one is left early.
            PlayerData.FinishGuide(GuideType.StartPageEnter);

			if (SystemInfo.supportsGyroscope)
			{
                mGyroLable.GetComponent<UILabel>().text = "陀螺仪未校准，画面可能旋转";
			}
			else
			{
                mGyroLable.GetComponent<UILabel>().text = "手机无陀螺仪元件，无法使用头控";
			}

			float trackerCalibrated = 0f;
            // Asks the current Unity activity for its gyroscope check value. Anything below 1
            // counts as uncalibrated.
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject javaObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
			trackerCalibrated = javaObject.CallStatic<float>("getGyroscopeCheckedValue");
            
            //判斷分辨率
            if (!IsReslutionFit())
            {
                _showResolutionLable = true;
            }

			if (trackerCalibrated < 1f)
			{
				_showGyroLable = true;
			}
            
            // The prompt appears right away only when both checks pass; otherwise the warnings
            // stay up with the progress bar for five seconds.
            if(!_showResolutionLable &&!_showGyroLable)
            {
                _showEnterLable = true;
            }

			DebugHelper.Log("Unity TrackerCalibrated:" + trackerCalibrated);
            
            mResolutionLable.SetActive(_showResolutionLable);
			mGyroLable.SetActive(_showGyroLable);
			if (_showEnterLable)
			{
				mEnterLable.SetActive(true);
                mEnterLable.GetComponent<NodeControl>().ClickCallback = ClickCallback;
                TweenAlpha textAlpha = TweenAlpha.Begin(mEnterLable.gameObject, 1f, 0.4f);
                textAlpha.style = UITweener.Style.PingPong;
                _isLoading = false;
			}
			else
			{
                _startDate = DateUtil.getTimeStamp();
                ObjectUtil.UpdateActive2Object(progressBar.gameObject, true);
                tipsGrid.Reposition();
                yield return new WaitForSeconds(5);
                ObjectUtil.UpdateActive2Object(progressBar.gameObject, false);
                _showEnterLable = true;
                mEnterLable.SetActive(true);
                mEnterLable.GetComponent<NodeControl>().ClickCallback = ClickCallback;
                tipsGrid.Reposition();
                TweenAlpha textAlpha = TweenAlpha.Begin(mEnterLable.gameObject, 1f, 0.4f);
                textAlpha.style = UITweener.Style.PingPong;
                _isLoading = false;
			}
		}
		else
		{
            mResolutionLable.SetActive(false);
            mGyroLable.SetActive(false);
			mEnterLable.SetActive(true);
            mEnterLable.GetComponent<NodeControl>().ClickCallback = ClickCallback;
            tipsGrid.Reposition();
            TweenAlpha textAlpha = TweenAlpha.Begin(mEnterLable.gameObject, 1f, 0.4f);
            textAlpha.style = UITweener.Style.PingPong;
		}
    }

    /// <summary>
    /// The prompt's NodeControl click takes the same path as the OK button.
    /// </summary>
    void ClickCallback()
    {
        OnOkButtonClick();
    }
}
