/*
 * Colors a title item's label by state, with a fixed priority: focused gives near-white, otherwise
 * selected gives blue, otherwise a muted grey-blue. Select, DeSelect, GotFocus and LostFocus each
 * recolor after their base call, so the label follows every state change.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using UnityEngine;

    public class PanoramaTitleItem : OperatableItem
    {
        public UILabel Label;

        private readonly Color _defaultColor = new Color(140f / 255f, 153 / 255f, 161f / 255f, 1);

        /// <summary>
        /// Near-white with a slight pink tint (255, 245, 246) rather than pure white.
        /// </summary>
        private readonly Color _whiteColor = new Color(255f / 255f, 245f / 255f, 246f / 255f, 1);

        private readonly Color _blueColor = new Color(3f / 255f, 151f / 255f, 1f, 1);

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

        void UpdateStatus()
        {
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

            // The effect color matches the text, so no differently tinted outline or shadow shows.
            Label.effectColor = Label.color;
        }
    }
}
