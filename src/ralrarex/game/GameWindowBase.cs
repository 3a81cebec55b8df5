/*
 * Shared base for game windows, with empty hooks for list data and item status. The menu button
 * toggles the lock-screen window of the first WindowManagerBase found.
 */
using UnityEngine;

namespace ralrarex.game
{
    public class GameWindowBase : OperatableWindow
    {
        public virtual void OnListDataCallBack(GameData data)
        {
        }

        public virtual void SetItemStatus(string id, GameItemStatus status)
        {
        }
        public override void OnMenuButtonClick()
        {
            FindObjectOfType<WindowManagerBase>().ToggleLockScreenWindow();
        }
    }
}
