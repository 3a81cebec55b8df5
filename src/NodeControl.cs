using System;
using UnityEngine;

/// <summary>
/// 可注视或按OK键触发的节点：点击时执行ClickCallback，没有回调时执行m_eEventId对应的启动器事件
/// </summary>
public class NodeControl : WinBase
{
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
        if (m_selectSprite)
        {
            m_selectSprite.SetActive(bFlag);
        }
        if (SelectedCallback != null)
        {
            SelectedCallback(bFlag);
        }
    }

    public override void OnClick()
    {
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
        if (!m_bSelect)
        {
            return false;
        }
        OnClick();
        return true;
    }

    /// <summary>
    /// The launcher's events (open a feature's scene, start a game, turn the page, quit) are not
    /// dispatched yet: the launcher issue fills this in.
    /// </summary>
    void DoEvent()
    {
        Debug.LogWarning("NodeControl: " + m_eEventId + " is not dispatched yet");
    }
}
