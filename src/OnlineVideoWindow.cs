/*
 * A window base for online video screens that adds a default panel, optional deactivation after
 * hiding, and empty navigation actions for subclasses to override. Each input handler ignores
 * presses while the window is not selected. Otherwise it gives the press to OverrideWindow when
 * one is set and its canDoEvent is true, and to the base window in every other case.
 */
using UnityEngine;

public class OnlineVideoWindow : OperatableWindow
{
    public OperatablePanel mDefaultPanel;

    public ralrarex.onlinevideo.UIWindow OverrideWindow;

    public bool CanDisabled = true;

    protected override void Awake()
    {
        base.Awake();
    }

    public override void SetSelectedPanel(OperatablePanel panel)
    {
        base.SetSelectedPanel(panel);

        // Under head control, item focus is cleared after a panel is selected.
        if (PlayerData.HeadControl && CurrentPanel != null)
        {
            foreach (var item in CurrentPanel.Items)
            {
                if(item.Focused)
                    item.LostFocus();
            }
        }
    }

    public override void Show(bool withAnimation)
    {
        base.Show(withAnimation);
        // The default panel is applied only when no panel has been selected yet. The ClearFocus
        // below then runs under head control.
        if (CurrentPanel == null && mDefaultPanel != null)
        {
            SetSelectedPanel(mDefaultPanel);
        }

        if (PlayerData.HeadControl && CurrentPanel != null)
        {
            CurrentPanel.ClearFocus();
        }
    }

    protected override void OnAnimationFinished()
    {
        // After the animation, a window that is no longer selected is deactivated unless
        // CanDisabled is false.
        if (!Selected && CanDisabled)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Displays the previous video in seies.
    /// </summary>
    public virtual void GotoPrevious()
    {

    }

    /// <summary>
    /// Displays the next video in series.
    /// </summary>
    public virtual void GotoNext()
    {

    }

    /// <summary>
    /// Does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void StartVoiceSearch()
    {

    }

    /// <summary>
    /// Does nothing unless a subclass overrides it; the manager calls it from the delete toolbar
    /// item.
    /// </summary>
    public virtual void Delete()
    {

    }

    public override void OnOkButtonClick()
    {
        // The selection check comes first, so an override window never receives input for an
        // unselected window.
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnOkButtonClick();
            return;
        }
        base.OnOkButtonClick();
    }

    public override void OnMenuButtonClick()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnMenuButtonClick();
            return;
        }
        base.OnMenuButtonClick();
    }

    public override void OnLeftButtonClick()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnLeftButtonClick();
            return;
        }
        base.OnLeftButtonClick();
    }

    public override void OnRightButtonClick()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnRightButtonClick();
            return;
        }
        base.OnRightButtonClick();
    }

    public override void OnUpButtonClick()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnUpButtonClick();
            return;
        }
        base.OnUpButtonClick();
    }

    public override void OnDownButtonClick()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnDownButtonClick();
            return;
        }
        base.OnDownButtonClick();
    }

    public override void OnLeftButtonUp()
    {
        if (Selected == false)
            return;

        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            // The override's handler for this release is named OnLeftButtonUpClick.
            OverrideWindow.OnLeftButtonUpClick();
            return;
        }
        base.OnLeftButtonUp();
    }

    public override void OnRightButtonUp()
    {
        if (Selected == false)
            return;

        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnRightButtonUpClick();
            return;
        }
        base.OnRightButtonUp();
    }

    public override void OnUpButtonPressUp()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnUpButtonPressUp();
            return;
        }
        base.OnUpButtonPressUp();
    }

    public override void OnDownButtonPressUp()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            // The override's handler for this release is named OnDownUpButtonPressUp.
            OverrideWindow.OnDownUpButtonPressUp();
            return;
        }
        base.OnDownButtonPressUp();
    }

    public override void OnOkButtonPressUp()
    {
        if (Selected == false)
            return;
        if (OverrideWindow != null && OverrideWindow.canDoEvent)
        {
            OverrideWindow.OnOkButtonPressUp();
            return;
        }
        base.OnOkButtonPressUp();
    }
}
