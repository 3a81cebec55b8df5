/// <summary>
/// A button tagged with an OLPlayerControlItemType, which the control panels switch on to choose
/// the action for a selection.
/// </summary>
public class OLPlayerControlItem : OperatableButton
{
	public OLPlayerControlItemType Type;
}
