/*
 * A focusable voice-search button that keeps ReSelectable on so it can be chosen again and again.
 * Its type tells OVVoiceSearchPanel whether to finish or restart the search, and focus scales it
 * up to 1.2 and back to 1.
 */
using UnityEngine;

public class OVVoiceSearchItem : OperatableItem {
    public enum ItemType
    {
        OK,                 //点击OK
        Restart,            //重新搜索
    }

    public ItemType type;
	void Start () {
        ReSelectable = true;
	}

    public override void GotFocus()
    {
        base.GotFocus();
        TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
    }

    public override void LostFocus()
    {
        base.LostFocus();
        TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
    }
}
