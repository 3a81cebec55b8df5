// Stand-in for NGUI's UIButton (a stand-in, not NGUI's code): the panorama viewers' error panel only holds its
// buttons by this type; their highlight is a child sprite.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
