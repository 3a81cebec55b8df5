/*
 * Keeps one persistent manager that reports async level loads and blacks out the VR view during
 * loading. Instance returns the object set in Awake, or else creates a GameObject carrying a new
 * one. Update polls mOpt each frame and, once it is done, calls mCB with the level name and then
 * moves that name into mLastLvl.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour
{
	private AsyncOperation mOpt = null;
	private static SceneManager instance = null;

	public delegate void OnSceneLoaded(string strName);
	public OnSceneLoaded mCB = null;
	public GameObject mUI;
	public UISprite mProgressBar;

	private string mCurLvl;
	private string mLastLvl;

	public string LastScrene
	{
		get { return mLastLvl; }
	}

	public bool IsLoading
	{
		// True from when mOpt is set until the Update after it completes.
		get { return mOpt != null; }
	}

	public static SceneManager Instance
	{
		get
		{
			if (instance)
			{
				return instance;
			}

			GameObject obj = new GameObject();
			instance = obj.AddComponent<SceneManager>();
			
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Keeps this object alive across scene loads, so Instance stays valid.
		GameObject.DontDestroyOnLoad(this);
	}

	void Update()
	{
		if((mOpt != null) && mOpt.isDone)
		{
			if(mCB != null)
			{
				mCB(mCurLvl);
			}
			
			mOpt = null;
			mLastLvl = mCurLvl;
			mCurLvl = string.Empty;

		}
	}

	public void LoadLevel(string lvlName)
	{
		Application.LoadLevel(lvlName);
    }

    public void LoadingExe()
    {
        CenterCross cc = GameObject.FindObjectOfType<CenterCross>();
        if (cc)
        {
            cc.gameObject.SetActive(false);
        }

        // These lookups are used without null checks, so the scene must contain both VR cameras
        // and the 3D UI root.
        Camera camera = ObjectUtil.GetSceneObjectByName("VR Camera Left").GetComponent<Camera>();
        Camera camera2 = ObjectUtil.GetSceneObjectByName("VR Camera Right").GetComponent<Camera>();       
        GameObject pUI3D = ObjectUtil.GetSceneObjectByName("UI root(3d)");

        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = Color.black;

        camera2.clearFlags = CameraClearFlags.SolidColor;
        camera2.backgroundColor = Color.black;

        Transform tr = pUI3D.transform;
        // Hides only the direct children of the 3D UI root; the root itself stays active.
        for (int i = 0; i < tr.transform.childCount; i++)
        {
            Transform objTr = tr.GetChild(i);
            objTr.gameObject.SetActive(false);
        }

        SceneInitializer.Instance.SetViewLock(true, false);
        CameraAngleController.Instance.LockAngle();
    }

	public float getProgress()
	{
		if (mOpt != null)
		{
			return mOpt.progress;
		}
		// AsyncOperation.progress runs from 0 to 1, so 0 here also means nothing is loading.
		return 0.0f;
	}
}
