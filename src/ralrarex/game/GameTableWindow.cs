/*
 * Builds the game list screen. A title bar switches between a my-games panel and a suggested
 * panel, and both send picked items to the detail window. Before opening a detail it records
 * whether the pick came from my games. Flags in GameUIManager, set here and by the detail window,
 * decide whether the title is rebuilt and the first tab reselected when the table is enabled again
 * or the app regains focus. isAplicationFocusatTable makes the first connection change after
 * regaining focus keep the current panel.
 */
using UnityEngine;
using System.Linq;
using Calrobex.Net;
using ralrarex;

namespace ralrarex.game
{
    public class GameTableWindow : GameTableWindowBase
    {
        public GameTablePanelBase MyGameTablePanel;
        public GameTablePanelBase SuggestedTablePanel;
        private int lastTitleNum;

        private OperatableItem SuggestedTableFocusItem;

        private bool isAplicationFocusatTable = false;
        private bool isMyGameTableToPause = false;
        protected override void Awake()
        {
            base.Awake();

            //Add Panels
            AddPanel(MyGameTablePanel);
            AddPanel(SuggestedTablePanel);
            Panels.Add(MyGameTablePanel.PagePanel);
            Panels.Add(SuggestedTablePanel.PagePanel);

            //Initialization all panels
            MyGameTablePanel.Initialize(5, true, "D_game_dl");
            SuggestedTablePanel.Initialize(0, false, "D_game_rec");
            MyGameTablePanel.ItemSelected = OnItemSelected;
            SuggestedTablePanel.ItemSelected = OnItemSelected;
            GameUIManager.Instance.IsFristEnterTable = true;

            SetGameTitle();
        }

        /// <summary>
        /// Title item 0 shows my games and item 1 shows suggestions. The title's next panel points
        /// at the shown panel's first panel so down-navigation lands there.
        /// </summary>
        protected override void OnTitlePanelItemSelected(OperatableItem operatableItem)
        {
            if (operatableItem.Id == 0)
            {
                TitlePanel.NextPanel = MyGameTablePanel.FirstPanel;
                SuggestedTablePanel.Hide();
                MyGameTablePanel.Show();
            }
            else if (operatableItem.Id == 1)
            {
                TitlePanel.NextPanel = SuggestedTablePanel.FirstPanel;
                SuggestedTablePanel.Show();
                MyGameTablePanel.Hide();
            }
        }

        /// <summary>
        /// The flag records the source tab so the table can decide later whether to refresh after
        /// returning.
        /// </summary>
        private void OnItemSelected(GameItemData gameItemData)
        {
            if (MyGameTablePanel.gameObject.activeInHierarchy)
            {
                GameUIManager.Instance.isMyGameToDetail = true;
            }
            else
            {
                GameUIManager.Instance.isMyGameToDetail = false;
            }
            GameUIManager.Instance.ShowDetailWindow(gameItemData);
        }

        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);

            if (connected)
            {
                if (isAplicationFocusatTable)
                {
                    isAplicationFocusatTable = false;
                    return;
                }
                SetSelectedPanel(TitlePanel);
            }
            else
            {
                isAplicationFocusatTable = false;
                SetSelectedPanel(null);
            }
        }

        /// <summary>
        /// It refreshes only when returning from a detail that was opened from my games and lost
        /// focus. The flag is cleared so this runs once per return.
        /// </summary>
        void OnEnable()
        {
            if (GameUIManager.Instance.IsBackFromVertical)
            {
                SetGameTitle();
                if (GameUIManager.Instance.isMyGameToDetail && GameUIManager.Instance.isMyGameDetailToPause)
                {
                    refreshTable();
                }
                GameUIManager.Instance.IsBackFromVertical = false;
            }
        }

        /// <summary>
        /// On losing focus it notes the title count, whether my games was showing, and the focused
        /// suggested item. On regaining focus it rebuilds the title and, if my games was showing,
        /// reselects tab 0.
        /// </summary>
        void OnApplicationFocus(bool focus)
        {
            if (!focus)
            {
                lastTitleNum = TitlePanel.Items.Count;
                if (MyGameTablePanel.gameObject.activeInHierarchy)
                {
                    isMyGameTableToPause = true;
                }
                else
                {
                    if (SuggestedTablePanel.FirstPanel.FocusedItemIndex != null)
                    {
                        SuggestedTableFocusItem = SuggestedTablePanel.FirstPanel.Items[SuggestedTablePanel.FirstPanel.FocusedItemIndex.Value];
                    }
                    isMyGameTableToPause = false;
                }
            }
            else
            {
                isAplicationFocusatTable = true;
                GameUIManager.Instance.IsBackFromVertical = true;

                SetGameTitle();
                // The flag is cleared right away so a later OnEnable does not repeat this work.
                GameUIManager.Instance.IsBackFromVertical = false;

                if (isMyGameTableToPause)
                {
                    refreshTable();
                }
            }
        }

        /// <summary>
        /// Requests table data for the vertical-game page and passes the returned flag to the title
        /// panel. TitlePanel must be a GameTitlePanel.
        /// </summary>
        int SetGameTitle()
        {
            bool temBool=GameService.Service.GetTableData((int)PageType.vertical_game, 5, 1);
            GameTitlePanel temPanel = TitlePanel as GameTitlePanel;
            return temPanel.SetGameTitle(temBool);
        }

        /// <summary>
        /// Reselects the first title tab, and gives it visible focus only without head control.
        /// </summary>
        private void refreshTable()
        {
            SetSelectedPanel(TitlePanel);
            TitlePanel.Items[0].Select();
            if (!PlayerData.HeadControl)
            {
                TitlePanel.Items[0].GotFocus();
            }
        }
    }
}
