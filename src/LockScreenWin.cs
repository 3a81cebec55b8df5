/*
 * Shows a prefab-based panel that lets the player lock or unlock the view. Awake publishes the
 * static instance and wires both controls to LockView. LockView passes the choice to
 * SceneInitializer and PlayerData, reports it through SelectedCallback and then hides the window.
 * Show builds the UI on first use, collects its WinBase children into _Childs and calls
 * GrabControl. Hide calls DropControl and, only when a hide callback was given, clears IsSelected
 * and invokes that callback.
 */
using System;
using System.Collections;
using UnityEngine;


public class LockScreenWin : SwitchableWin
{
    public delegate void LockWinHideCallback();

    public GameObject mLockPerfeb;
    public GameObject mLockUI;

    public mj.common.NodeControl mLockControl;
    public mj.common.NodeControl mUnLockControl;
    
    public bool IsShow => mIsShow;

    public LockWinHideCallback hideCB;
    public Action<bool> SelectedCallback;

    bool mIsShow = false;

    public static LockScreenWin Instance;
    private void Awake()
    {
        Instance = this;
        mLockControl.ClickCallback = () => {
            LockView(true);
        };
        mUnLockControl.ClickCallback = () => {
            LockView(false);
        };
    }
    // Use this for initialization
    void Start()
    {
        initMgr();
    }
    // Update is called once per frame
    void Update()
    {
    }
    public void Show(LockWinHideCallback callback = null)
    {
        ShowLockViewPage(true);
        // Each Show replaces the previous callback, so after a Show with no argument the following
        // Hide neither clears IsSelected nor calls back.
        hideCB = callback;
        if (null != callback) {
            IsSelected = true;
        }
    }
    public void ShowAndFocus() {
        this.Show();
        SetFocus(true);
        IsSelected = true;
    }
    public void Hide()
    {
        ShowLockViewPage(false);
        if (null != hideCB)
        {
            IsSelected = false;
            hideCB();
        }
    }
    void ShowLockViewPage(bool show)
    {
        mIsShow = show;
        if (show)
        {
            if (mLockUI == null)
            {
                // The prefab is instantiated once and kept in mLockUI; later shows reuse it and
                // only reactivate it.
                mLockUI = (GameObject)GameObject.Instantiate(mLockPerfeb, Vector3.zero, Quaternion.identity);
                if (mLockUI != null)
                {
                    var uiRoot = FindObjectOfType<UIRoot>();
                    if (uiRoot != null)
                    {
                        mLockUI.transform.parent = uiRoot.transform;
                    }
                }
            }
            if (mLockUI != null)
            {
                // The list is rebuilt on every show from the direct children that carry a WinBase,
                // so deeper descendants are not included.
                _Childs.Clear();
                for (int i = 0; i < mLockUI.transform.childCount; i++)
                {
                    var w = mLockUI.transform.GetChild(i).GetComponent<WinBase>();
                    if (w != null)
                    {
                        _Childs.Add(w);
                    }
                }
                mLockUI.SetActive(true);
                GrabControl();
            }
        }
        else
        {
            if (mLockUI != null)
            {
                DropControl();
                mLockUI.SetActive(false);
            }
        }
    }

    public override void SetFocus(bool isFocus)
    {
        this.StartCoroutine(this.EnFocus(isFocus));
    }

    /// <summary>
    /// Waits one frame, then highlights the control for the opposite of the stored state: when the
    /// view is locked the unlock control is selected, otherwise the lock control.
    /// </summary>
    IEnumerator EnFocus(bool isFocus)
    {
        yield return null;
        if (isFocus) {
            if (PlayerData.GetViewLock()) {
                mLockControl.IsSelected = false;
                mUnLockControl.IsSelected = true;
            } else {
                mLockControl.IsSelected = true;
                mUnLockControl.IsSelected = false;
            }
        }
    }

    public void LockView(bool bLock)
    {
        SceneInitializer.Instance.SetViewLock(bLock, true);
        PlayerData.SetViewLock(bLock);
        if (null != SelectedCallback) {
            SelectedCallback(bLock);
        }
        Hide();
    }

    public override bool OnBackButtonClick()
    {
        Hide();
        return true;
    }
    public override bool OnMenuButtonClick()
    {
        return OnBackButtonClick();
    }
}
