/*
 * Yes/no prompt: Show sets the text and callback, shows the panel, takes selection and focuses OK.
 * Either button, or back, hides it and then passes the answer on, while the left and right keys
 * only move focus between OK and Cancel.
 */
using System;
using UnityEngine;

/// <summary>
/// 询问提示框：一句提示与确定/取消，回答后隐藏并回调。显示时向窗口管理器请求控制权
/// </summary>
public class TipsPanel : SwitchableWin
{
    public static TipsPanel Instance;

    public UILabel TipLabel;
    public NodeControl OkButton;
    public NodeControl CancelButton;

    /// <summary>
    /// Stays set after an answer and is replaced by the next Show.
    /// </summary>
    private Action<bool> _answer;

    public bool IsShow
    {
        get { return gameObject.activeSelf; }
    }

    void Awake()
    {
        Instance = this;
        initMgr();
        OkButton.ClickCallback = () => Answer(true);
        CancelButton.ClickCallback = () => Answer(false);
        // Starts hidden, after the button callbacks are wired.
        gameObject.SetActive(false);
    }

    public void Show(string tip, Action<bool> answer)
    {
        TipLabel.text = tip;
        _answer = answer;
        Show();
        IsSelected = true;
        SetSelectChild(OkButton);
    }

    private void Answer(bool yes)
    {
        // Hides before calling back, so the callback can open the prompt again with a new
        // question.
        Hide();
        if (_answer != null)
        {
            _answer(yes);
        }
    }

    public override bool OnLeftButtonClick()
    {
        SetSelectChild(OkButton);
        return true;
    }

    public override bool OnRightButtonClick()
    {
        SetSelectChild(CancelButton);
        return true;
    }

    public override bool OnBackButtonClick()
    {
        // Back counts as Cancel.
        Answer(false);
        return true;
    }
}
