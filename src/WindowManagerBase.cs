/*
 * Sends remote and keyboard input to the receiver with priority: the lock screen window first,
 * then the current MessageBox, then nothing while the busy flag is active, and otherwise the first
 * registered window whose Selected is true. The button handlers are added to PTInputManager's
 * delegate lists in OnEnable and removed in OnDisable. The connection-status event is subscribed
 * in Awake and unsubscribed in OnDestroy. Windows join and leave the routing through AddWindow and
 * RemoveWindow, and Update treats the Escape key as Back.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class WindowManagerBase : MonoBehaviour {

    /// <summary>
    /// 当前的窗体
    /// </summary>
    public virtual OperatableWindow CurrentWindow { get { return  _operatableWindowList.FirstOrDefault(win=>win.Selected); } }
    /// <summary>
    /// 锁屏界面窗口
    /// </summary>
    public LockScreenWin LockScreenWindow;
    /// <summary>
    /// 忙碌指示器
    /// </summary>
    public GameObject BusyFlag;

    /// <summary>
    /// 管理的面板
    /// </summary>
    private readonly List<OperatableWindow> _operatableWindowList = new List<OperatableWindow>();

    protected virtual void Awake()
    {
        // This subscription lasts for the component's whole life, not only while it is enabled.
        PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenInputConnectionChanged;
    }

    protected virtual void OnDestroy()
    {
        // Teardown skips unsubscribing when no PTInputManager instance exists; OnDisable does the
        // same check.
        if (PTInputManager.Instance == null)
        {
            return;
        }
        PTInputManager.Instance.TelvafenStatusChanged -= OnTelvafenInputConnectionChanged;
    }

    protected virtual void Start() { }

    protected virtual void Update()
    {
        //pc端的返回键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonClick();
        }
    }

    protected virtual void OnEnable()
    {
        // Added on enable and removed on disable, so a disabled manager receives no button events.
        EventDelegate.Add(PTInputManager.Instance.OKBtnDo, OnOkButtonClick);
        EventDelegate.Add(PTInputManager.Instance.BackBtnDo, OnBackButtonClick);
        EventDelegate.Add(PTInputManager.Instance.MenuBtnDo, OnMenuButtonClick);
        EventDelegate.Add(PTInputManager.Instance.LeftBtnDo, OnLeftButtonClick);
        EventDelegate.Add(PTInputManager.Instance.RightBtnDo, OnRightButtonClick);
        EventDelegate.Add(PTInputManager.Instance.UpBtnDo, OnUpButtonClick);
        EventDelegate.Add(PTInputManager.Instance.DownBtnDo, OnDownButtonClick);
        EventDelegate.Add(PTInputManager.Instance.LeftBtnUp, OnLeftButtonUp);
        EventDelegate.Add(PTInputManager.Instance.RightBtnUp, OnRightButtonUp);
    }

    protected virtual void OnDisable()
    {
        if (PTInputManager.Instance == null)
        {
            return;
        }
        EventDelegate.Remove(PTInputManager.Instance.OKBtnDo, OnOkButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.BackBtnDo, OnBackButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.MenuBtnDo, OnMenuButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.LeftBtnDo, OnLeftButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.RightBtnDo, OnRightButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.UpBtnDo, OnUpButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.DownBtnDo, OnDownButtonClick);
        EventDelegate.Remove(PTInputManager.Instance.LeftBtnUp, OnLeftButtonUp);
        EventDelegate.Remove(PTInputManager.Instance.RightBtnUp, OnRightButtonUp);
    }

    /// <summary>
    /// 添加面板到主窗体控制
    /// </summary>
    /// <param name="win"></param>
    public void AddWindow(OperatableWindow win)
    {
        // Order matters: CurrentWindow returns the first window in this list whose Selected is
        // true.
        _operatableWindowList.Add(win);
    }

    /// <summary>
    /// 移除主窗体的控制
    /// </summary>
    /// <param name="win"></param>
    public void RemoveWindow(OperatableWindow win)
    {
        _operatableWindowList.Remove(win);
    }

    protected virtual void OnOkButtonClick()
    {
        // Priority order is lock screen, message box, busy flag (which swallows the press), then
        // the selected window. LockScreenWindow must be assigned, because every handler reads
        // IsShow first.
        if (LockScreenWindow.IsShow)
        {
            LockScreenWindow.OnOkButtonClick();
        }
        else if (MessageBox.Current != null)
        {
            MessageBox.Current.OnOkButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }

        else if (CurrentWindow)
        {
            CurrentWindow.OnOkButtonClick();
        }
    }

    protected virtual void OnBackButtonClick()
    {
        if (LockScreenWindow.IsShow)
        {
            // Back while the lock screen shows hides it through the toggle; Menu does the same.
            ToggleLockScreenWindow();
        }
        else if (MessageBox.Current != null)
        {
            MessageBox.Current.OnBackButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnBackButtonClick();
        }
    }

    protected virtual void OnMenuButtonClick()
    {
        if (LockScreenWindow.IsShow)
        {
            ToggleLockScreenWindow();
        }
        else if (MessageBox.Current != null)
        {
            MessageBox.Current.OnMenuButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnMenuButtonClick();
        }
    }

    protected virtual void OnLeftButtonClick()
    {
        if (LockScreenWindow.IsShow)
        {
            LockScreenWindow.OnLeftButtonClick();
        }
        else if (MessageBox.Current != null)
        {
            MessageBox.Current.OnLeftButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnLeftButtonClick();
        }
    }

    protected virtual void OnRightButtonClick()
    {
        if (LockScreenWindow.IsShow)
        {
            LockScreenWindow.OnRightButtonClick();
        }
        else if (MessageBox.Current != null)
        {
            MessageBox.Current.OnRightButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnRightButtonClick();
        }
    }

    protected virtual void OnUpButtonClick()
    {
        // Up, Down and the button-up events are dropped entirely while the lock screen shows.
        if (LockScreenWindow.IsShow)
        {
            return;
        }
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnUpButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnUpButtonClick();
        }
    }

    protected virtual void OnDownButtonClick()
    {
        if (LockScreenWindow.IsShow)
        {
            return;
        }
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnDownButtonClick();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnDownButtonClick();
        }
    }

    protected virtual void OnLeftButtonUp()
    {
        if (LockScreenWindow.IsShow)
        {
            return;
        }
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnLeftButtonUp();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnLeftButtonUp();
        }
    }

    protected virtual void OnRightButtonUp()
    {
        if (LockScreenWindow.IsShow)
        {
            return;
        }
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnRightButtonUp();
        }
        else if (CheckBusyFlag())
        {
            return;
        }
        else if (CurrentWindow)
        {
            CurrentWindow.OnRightButtonUp();
        }
    }

    public void ToggleLockScreenWindow()
    {
        // Shows and focuses the lock screen when it is hidden, and hides it otherwise.
        if (!LockScreenWindow.IsShow)
        {
            LockScreenWindow.ShowAndFocus();
        }
        else
        {
            LockScreenWindow.Hide();
        }
    }
    protected virtual void OnTelvafenInputConnectionChanged(bool connected)
    {
        // Only the currently selected window is told about connection changes.
        if (this.CurrentWindow)
        {
            this.CurrentWindow.OnTelvafenInputConnectionChanged(connected);
        }
    }

    /// <summary>
    /// 检查是否繁忙状态
    /// </summary>
    /// <returns></returns>
    protected bool CheckBusyFlag()
    {
        // Uses activeSelf, so a BusyFlag switched on under an inactive parent still blocks input;
        // an unassigned flag never blocks.
        return BusyFlag != null && BusyFlag.activeSelf;
    }

    public void ShowBusyFlag(bool show)
    {
        // Unlike CheckBusyFlag, this needs BusyFlag to be assigned.
        BusyFlag.SetActive(show);
    }
}
