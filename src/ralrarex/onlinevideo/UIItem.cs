/*
 * A WinBase element with its own focus and selection state: gaze and window focus changes become
 * GotFocus or LostFocus, and clicks and OK presses become Select. Each change is passed on through
 * callbacks that the owning window sets.
 */
using System;

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// UIWindow的元素：焦点随头控注视或窗口树的选中而变化，OK键或注视点击时选中，并通知所属窗口
    /// </summary>
    public class UIItem : WinBase
    {
        /// <summary>
        /// 已选中过的元素只有ReSelectable时才能再次选中
        /// </summary>
        public bool ReSelectable { get; set; }

        public bool Focused { get; private set; }

        private bool _chosen;

        public Action<UIItem> GotFocuseCallback { get; set; }
        public Action<UIItem> LostFocusCallback { get; set; }
        public Action<UIItem> SelectCallback { get; set; }

        public virtual void GotFocus()
        {
            // The guard makes repeated calls harmless, which the window relies on when it
            // unfocuses every other item.
            if (Focused) return;
            Focused = true;
            if (GotFocuseCallback != null)
            {
                GotFocuseCallback(this);
            }
        }

        public virtual void LostFocus()
        {
            if (!Focused) return;
            Focused = false;
            if (LostFocusCallback != null)
            {
                LostFocusCallback(this);
            }
        }

        public void Select()
        {
            // Items that are not ReSelectable act only on their first Select.
            if (_chosen && !ReSelectable) return;
            _chosen = true;
            if (SelectCallback != null)
            {
                SelectCallback(this);
            }
        }

        /// <summary>
        /// 头控注视停留时
        /// </summary>
        public override void SetSelect(bool bFlag)
        {
            base.SetSelect(bFlag);
            // A gaze dwell sets focus as well as the base selection.
            SetFocus(bFlag);
        }

        public override void SetFocus(bool isFocus)
        {
            base.SetFocus(isFocus);
            if (isFocus)
            {
                GotFocus();
            }
            else
            {
                LostFocus();
            }
        }

        public override void OnClick()
        {
            base.OnClick();
            Select();
        }

        public override bool OnOkButtonClick()
        {
            // When the base says events are off, nothing is selected and false is returned.
            if (!canDoEvent)
            {
                return false;
            }
            Select();
            return true;
        }
    }
}
