/*
 * Lets a caller set an item's Selected flag and refresh its selection sprite in one call.
 */
using UnityEngine;

public class OLOperatableItem : OperatableItem {
	
	public void SetSelectStatus(bool select)
	{
		Selected = select;
		UpdateSelectedSprite();
	}
}
