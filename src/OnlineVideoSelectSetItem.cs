/// <summary>
/// Button for one episode slot in the episode grid. It shows a 1-based number, or a hidden label
/// when it holds no episode. On focus it grows to 1.2 times its size, and on losing focus it
/// shrinks back.
/// </summary>
public class OnlineVideoSelectSetItem : OperatableButton
{
    public UILabel TextLabel;
    
    /// <summary>
    /// Zero-based episode index, or null for an empty slot.
    /// </summary>
    public int? SetIndex { get; private set; }

    public void SetData(int? setIndex)
    {
        SetIndex = setIndex;

        TextLabel.gameObject.SetActive(setIndex.HasValue);

        if (setIndex.HasValue)
        {
            // Shows the index 1-based: index 0 shows "1".
            TextLabel.text = (setIndex + 1).ToString();
        }
        // Resets the scale so a reused slot never stays enlarged from an earlier focus.
        LostFocus();
    }

    public override void GotFocus()
    {
        base.GotFocus();
        TweenScale.Begin(gameObject, 0.2f, new UnityEngine.Vector3(1.2f, 1.2f, 1));
    }

    public override void LostFocus()
    {
        base.LostFocus();
        TweenScale.Begin(gameObject, 0.2f, UnityEngine.Vector3.one);
    }

    public void SetSelectState(bool select)
    {
        // Marks the slot as selected without going through Select, and redraws only its selected
        // sprite.
        Selected = select;
        UpdateSelectedSprite();
    }
}
