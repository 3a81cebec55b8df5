/*
 * Brightens the background texture to full white while this bottom-bar button has focus, and dims
 * it to grey (200/255 per channel, fully opaque) when focus leaves.
 */
using UnityEngine;
/// <summary>
/// 璇︽儏椤靛簳閮ㄦ寜閽
/// </summary>
namespace ralrarex.game
{
    public class DetailbottomItem : OperatableButton
    {

        public UITexture tex_bj;
        public DetailbottomItem() { }

        public override void GotFocus()
        {

            base.GotFocus();
            tex_bj.color = new Color(255f / 255f, 255f / 255f, 255f / 255f, 255f / 255f);
        }

        public override void LostFocus()
        {

            base.LostFocus();
            tex_bj.color = new Color(200 / 255f, 200 / 255f, 200 / 255f, 255f / 255f);
        }

    }
}
