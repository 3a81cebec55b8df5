/*
 * Shows one modal message at a time by cloning the first box that wakes, which stays hidden as the
 * template; opening a new box first closes the current one as a cancel. Focus moves between OK and
 * Cancel by left and right keys or by a button becoming selected, and the OK key answers with
 * whichever holds it. Closing hides and destroys the clone, then calls ConfirmCallback and then
 * CloseCallback.
 */
using System;
using UnityEngine;

/// <summary>
/// 消息框：确认框(确定/取消)与提示框(确定)。场景中隐藏的消息框作为模板，每条消息复制一个，关闭时销毁。
/// 显示期间为Current，WindowManagerBase等先把按键交给它
/// </summary>
public class MessageBox : OperatableWindow
{
    /// <summary>
    /// OnDisable clears this only while it still points at the disabling box, so disabling an older
    /// box leaves a newer one current.
    /// </summary>
    public static MessageBox Current { get; private set; }
    private static MessageBox _template;

    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public NodeControl OkButton;
    public NodeControl NoButton;

    /// <summary>
    /// Called with true for the OK button, false for Cancel or Back.
    /// </summary>
    public Action<bool> ConfirmCallback;

    /// <summary>
    /// Called when the box closes, by either button or Back.
    /// </summary>
    public Action CloseCallback;

    private bool _okFocused = true;

    protected override void Awake()
    {
        base.Awake();
        if (_template == null)
        {
            // Only the first box to wake becomes the template; clones made later find it already
            // set and stay as they are.
            _template = this;
            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        Current = this;
    }

    void OnDisable()
    {
        if (Current == this)
        {
            Current = null;
        }
    }

    public static MessageBox ShowConfirmMessage(string msg, string okText = "确定", string cancelText = "取消")
    {
        return ShowConfirmMessage(string.Empty, string.Empty, msg, okText, cancelText);
    }

    public static MessageBox ShowConfirmMessage(string icon, string title, string msg, string okText, string cancelText)
    {
        return Open(title, msg, okText, cancelText);
    }

    public static MessageBox ShowPromptMessage(string msg, string okText = "确定")
    {
        return Open(string.Empty, msg, okText, null);
    }

    private static MessageBox Open(string title, string msg, string okText, string cancelText)
    {
        if (Current != null)
        {
            Current.Close(false);
        }
        MessageBox box = Instantiate(_template);
        box.transform.SetParent(_template.transform.parent, false);
        box.TitleLabel.text = title;
        box.ContentLabel.text = msg;
        box.OkButton.GetComponent<UILabel>().text = okText;
        // A null cancelText makes a prompt: Cancel is hidden, and OnOkButtonClick and
        // OnRightButtonClick both check that.
        box.NoButton.gameObject.SetActive(cancelText != null);
        if (cancelText != null)
        {
            box.NoButton.GetComponent<UILabel>().text = cancelText;
        }
        box.OkButton.ClickCallback = () => box.Close(true);
        box.NoButton.ClickCallback = () => box.Close(false);
        // A button given the focus (GotFocus, the gaze) becomes the one OK answers with.
        box.OkButton.SelectedCallback = focused => { if (focused) box.Focus(true); };
        box.NoButton.SelectedCallback = focused => { if (focused) box.Focus(false); };
        box.Show(false);
        box.Focus(true);
        return box;
    }

    private void Focus(bool ok)
    {
        _okFocused = ok;
        OkButton.SetSelect(ok);
        NoButton.SetSelect(!ok);
    }

    private void Close(bool ok)
    {
        Hide(false);
        // Destroy takes effect at the end of the frame, so the box still exists while the
        // callbacks below run.
        Destroy(gameObject);
        if (ConfirmCallback != null)
        {
            ConfirmCallback(ok);
        }
        if (CloseCallback != null)
        {
            CloseCallback();
        }
    }

    public override void OnOkButtonClick()
    {
        // With Cancel hidden the answer is true whatever _okFocused holds.
        Close(_okFocused || !NoButton.gameObject.activeSelf);
    }

    public override void OnBackButtonClick()
    {
        Close(false);
    }

    public override void OnLeftButtonClick()
    {
        Focus(true);
    }

    public override void OnRightButtonClick()
    {
        // Right moves focus to Cancel only when Cancel is shown; in a prompt it stays on OK.
        Focus(!NoButton.gameObject.activeSelf);
    }
}
