// Stand-in for NGUI (a stand-in, not NGUI's code): the widget members the online video area uses. Nothing is
// drawn, so a label's printed size is its text on one line at fontSize a character, at most the label's width.
using UnityEngine;

public abstract partial class UIRect
{
    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }
}

public partial class UILabel
{
    public Vector2 printedSize
    {
        get { return new Vector2(Mathf.Min(text.Length * fontSize, width), fontSize); }
    }
}
