/*
 * A control button tagged with a type, with links to neighbouring items on its left, right, top
 * and bottom.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class PlayerHeadControlItem : OperatableButton
    {
        public PlayerHeadControlItemType Type;
        public PlayerHeadControlItem LeftWin;
        public PlayerHeadControlItem RightWin;
        public PlayerHeadControlItem TopWin;
        public PlayerHeadControlItem BottomWin;
    }
}
