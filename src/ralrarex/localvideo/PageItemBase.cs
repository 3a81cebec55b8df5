/*
 * Base row for ListController. Subclasses supply behaviour through the empty SetData, GetData and
 * SetClick hooks. OnClick forwards to the OnClickItem delegate that the list assigns, and
 * selection or focus is shown by scaling the row.
 */
namespace ralrarex.localvideo
{
    public class PageItemBase : CrossNodeBase
    {
        protected bool isSelected = false;
        public System.Action OnClickItem;
        public System.Action<bool, PageItemBase> OnSelectItem;

        public virtual void SetData(object data)
        {
        }

        public virtual object GetData()
        {
            return null;
        }

        /// <summary>
        /// SetFocus and SetSelect behave the same way. Both set isSelected and tween the scale over
        /// 0.2 s to 1.2 in x and y when on, and back to 1 when off. Neither calls OnSelectItem.
        /// </summary>
        public virtual void SetFocus(bool isFocus)
        {
            if (isFocus)
            {
                isSelected = true;
                TweenScale.Begin(gameObject, 0.2f, new UnityEngine.Vector3(1.2f, 1.2f, 1f));
            }
            else
            {
                isSelected = false;
                TweenScale.Begin(gameObject, 0.2f, UnityEngine.Vector3.one);
            }
        }

        public override void SetSelect(bool bFlag)
        {
            if (bFlag)
            {
                isSelected = true;
                TweenScale.Begin(gameObject, 0.2f, new UnityEngine.Vector3(1.2f, 1.2f, 1f));
            }
            else
            {
                isSelected = false;
                TweenScale.Begin(gameObject, 0.2f, UnityEngine.Vector3.one);
            }
        }

        public virtual void SetClick()
        {

        }
        public override void OnClick()
        {
            if (OnClickItem != null)
            {
                OnClickItem();
            }
        }
    }
}
