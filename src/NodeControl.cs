/*
 * A focusable launcher node. Selection toggles its highlight sprite and notifies SelectedCallback.
 * A click, from OnClick or from the OK key while selected, runs ClickCallback if one is set.
 * Otherwise it maps m_eEventId to a scene load, a game start, a page turn or the quit window.
 */
using System;
using UnityEngine;

/// <summary>
/// 可注视或按OK键触发的节点：点击时执行ClickCallback，没有回调时执行m_eEventId对应的启动器事件
/// </summary>
public class NodeControl : WinBase
{
    /// <summary>
    /// The first eight values each load a scene in DoEvent; OpenGame, PageLast, PageNext and Quit
    /// call into the launcher instead.
    /// </summary>
    public enum LAUNCHER_EVENT
    {
        LAUNCHER_EVENT_ZaiXianYingYuan,
        LAUNCHER_EVENT_QuanJingShiPin,
        LAUNCHER_EVENT_BenDiShiPin,
        LAUNCHER_EVENT_QuanJingManYou,
        LAUNCHER_EVENT_YouXi,
        LAUNCHER_EVENT_QuanJingTuPian,
        LAUNCHER_EVENT_TouKui,
        LAUNCHER_EVENT_Subscription,
        LAUNCHER_EVENT_OpenGame,
        LAUNCHER_EVENT_PageLast,
        LAUNCHER_EVENT_PageNext,
        LAUNCHER_EVENT_Quit,
    }

    public LAUNCHER_EVENT m_eEventId;
    //选中光圈
    public GameObject m_selectSprite;
    public bool m_canDoEvent = true;
    //游戏图标对应的游戏信息
    public object gameItem;

    /// <summary>
    /// Receives the new selection state on each real change; MessageBox uses it to move its focus.
    /// </summary>
    public Action<bool> SelectedCallback;
    public Action ClickCallback;

    /// <summary>
    /// Repeated calls with the same flag return early, so the callback fires once per change.
    /// </summary>
    public override void SetSelect(bool bFlag)
    {
        if (m_bSelect == bFlag)
        {
            return;
        }
        base.SetSelect(bFlag);
        // The sprite is optional; a node without one changes only its selection state.
        if (m_selectSprite)
        {
            m_selectSprite.SetActive(bFlag);
        }
        if (SelectedCallback != null)
        {
            SelectedCallback(bFlag);
        }
    }

    /// <summary>
    /// Gives this node the focus, as selecting it does.
    /// </summary>
    public void GotFocus()
    {
        SetSelect(true);
    }

    public override void OnClick()
    {
        // A ClickCallback replaces the launcher event entirely, so nodes reused in dialogs such as
        // MessageBox never reach DoEvent.
        if (ClickCallback != null)
        {
            ClickCallback();
        }
        else
        {
            DoEvent();
        }
    }

    /// <summary>
    /// Only a selected node reacts to OK.
    /// </summary>
    public override bool OnOkButtonClick()
    {
        // false reports the key as not handled by this node.
        if (!m_bSelect)
        {
            return false;
        }
        OnClick();
        return true;
    }

    /// <summary>
    /// 启动器事件：功能图标进入对应场景，游戏图标启动游戏，两侧页面的图标翻页，退出图标打开退出窗口
    /// </summary>
    void DoEvent()
    {
        switch (m_eEventId)
        {
            // Each scene case passes a fixed scene name to SceneManager.LoadLevel, so renaming a
            // scene means editing its string here.
            case LAUNCHER_EVENT.LAUNCHER_EVENT_ZaiXianYingYuan:
                SceneManager.Instance.LoadLevel("OnlineVideo");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_QuanJingShiPin:
                SceneManager.Instance.LoadLevel("PanoramaVideo");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_BenDiShiPin:
                SceneManager.Instance.LoadLevel("local_video");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_QuanJingManYou:
                SceneManager.Instance.LoadLevel("PanoramaRoaming");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_YouXi:
                SceneManager.Instance.LoadLevel("Game");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_QuanJingTuPian:
                SceneManager.Instance.LoadLevel("PanoramaPicture");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_TouKui:
                SceneManager.Instance.LoadLevel("PeepCamera");
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_Subscription:
                SceneManager.Instance.LoadLevel("Subscription");
                break;
            // gameItem is passed through as it is, for LauncherContainer to interpret.
            case LAUNCHER_EVENT.LAUNCHER_EVENT_OpenGame:
                LauncherContainer.Instance.StartGame(gameItem);
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_PageLast:
                LauncherContainer.Instance.prePage();
                break;
            case LAUNCHER_EVENT.LAUNCHER_EVENT_PageNext:
                LauncherContainer.Instance.nextPage();
                break;
            // Quit opens the exit window rather than quitting directly.
            case LAUNCHER_EVENT.LAUNCHER_EVENT_Quit:
                launcherMgr.Instance.ShowQuit(true);
                break;
        }
    }
}
