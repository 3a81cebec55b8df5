/*
 * Lifts the button toward the viewer on focus by tweening its local z to -30 over 0.1 s. On focus
 * loss it returns the button to z 0, leaving x and y untouched.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using UnityEngine;

    public class PanoramaBottomButton : OperatableButton
    {
        public override void GotFocus()
        {
            base.GotFocus();

            TweenPosition.Begin(gameObject, 0.1f, new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -30F));
        }

        public override void LostFocus()
        {
            base.LostFocus();

            // An inactive object does not run its tweens, so in that case the position is set
            // directly. Otherwise the button could stay lifted when it is shown again.
            if (gameObject.activeInHierarchy)
            {
                 TweenPosition.Begin(gameObject, 0.1f, new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0));
            }
            else
            {
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, 0);
            }
        }
    }
}
