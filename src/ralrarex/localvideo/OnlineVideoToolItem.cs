/*
 * Toolbar button for online video that scales to 1.2 on X and Y over 0.2 seconds when it gains
 * focus and back to normal size when focus leaves. Z stays at 1 in both cases.
 */
using UnityEngine;
namespace ralrarex.localvideo
{
    [RequireComponent(typeof(BoxCollider))]
    public class OnlineVideoToolItem : OperatableButton
    {
        public enum OnlineVideoToolItemType
        {
            Back,
            Previous,
            Next,
            VoiceSearch,
            ShowMenu,
            Delete
        }

        public OnlineVideoToolItemType ItemType;

        public override void GotFocus()
        {
            base.GotFocus();
            TweenScale.Begin(base.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
        }

        public override void LostFocus()
        {
            base.LostFocus();
            TweenScale.Begin(base.gameObject, 0.2f, Vector3.one);
        }
    }
}
