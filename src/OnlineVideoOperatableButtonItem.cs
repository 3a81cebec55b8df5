/*
 * A focusable button that takes its reselect setting from an inspector flag and ignores focus
 * while it cannot be clicked.
 */
using UnityEngine;

public class OnlineVideoOperatableButtonItem : OperatableButton {
    public bool m_Reselectable = false;
    void Start()
    {
        ReSelectable = m_Reselectable;
    }
    public override void GotFocus()
    {
        if (!Clickable)
            return;
        base.GotFocus();
    }
}
