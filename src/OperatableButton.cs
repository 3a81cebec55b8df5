/*
 * A selectable item that can be selected again while already selected. When EnableAnimation is
 * set, it tweens its scale to 1.2 over 0.2 seconds on gaining focus and back to 1 on losing it.
 */
using UnityEngine;

/// <summary>
/// 确认按钮
/// </summary>
public class OperatableButton : OperatableItem
{
    /// <summary>
    /// 是否有放大闪动的动画效果
    /// </summary>
    public bool EnableAnimation = true;

    void Awake()
    {
        ReSelectable = true;
    }

    public override void GotFocus()
    {
        base.GotFocus();
        if (EnableAnimation)
        {
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
        }
    }

    public override void LostFocus()
    {
        base.LostFocus();
        if (EnableAnimation)
        {
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1f, 1f, 1));
        }
    }
}
