/*
 * Colors a tab-style title label by its state after every select, deselect, focus gain or focus
 * loss. The label is white when focused, blue when selected but not focused, and grey-blue
 * otherwise.
 */
using UnityEngine;

namespace ralrarex.game
{
    /// <summary>
    /// 绉虫搳椤堕儴娓告垙绉虫搳涓庢父鎴忓ぇ๐鍒楄〃榛樿鐨勯棿璺濅负12
    /// </summary>
    public class GameTitleItem : OperatableItem
    {
        public UILabel Label;

        private readonly Color _defaultColor = new Color(140 / 255f, 153 / 255f, 161 / 255f, 1);
        private readonly Color _whiteColor = Color.white;
        private readonly Color _blueColor = new Color(3 / 255f, 151 / 255f, 255 / 255f, 1);

        public override void Select()
        {
            base.Select();
            UpdateStatus();
        }

        public override void DeSelect()
        {
            base.DeSelect();
            UpdateStatus();
        }

        public override void GotFocus()
        {
            base.GotFocus();
            UpdateStatus();
        }

        public override void LostFocus()
        {
            base.LostFocus();
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            // Focus outranks selection. A selected tab shows white while it has focus and blue
            // once focus moves away.
            if (Focused)
            {
                Label.color = _whiteColor;
            }
            else if (Selected)
            {
                Label.color = _blueColor;
            }
            else
            {
                Label.color = _defaultColor;
            }
            // The effect color copies the text color, so the two match in every state.
            Label.effectColor = Label.color;
        }
    }
}
