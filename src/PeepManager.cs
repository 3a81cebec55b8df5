/*
 * Shows the rear camera feed on a UI texture in a VR scene and handles leaving it. Start saves the
 * frame rate and sets it to 30, moves this object under the head transform, hooks the remote's
 * back button and connection events, and starts RegistCamera. RegistCamera asks for camera
 * permission, plays the first rear camera and sizes the texture to cover its area. Update applies
 * head pitch and roll when head control is on and treats Escape as back. BackLuncher and OnDestroy
 * both stop the camera and restore the saved frame rate, and mRedayQuit stops Update once leaving
 * has begun.
 */
using UnityEngine;
using System.Collections;


public class PeepManager : MonoBehaviour {


    public Camera leftVR;
    public Camera rightVR;
    public CenterCross mHeadControl;
    public GameObject mBackPanel;
    public UITexture camTexture;

    
    private const int CurFPS = 30;
    private WebCamTexture webTexture;
    private bool isPlay = false;
    private Transform mHeadTf;
    public static PeepManager Instance;
    /// <summary>
    /// Original parent, kept before Start reparents this object, so CheckSize can anchor the
    /// texture to it.
    /// </summary>
    private Transform TarTrans;
    /// <summary>
    /// Frame rate in effect before this scene, restored by BackLuncher and OnDestroy.
    /// </summary>
    private int TempFPS = 0;
    /// <summary>
    /// Set by BackLuncher so Update stops driving the head and polling Escape once the scene is
    /// being left.
    /// </summary>
    private bool mRedayQuit = false;
    
	// Use this for initialization
	void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        mRedayQuit = false;
        // Must be read before the reparent below, or TarTrans would be the head transform instead
        // of the original parent.
        TarTrans = transform.parent;
        TempFPS = Application.targetFrameRate;
        Application.targetFrameRate = CurFPS;

        mHeadTf = leftVR.transform.parent;
        transform.parent = mHeadTf;
        // The remote's back button and Escape in Update both route to BackLuncher.
        EventDelegate.Add(PTInputManager.Instance.BackBtnDo, BackLuncher);
        PTInputManager.Instance.TelvafenStatusChanged += OnChangeTelvafenHandle;

        leftVR.clearFlags = CameraClearFlags.SolidColor;
        leftVR.backgroundColor = Color.black;
        rightVR.clearFlags = CameraClearFlags.SolidColor;
        rightVR.backgroundColor = Color.black;
        StartCoroutine(RegistCamera());
        // The back panel is shown only with head control on. With head control, MojingVRHead's own
        // rotation tracking is turned off because Update drives the head transform instead.
        mBackPanel.SetActive(PlayerData.HeadControl);

        if (PlayerData.HeadControl)
        {
            var head = FindObjectOfType<MojingVRHead>();
            if(head)head.trackRotation = false;
        }
    }

    public void OnChangeTelvafenHandle(bool connected)
    {
        // A connected remote hides the on-screen back panel, and disconnecting shows it again.
        if (connected)
        {
            ObjectUtil.UpdateActive2Object(mBackPanel, false);
        }
        else
        {
            ObjectUtil.UpdateActive2Object(mBackPanel, true);
        }
    }

    public void CheckSize()
    {
        // Anchors the texture with zero offsets to the original parent so it fills that area until
        // CaculateTexSize sets a fixed size.
        camTexture.SetAnchor(TarTrans.gameObject, 0, 0, 0, 0);
    }

	// Update is called once per frame
	void Update () {
        if (mRedayQuit) return;
        Vector3 curEular = Mojing.SDK.headPose.Orientation.eulerAngles;
        if (PlayerData.HeadControl) 
        {
            // Yaw is zeroed so the view follows pitch and roll only; e.g. a pose of (10, 45, 0) is
            // applied as (10, 0, 0).
            curEular.y = 0;
            mHeadTf.localEulerAngles = curEular;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackLuncher();
        }
	}

    IEnumerator RegistCamera()
    {
        // The left eye camera's pixel height is requested as both width and height of the webcam
        // stream; the device may deliver another size.
        var cr = leftVR.pixelRect;
        int size = Mathf.RoundToInt(cr.height);
        // Waits for the permission prompt. If it is denied, the camera part is skipped and only
        // the head-control setup below runs.
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            var devices = WebCamTexture.devices;
            DebugHelper.Log("device:" + devices.Length);
            int perfectIndex = 0;
            // Only the first rear camera is started; the loop stops once it is found.
            for (int cameraIndex = 0; cameraIndex < devices.Length; cameraIndex++)
            {
                if (!devices[cameraIndex].isFrontFacing)
                {
                    string cameraName = devices[cameraIndex].name;
                    webTexture = new WebCamTexture(cameraName, size, size);
                    webTexture.Play();
                    isPlay = true; 
                    camTexture.mainTexture = webTexture;
                    CheckSize();
                    while (webTexture != null && !webTexture.didUpdateThisFrame) yield return null;
                    // Waiting for the first frame lets width and height reflect the running stream
                    // before sizing. A null texture means BackLuncher stopped the camera
                    // meanwhile, so the coroutine ends.
                    if (webTexture == null) yield break;
                    CaculateTexSize();
                    mRedayQuit = false;
                    break;
                }
            }
 
            // Zero devices only logs a message; the head-control setup below still runs.
            if ( devices.Length < 1 )
            {
                DebugHelper.Log("没有找到摄像设备！");
                OutLog.Log("没有找到摄像设备！");
            }
        }
        // One frame later, head control is enabled or disabled per PlayerData.HeadControl and the
        // UIRoot depth is passed to CenterCross.
        yield return null;
        UIRoot uiroot = FindObjectOfType<UIRoot>();
        if (uiroot != null && mHeadControl)
        {
            mHeadControl.EnableControl(PlayerData.HeadControl);
            mHeadControl.SetDepthScale(uiroot.transform.localPosition.z, 1);
        }
    }

    /// <summary>
    /// Sizes the texture to cover the widget while keeping the camera's aspect ratio: the side that
    /// is relatively narrower is matched and the other overflows. E.g. a 1280x720 camera (d about
    /// 1.78) on a 1000x1000 widget (a = 1): a is not above d, so height stays 1000 and width
    /// becomes 1778.
    /// </summary>
    private void CaculateTexSize()
    {
        float width = 0;
        float height = 0;

        float d = webTexture.width * 1.0f / webTexture.height;
        float a = camTexture.width * 1.0f / camTexture.height;
        if (a > d)
        {
            width = camTexture.width;
            height = width / d;
        }
        else
        {
            height = camTexture.height;
            width = height * d;
        }
        // The anchor is cleared first so the fixed size set next is not driven by the anchor from
        // CheckSize.
        camTexture.SetAnchor(null, 0, 0, 0, 0);
        camTexture.SetDimensions(Mathf.RoundToInt(width), Mathf.RoundToInt(height));
    }

    public void  BackLuncher()
    {
        // The flag is set before anything else so Update stops at once.
        mRedayQuit = true;
        if (webTexture != null)
        {
            webTexture.Stop();
            webTexture = null;
        }
        // The frame rate is restored before the launcher scene is loaded.
        Application.targetFrameRate = TempFPS;
        SceneManager.Instance.LoadLevel("launcher");
    }

    void OnDestroy()
    {
        
        // Repeats BackLuncher's cleanup for when the scene is left another way; the null check
        // means running both does no harm.
        if (webTexture != null)
        {
            webTexture.Stop();
            webTexture = null;
        }
        Application.targetFrameRate = TempFPS;
    }

}
