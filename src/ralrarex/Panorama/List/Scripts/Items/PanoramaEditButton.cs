/*
 * Recolors a label when the edit button gains or loses focus: white while focused, and a muted
 * grey-blue (140, 153, 161) otherwise.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using UnityEngine;

    public class PanoramaEditButton : OperatableItem
    {
        public UILabel Label;

        private readonly Color _defaultColor = new Color(140f / 255f, 153f / 255f, 161f / 255f, 1);

        private readonly Color _whiteColor = Color.white;

        private void Awake()
        {
            ReSelectable = true;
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
            else
            {
                Label.color = _defaultColor;
            }

            // The label's effect takes the same color, so its outline or shadow blends with the
            // text.
            Label.effectColor = Label.color;
        }
    }
}
