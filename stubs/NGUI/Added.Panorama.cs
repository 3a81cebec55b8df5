// Stand-in for NGUI (a stand-in, not NGUI's code): the label members the panorama lists use. The effect
// (outline or shadow) colour is kept, as nothing is drawn.
using UnityEngine;

public partial class UILabel
{
    public Color effectColor = Color.black;
}
