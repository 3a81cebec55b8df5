/*
 * Error dialog for online playback with stop and retry buttons. Show rebuilds the button panel
 * from ItemList and focuses the second item. Pressing back, or choosing the item whose Id is 0,
 * hides the window and calls StopCallback; any other Id calls RetryCallback.
 */
using System;

namespace ralrarex.localvideo
{
    public class OnlineVideoPlayerErrorWindow : OperatableWindow
    {
        public OperatablePanel ButtonPanel;

        public Action StopCallback;

        public Action RetryCallback;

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
            // Requires ItemList to hold at least two items, because index 1 receives the initial
            // focus.
            ButtonPanel.Items[1].GotFocus();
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
        /// The window is hidden before either callback runs; a null callback is skipped.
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
            else if (RetryCallback != null)
            {
                RetryCallback();
            }
        }
    }
}
