/*
 * Turns button and status messages, delivered as plain strings, into calls on lists of
 * EventDelegate callbacks. Other code adds handlers to the public lists, as WindowManager.init
 * does, and TelvafenDownBtn or TelvafenUpBtn then runs the list that matches the button name.
 * TelvafenStatus keeps the static connection flag that WinBase.Init reads, and raises
 * TelvafenStatusChanged only when that flag actually flips. The shared instance is looked up in
 * the scene on first use and then cached.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PTInputManager : MonoBehaviour
{
    private float min_fov = 55f;
    private float max_fov = 95f;
    private float normal_fov = 95f;
    /// <summary>
    /// Static, so it is shared by every instance and can be read without one; WinBase.Init checks
    /// it before auto-selecting a child. Only TelvafenStatus writes it here.
    /// </summary>
    public static bool isConnectBlueTooth = false;
    public float rotateFrame = 0.1f;
    public float speed;
    /// <summary>
    /// Last button name or status string seen; each of the three Telvafen methods overwrites it.
    /// </summary>
    private string currentStatus = string.Empty;
    private string okError = string.Empty;
    public int sendDelay = 1;
    /*
     * CENTER_POSITION TELVAFEN 居中
     * BACK BACK BACK
     * UP_BUTTON KEY_PAD_UP
     * DOWN_BUTTON KEY_PAD_DOWN
     * LEFT_BUTTON KEY_PAD_LEFT
     * RIGHT_BUTTON KEY_PAD_RIGHT
     * OK BUTTON_A 
     * MENU BUTTON_C
     * TELVAFEN_SAMSUNG_QUICK_STATUS_GRAB
     * TELVAFEN_SAMSUNG_QUICK_STATUS_UNGRAB
     */

    [HideInInspector]
    public List<EventDelegate> OKBtnDo = new List<EventDelegate>();
    /// <summary>
    /// Each press list runs, in list order, when TelvafenDownBtn receives the matching button
    /// string; the lists start empty, so a button with no registered handler does nothing.
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> BackBtnDo = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> MenuBtnDo = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> LeftBtnDo = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> RightBtnDo = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> UpBtnDo = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> DownBtnDo = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> CenterPosDo = new List<EventDelegate>();
    /// <summary>
    /// Release lists exist only for OK and the four arrows; TelvafenUpBtn runs nothing for BACK,
    /// MENU or CENTER_POSITION releases.
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> OkBtnUp = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> LeftBtnUp = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> RightBtnUp = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> UpBtnUp = new List<EventDelegate>();
    [HideInInspector]
    public List<EventDelegate> DownBtnUp = new List<EventDelegate>();

    /// <summary>
    /// Raised with the new state when a status message changes isConnectBlueTooth.
    /// </summary>
    public event Action<bool> TelvafenStatusChanged;

    // 单例模式
    private static PTInputManager instance;
    /// <summary>
    /// The instance is found lazily from the scene. It returns null if the scene has no
    /// PTInputManager, and callers have to handle that.
    /// </summary>
    public static PTInputManager Instance
    {
        get
        {
            // Unity's overloaded equality treats a destroyed component as null, so the scene
            // search runs again after the cached instance is destroyed.
            if (null == instance)
            {
                instance = FindObjectOfType(typeof(PTInputManager)) as PTInputManager;
            }
            return instance;
        }
    }

    public void ExitMovie()
    {
        okError = "EXIT";
    }

    void Awake()
    {
        var t_time = System.DateTime.Now;
    }

    /// <summary>
    /// Matching is exact and case-sensitive: "LEFT_BUTTON" runs LeftBtnDo, while "left_button" or
    /// any unknown name only updates currentStatus.
    /// </summary>
    public void TelvafenDownBtn(string currentBtn)
    {
        currentStatus = currentBtn;
        switch (currentBtn)
        {
            case "OK":
                EventDelegate.Execute(OKBtnDo);
                break;
            case "BACK":
                EventDelegate.Execute(BackBtnDo);
                break;
            case "MENU":
                EventDelegate.Execute(MenuBtnDo);
                break;
            case "LEFT_BUTTON":
                EventDelegate.Execute(LeftBtnDo);
                break;
            case "RIGHT_BUTTON":
                EventDelegate.Execute(RightBtnDo);
                break;
            case "UP_BUTTON":
                EventDelegate.Execute(UpBtnDo);
                break;
            case "DOWN_BUTTON":
                EventDelegate.Execute(DownBtnDo);
                break;
            case "CENTER_POSITION":
                EventDelegate.Execute(CenterPosDo);
                break;
            default:
                break;
        }
    }

    public void TelvafenUpBtn(string currentBtn)
    {
        currentStatus = currentBtn;
        switch (currentBtn)
        {
            case "OK":
                EventDelegate.Execute(OkBtnUp);
                break;
            case "BACK":
                break;
            case "MENU":
                break;
            case "LEFT_BUTTON":
                EventDelegate.Execute(LeftBtnUp);
                break;
            case "RIGHT_BUTTON":
                EventDelegate.Execute(RightBtnUp);
                break;
            case "UP_BUTTON":
                EventDelegate.Execute(UpBtnUp);
                break;
            case "DOWN_BUTTON":
                EventDelegate.Execute(DownBtnUp);
                break;
            default:
                break;
        }
    }

    public void TelvafenStatus(string currentStatus)
    {
        // Capturing the old flag first lets the event fire only on a transition: two
        // CONNECT_SUCCED messages in a row raise it once, and any status not in the switch leaves
        // the flag alone and raises nothing.
        bool wasConnected = isConnectBlueTooth;
        this.currentStatus = currentStatus;
        switch (this.currentStatus)
        {
            case "CONNECT_SUCCED":
                isConnectBlueTooth = true;
                break;
            case "CONNECT_FAILED":
                isConnectBlueTooth = false;
                break;
            case "BLUETOOTH_OPEN_FAILED":
                isConnectBlueTooth = false;
                break;
            case "已连接":
                isConnectBlueTooth = true;
                break;
        }
        // The event field is null when nothing has subscribed, so it is checked before it is
        // invoked.
        if (wasConnected != isConnectBlueTooth && TelvafenStatusChanged != null)
        {
            TelvafenStatusChanged(isConnectBlueTooth);
        }
    }

    private float telvafenX;
    private float telvafenY;
    private float lastTelvafenY;
    private float currentTelvafenY;

}
