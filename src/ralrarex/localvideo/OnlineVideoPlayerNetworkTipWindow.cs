/*
 * Network warning dialog for online playback that offers to stop or continue. Show rebuilds the
 * buttons from ItemList and focuses the first one. Pressing back, or choosing the item whose Id is
 * 0, hides the window and calls StopCallback; any other Id calls ContinueCallback.
 */
using System;

namespace ralrarex.localvideo
{
    public class OnlineVideoPlayerNetworkTipWindow : OperatableWindow
    {
        public OperatablePanel ButtonPanel;

        public Action StopCallback;

        public Action ContinueCallback;

        public OperatableItem[] ItemList;

        protected override void Awake()
        {
            base.Awake();
            ButtonPanel.ItemSelected = OnItemSelected;
            SetSelectedPanel(ButtonPanel);
        }

        public override void Show()
        {
            base.Show();
            ButtonPanel.ClearItems();
            ButtonPanel.AddItems(ItemList);
            // Requires ItemList to be non-empty, because index 0 receives the initial focus.
            ButtonPanel.Items[0].GotFocus();
        }

        public override void OnBackButtonClick()
        {
            Hide();
            if (StopCallback != null)
            {
                StopCallback();
            }
        }

        /// <summary>
        /// Hiding comes first, and a null callback is simply skipped.
        /// </summary>
        private void OnItemSelected(OperatableItem operatableItem)
        {
            Hide();
            if (operatableItem.Id == 0)
            {
                if (StopCallback != null)
                {
                    StopCallback();
                }
            }
            else if (ContinueCallback != null)
            {
                ContinueCallback();
            }
        }
    }
}
