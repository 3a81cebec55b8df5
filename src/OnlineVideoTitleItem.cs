/*
 * A title bar button that colours its label by focus and selection state, or scales itself when it
 * has no label, and decides when selecting it again fires its callback.
 */
using UnityEngine;

public class OnlineVideoTitleItem : OperatableItem
{
	public UILabel Label;
 	public OnlineVideoTitleType TitleType;
	public Color origColor;
	public Color selectColor;
    private bool TempReSelect = false;
	 
	void Start()
	{
        // Action titles are always reselectable, so each press fires the callback. Category titles
        // fire only when not already selected, or once after ChangeToReSelect.
        if (this.TitleType == OnlineVideoTitleType.Filter ||
            this.TitleType == OnlineVideoTitleType.BackScene ||
            this.TitleType == OnlineVideoTitleType.VoiceSearch ||
            this.TitleType == OnlineVideoTitleType.Delete) {
		    ReSelectable = true;
        }
        TempReSelect = false;
	}
	
	public override void GotFocus()
	{
        base.GotFocus();
        UpdateStateColor();
		if (Label == null)
			TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
    }
	
	public override void LostFocus()
	{
        base.LostFocus();
		UpdateStateColor();
		if (Label == null)
			TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1f, 1f, 1f));
	}

    public bool IsMenu()
    {
        // Titles whose enum value is greater than 6 count as menu items.
        if ((int)TitleType > 6) {
                return true;
        }
        return false;
    }

	public override void Select()
	{
        if (!Clickable) return;
        // TempReSelect allows one extra callback and is cleared before that callback runs.
        if (!Selected || ReSelectable || TempReSelect) {
            TempReSelect = false;
		    Selected = true;
			UpdateSelectedSprite();
		    if (SelectCallback != null) {
			    SelectCallback(this);
		    }
        }
        UpdateStateColor();
	}
	
	public override void DeSelect()
	{
        base.DeSelect();
		UpdateStateColor();
	}

    private void UpdateStateColor()
    {
        // Focus (white) takes priority over the selection colour, which takes priority over the
        // original colour.
        if (this.Label != null) {
            if (this.Focused) {
                this.Label.color = Color.white;
            } else if (this.Selected) {
                this.Label.color = this.selectColor;
            } else {
                this.Label.color = this.origColor;
            }
        }
    }

    public void SetSelectState(bool select)
    {
        Selected = select;
        UpdateStateColor();
    }

    public  void ChangeToReSelect()
    {
        TempReSelect = true;
    }

}
