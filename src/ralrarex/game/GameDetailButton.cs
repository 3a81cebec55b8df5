/*
 * Hides the Sprite_Normal object while the button has focus and shows it again when focus leaves.
 */
using UnityEngine;
/// <summary>
/// 璇︽儏椤甸€変腑鏃堕殣钘忕櫧鑹叉枃瀛
/// </summary>
namespace ralrarex.game
{
    public class GameDetailButton : OperatableButton
    {
        public UnityEngine.GameObject Sprite_Normal;
        public GameDetailButton() { }

        public override void GotFocus()
        {
            base.GotFocus();
           Sprite_Normal.SetActive(false);
        }

        public override void LostFocus()
        {
            base.LostFocus();
            Sprite_Normal.SetActive(true);
        }
    }
}
