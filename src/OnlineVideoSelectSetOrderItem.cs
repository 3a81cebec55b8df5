/*
 * Item of the order bar (ascending, descending, back). When selected, its label is recolored and
 * its original color is restored on deselect. Only the Back item scales up on focus.
 */
using UnityEngine;
public class OnlineVideoSelectSetOrderItem : OperatableItem
{
    public OnlineVideoSelectSetOrder Order;
    public UILabel mLabel;
    private Color OrigColor;
    public Color SelectColor;

    private void Awake()
    {
        // Back is made re-selectable, unlike the order choices, which the window ignores when they
        // are picked again.
        if (Order == OnlineVideoSelectSetOrder.Back)
        {
            ReSelectable = true;
        }

        if (mLabel)
        {
            // Caches the label's starting color so DeSelect can restore it.
            OrigColor = mLabel.color;
        }
    }

    public override void Select()
    {
        base.Select();
        if (mLabel)
        {
            mLabel.color = SelectColor;
        }
    }

    public override void DeSelect()
    {
        base.DeSelect();
        if (mLabel)
        {
            mLabel.color = OrigColor;
        }
    }

    public override void GotFocus()
    {
        base.GotFocus();
        if (Order == OnlineVideoSelectSetOrder.Back)
        {
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
        }
    }

    public override void LostFocus()
    {
        base.LostFocus();
        if (Order == OnlineVideoSelectSetOrder.Back)
        {
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
        }
    }
}
