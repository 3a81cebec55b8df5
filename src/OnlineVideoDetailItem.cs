/*
 * A focusable detail-page button. It scales up to 1.2 times its size over 0.2 seconds when it
 * gains focus and scales back to normal size when focus leaves.
 */
using UnityEngine;

public class OnlineVideoDetailItem : OperatableButton
{
    public enum OnlineVideoDetailItemType
    {
        Play,
        SelectSet,
        Back,
    }

    public UISprite sprte;
    public UILabel label;

	public OnlineVideoDetailItemType Type;
	
	public override void GotFocus()
	{
		base.GotFocus();
        TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
    }

	public override void LostFocus()
	{
		base.LostFocus();
        TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
    }
}
