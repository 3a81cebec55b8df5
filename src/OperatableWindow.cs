/*
 * Routes controller key presses to the currently selected panel, but only while the window itself
 * is Selected. Show and Hide flip Selected and can play the attached UIPlayTween forwards or
 * backwards. The object is deactivated only when the hide animation finishes, or at once if there
 * is no animation, and only if the window was not shown again in the meantime. The Panels list
 * only grows: it is filled from active child panels in Awake, after each direction key and by
 * SetSelectedPanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 可操作窗体，本类定义了渊子机如何支持一个操作窗体
/// 窗体需要配备OperatablePanel才能让渊子机操作
/// </summary>
public class OperatableWindow : MonoBehaviour
{
    /// <summary>
    /// 获得当前被选中的面板
    /// </summary>
    public OperatablePanel CurrentPanel
    {
        get
        {
            // Scans Panels on every access. Destroyed panels compare equal to null in Unity and
            // are skipped, and if several panels are Selected the first in list order wins.
            return Panels.FirstOrDefault(p => p != null && p.Selected);
        }
    }

    /// <summary>
    /// 获得窗体下所有面板的列表
    /// </summary>
    public List<OperatablePanel> Panels { get; private set; }

    /// <summary>
    /// 获得窗体是否被选中，未操作的窗体需处于失效状态，故此使用该方法处理窗体的失效
    /// </summary>
    public bool Selected { get; protected set; }

    private UIPlayTween _playTween;

    protected virtual void Awake()
    {
        Panels = new List<OperatablePanel>();
        FindPanels();

        _playTween = GetComponent<UIPlayTween>();
        if (_playTween != null)
        {
            _playTween.resetOnPlay = true;
            // OnAnimationFinished is called after every play, forwards or backwards, but it only
            // acts when the window is not Selected.
            _playTween.onFinished.Add(new EventDelegate(OnAnimationFinished));
        }
    }
      
    protected virtual void Start()
    {
    }

    public virtual void SetSelect(bool flag)
    {
        Selected = flag;
    }

    #region 实现对输入渊子机操作的方法，并传递给window下的当前面板
    /// <summary>
    /// 操作器模拟"OK"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnOkButtonClick()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnOkButtonClick();
        }
    }

    /// <summary>
    /// 操作器模拟"Back"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnBackButtonClick()
    {
        if (!Selected) return;
        // Back is not forwarded to the panel; it hides the whole window.
        Hide();
    }

    /// <summary>
    /// 操作器模拟"Menu"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnMenuButtonClick()
    {
        if (!Selected) return;
    }

    /// <summary>
    /// 操作器模拟"Left"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnLeftButtonClick()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnLeftButtonClick();
        }

        // Re-scanning after the key has been handled picks up panels added to the hierarchy since,
        // so they are available from the next key onwards.
        FindPanels();
    }

    /// <summary>
    /// 操作器模拟"Right"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnRightButtonClick()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnRightButtonClick();
        }

        FindPanels();
    }

    /// <summary>
    /// 操作器模拟"Up"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnUpButtonClick()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnUpButtonClick();
        }

        FindPanels();
    }

    /// <summary>
    /// 操作器模拟"Down"键点击的方法，仅在窗体被操作时有效
    /// 给当前面板
    /// </summary>
    public virtual void OnDownButtonClick()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnDownButtonClick();
        }

        FindPanels();
    }

    public virtual void OnLeftButtonUp()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnLeftButtonUpClick();
        }
    }

    public virtual void OnRightButtonUp()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnRightButtonUpClick();
        }
    }

    public virtual void OnUpButtonPressUp()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnUpButtonPressUp();
        }
    }

    public virtual void OnDownButtonPressUp()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnDownButtonPressUp();
        }
    }

    public virtual void OnOkButtonPressUp()
    {
        if (!Selected) return;
        if (CurrentPanel != null)
        {
            CurrentPanel.OnOkButtonPressUp();
        }
    }
    #endregion

    /// <summary>
    /// 显示该窗体，同时调用层级下所有OperatablePanel的Awake()方法
    /// </summary>
    public virtual void Show()
    {
        Show(true);
    }

    /// <summary>
    /// 显示该窗体，同时调用层级下所有OperatablePanel的Awake()方法
    /// </summary>
    /// <param name="withAnimation">是否有Animation效果</param>
    public virtual void Show(bool withAnimation)
    {
        // Selected is set before activation, so a hide animation still running will not deactivate
        // the window when it completes.
        this.SetSelect(true);
        gameObject.SetActive(true);

        //播放动画
        if (withAnimation && (_playTween != null))
        {
            _playTween.enabled = true;
            _playTween.Play(true);
        }
    }

    /// <summary>
    /// 隐藏该窗体
    /// </summary>
    public virtual void Hide()
    {
        Hide(true);
    }

    /// <summary>
    /// 隐藏该窗体
    /// </summary>
    /// <param name="withAnimation">是否有Animation效果</param>
    public virtual void Hide(bool withAnimation)
    {
        this.SetSelect(false);

        //播放动画
        if (withAnimation && (_playTween != null))
        {
            _playTween.enabled = true;
            // Plays the tween in reverse; deactivation waits for OnAnimationFinished.
            _playTween.Play(false);
        }
        else
        {
            // Without an animation the window is deactivated immediately.
            OnAnimationFinished();
        }
    }

    protected virtual void OnAnimationFinished()
    {
        // After a show animation Selected is true, so the window stays active.
        if (!Selected)
        {
            gameObject.SetActive(false);   
        }
    }

    /// <summary>
    /// 设定窗体当前操作面板
    /// </summary>
    /// <param name="panel"></param>
    public virtual void SetSelectedPanel(OperatablePanel panel)
    {
        // Only the first selected panel is deselected; a null argument just deselects that panel
        // and stops.
        if (CurrentPanel != null)
        {
            CurrentPanel.SetSelected(false);
        }

        if (panel == null) return;

        // Panels that were not found as children can be added here and are then reachable through
        // CurrentPanel.
        if (!Panels.Contains(panel))
        {
            Panels.Add(panel);
        }

        panel.SetSelected(true);
    }

    public virtual void OnTelvafenInputConnectionChanged(bool connected)
    {
    }

    protected void FindPanels()
    {
        // Only active child panels are returned, and none are ever removed from Panels.
        OperatablePanel[] panels = GetComponentsInChildren<OperatablePanel>();
        foreach (var panel in panels)
        {
            if (!Panels.Contains(panel))
            {
                Panels.Add(panel);
            }
        }
    }
}
