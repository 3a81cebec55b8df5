/*
 * Connects PTInputManager's callback lists to a WinBase tree: init adds one handler per list,
 * OnDestroy removes the same pairs, and each handler passes its key to the window returned by
 * getWin. The base getWin returns null, so every handler does nothing until a subclass overrides
 * it. The Escape key also reaches BackBtnDo through Update.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindowManager : MonoBehaviour
{
    public WindowManager()
    {

    }
    // Use this for initialization
    public  void init()
    {
        // init is not a Unity message, so it must be called explicitly, and a PTInputManager must
        // be in the scene by then because Instance is dereferenced without a check. CenterPosDo
        // gets no handler here.
        EventDelegate.Add(PTInputManager.Instance.LeftBtnDo, LeftBtnDo);
        EventDelegate.Add(PTInputManager.Instance.RightBtnDo, RightBtnDo);
        EventDelegate.Add(PTInputManager.Instance.DownBtnDo, DownBtnDo);
        EventDelegate.Add(PTInputManager.Instance.UpBtnDo, UpBtnDo);
        EventDelegate.Add(PTInputManager.Instance.MenuBtnDo, MenuBtnDo);
        EventDelegate.Add(PTInputManager.Instance.OKBtnDo, OKBtnDo);
        EventDelegate.Add(PTInputManager.Instance.BackBtnDo, BackBtnDo);

        EventDelegate.Add(PTInputManager.Instance.LeftBtnUp, LeftBtnUpDo);
        EventDelegate.Add(PTInputManager.Instance.RightBtnUp, RightBtnUpDo);
        EventDelegate.Add(PTInputManager.Instance.UpBtnUp, UpBtnUpDo);
        EventDelegate.Add(PTInputManager.Instance.DownBtnUp, DownBtnUpDo);
        EventDelegate.Add(PTInputManager.Instance.OkBtnUp, OnOkButtonPressUp);
    }
    protected virtual void OnDestroy()
    {
        // The guard lets teardown go on when no PTInputManager can be found, for example when it
        // was destroyed first; Instance then returns null.
        if (PTInputManager.Instance == null) return;
        EventDelegate.Remove(PTInputManager.Instance.OKBtnDo, OKBtnDo);
        EventDelegate.Remove(PTInputManager.Instance.BackBtnDo, BackBtnDo);
        EventDelegate.Remove(PTInputManager.Instance.MenuBtnDo, MenuBtnDo);
        EventDelegate.Remove(PTInputManager.Instance.LeftBtnDo, LeftBtnDo);
        EventDelegate.Remove(PTInputManager.Instance.RightBtnDo, RightBtnDo);
        EventDelegate.Remove(PTInputManager.Instance.UpBtnDo, UpBtnDo);
        EventDelegate.Remove(PTInputManager.Instance.DownBtnDo, DownBtnDo);

        EventDelegate.Remove(PTInputManager.Instance.LeftBtnUp, LeftBtnUpDo);
        EventDelegate.Remove(PTInputManager.Instance.RightBtnUp, RightBtnUpDo);
        EventDelegate.Remove(PTInputManager.Instance.UpBtnUp, UpBtnUpDo);
        EventDelegate.Remove(PTInputManager.Instance.DownBtnUp, DownBtnUpDo);
        EventDelegate.Remove(PTInputManager.Instance.OkBtnUp, OnOkButtonPressUp);
    }

    private void Update()
    {
        // Escape takes the same path as the BACK button string, so back handling is the same for
        // keyboard and remote.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            BackBtnDo();
        }
    }

    /// <summary>
    /// Subclasses return the window that should receive keys; it is called twice per key, so it
    /// should return the same object both times.
    /// </summary>
    public virtual WinBase getWin()
    {
        return null;
    }

    public virtual void BackBtnDo()
    {
        // Unity's bool conversion treats null and destroyed windows alike, so keys are dropped
        // while no window is live.
        if (getWin())
        {
            getWin().OnBackButtonClick();
        }
    }

    public virtual void OKBtnDo()
    {
        if (getWin())
        {
            getWin().OnOkButtonClick();
        }
    }

    public virtual void MenuBtnDo()
    {
        if (getWin())
        {
            getWin().OnMenuButtonClick();
        }
    }

    public virtual void UpBtnDo()
    {
        if (getWin())
        {
            getWin().OnUpButtonClick();
        }
    }

    public virtual void DownBtnDo()
    {
        if (getWin())
        {
            getWin().OnDownButtonClick();
        }

    }

    public virtual void RightBtnDo()
    {
        if (getWin())
        {
            getWin().OnRightButtonClick();
        }
    }

    public virtual void LeftBtnDo()
    {
        if (getWin())
        {
            getWin().OnLeftButtonClick();
        }
    }

    public virtual void RightBtnUpDo()
    {
        if (getWin())
        {
            getWin().OnRightButtonUpClick();
        }
    }

    public virtual void LeftBtnUpDo()
    {
        if (getWin())
        {
            getWin().OnLeftButtonUpClick();
        }
    }

    public virtual void UpBtnUpDo()
    {
        if (getWin())
        {
            getWin().OnUpButtonPressUp();
        }
    }

    public virtual void DownBtnUpDo()
    {
        if (getWin())
        {
            getWin().OnDownUpButtonPressUp();
        }
    }

    /// <summary>
    /// Registered on OkBtnUp in init; unlike the other handlers, its name matches the WinBase
    /// method it calls.
    /// </summary>
    public virtual void OnOkButtonPressUp()
    {
        if (getWin())
        {
            getWin().OnOkButtonPressUp();
        }
    }
}
