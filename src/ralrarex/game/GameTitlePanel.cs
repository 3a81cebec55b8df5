/*
 * Controls the row of title tabs at the top of the game page. SetSelected focuses and selects the
 * first tab once, on first entry, guided by a flag on GameUIManager. SetGameTitle shows or hides
 * the first tab, repositions the tabs and rebuilds the item list through ResetItems. When coming
 * back from the vertical view, it selects again the tab that was selected before.
 */
using UnityEngine;

namespace ralrarex.game
{
    /// <summary>
    /// 娓告垙椤堕儴鐨勬浛椤甸潰鏉匡紙闈㈡澘锛
    /// </summary>
    public class GameTitlePanel : HorizontalPanel
    {
        /// <summary>
        /// 缁忓吀
        /// </summary>
        public GameObject title_MyGame;

        /// <summary>
        /// 鎺ㄨ崘
        /// </summary>
        public GameObject title_Suggested;

        /// <summary>
        /// 鍒濆鍖栭棿璺濇椂浣跨敤鐨勫潗鏍囩偣
        /// </summary>
        private Vector3 pos1 = new Vector3(-452f, 0f, 0f);
        /// <summary>
        /// 鎺ㄨ崘鐨勪綅缃牎楠
        /// </summary>
        private Vector3 pos2 = new Vector3(-217f, 0f, 0f);

        public override void SetSelected(bool selected)
        {
            base.SetSelected(selected);
            if (selected)
            {
                // Acts only when no tab is selected yet and IsFristEnterTable is still true.
                // Clearing the flag stops later selections from forcing tab 0 again.
                if (SelectedItemIndex == null)
                {
                    if (GameUIManager.Instance.IsFristEnterTable)
                    {
                        Items[0].GotFocus();
                        Items[0].Select();
                        GameUIManager.Instance.IsFristEnterTable = false;
                    }
                }
            }
        }

        /// <summary>
        /// 璁剧疆娓告垙椤甸潰椤堕儴鐨勨€滅粡鍏鈥濄€€鈥滄帹鑽愨€濇爣绛剧殑鏄剧ず 鍜岄殣钘
        /// </summary>
        /// <param name="show">鏄惁鏄剧ず</param>
        /// <returns>杩斿洖shows鐨勪釜鏁</returns>
        public int SetGameTitle(bool show)
        {
            // 榛樿smdv
            int shows = 1;
            // Captured by reference before ResetItems runs, and selected again after it.
            OperatableItem backFoucsItem = null;
            // 鏄惁鏄嚜缂栦笂
            if (GameUIManager.Instance.IsBackFromVertical)
            {
                // 鎵惧埌榛樿椤
                if (SelectedItemIndex != null)
                {
                    backFoucsItem = Items[(int)SelectedItemIndex];
                }
            }

            title_MyGame.SetActive(show);
            if (!show)
            {
                // With the first tab hidden, the second tab takes its x -452 slot. With both tabs
                // shown, they sit at x -452 and -217.
                title_Suggested.transform.localPosition = pos1;
                shows = 1;
            }
            else
            {
                title_MyGame.transform.localPosition = pos1;
                title_Suggested.transform.localPosition = pos2;
                shows = 2;
            }
            ResetItems();
            // 璁剧疆榛樿椤
            if (GameUIManager.Instance.IsBackFromVertical && backFoucsItem != null)
            {
                backFoucsItem.Select();
            }
            // The number of visible tabs: 1 when show is false, 2 when it is true.
            return shows;
        }
    }
}
