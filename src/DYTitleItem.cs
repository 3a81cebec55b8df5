/*
 * Home menu tab whose label colour is recomputed after every focus or selection change. Focus
 * takes priority over selection: a focused tab is white, a selected one uses selectColor, and any
 * other uses origColor. A tab without a Label is scaled to 1.2 on focus and back to 1 on losing
 * it.
 */
using UnityEngine;

/// <summary>
/// 首页菜单条.
/// </summary>
public class DYTitleItem : OperatableButton
{
    public enum TitleTypeEnum
    {
        localVideo,
        onlineVideo,
        panoramaVideo,
        panoramaPic,
        gamepanel,
    }

    public TitleTypeEnum TitleType;

    /// <summary>
    /// The label.
    /// </summary>
    public UILabel Label;

    public Color origColor;
    public Color selectColor;

    public override void GotFocus()
    {
        base.GotFocus();
        UpdateStateColor();
        // Only tabs without a label scale, so text tabs signal focus by colour alone.
        if (null == Label)
        {
            TweenScale.Begin(gameObject, 0.2f, new UnityEngine.Vector3(1.2f, 1.2f, 1f));
        }
    }

    public override void LostFocus()
    {
        base.LostFocus();
        UpdateStateColor();
        if (null == Label)
        {
            TweenScale.Begin(gameObject, 0.2f, UnityEngine.Vector3.one);
        }
    }

    public override void Select()
    {
        base.Select();
        UpdateStateColor();
    }

    public override void DeSelect()
    {
        base.DeSelect();
        UpdateStateColor();
    }

    private void UpdateStateColor()
    {
        // Unity's bool conversion also treats a destroyed label as absent, so no colour is set
        // then.
        if (Label)
        {
            if (Focused)
            {
                Label.color = new Color(1, 1, 1);
            }
            else if (Selected)
            {
                Label.color = selectColor;
            }
            else
            {
                Label.color = origColor;
            }
        }
    }
}
