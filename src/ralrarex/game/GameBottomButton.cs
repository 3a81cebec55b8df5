/*
 * Moves a button toward the viewer on focus by tweening its local z to -30 over 0.1 seconds, and
 * returns it to z 0 when focus leaves.
 */
using UnityEngine;
/// <summary>
/// 璇︽儏椤靛簳閮ㄦ寜閽紝绉绘姇鍔ㄧ敾
/// </summary>
namespace ralrarex.game
{
    public class GameBottomButton : OperatableButton
    {
        public GameBottomButton() { }

        public override void GotFocus()
        {
            base.GotFocus();
            TweenPosition.Begin(gameObject, 0.1f, new Vector3(transform.localPosition.x, transform.localPosition.y, -30f));
        }

        public override void LostFocus()
        {
            base.LostFocus();
            // A tween cannot advance on an inactive object, so z is set to 0 directly and the
            // button does not stay raised.
            if (gameObject.activeInHierarchy)
               TweenPosition.Begin(gameObject, 0.1f, new Vector3(transform.localPosition.x, transform.localPosition.y, 0f));
            else
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
        }
    }
}
