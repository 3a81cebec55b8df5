/*
 * Base for detail windows. Show records the item and the table window that opened it, then reports
 * a page view. Back reopens that parent and re-reports its table views.
 */
using UnityEngine;
using System.Collections.Generic;
using static Services;

namespace ralrarex.game
{
    public class GameDetailWindowBase : GameWindowBase
    {
        protected GameItemData Data { get; set; }

        public GameWindowBase ParentWindow { get; set; }

        public virtual void Show(GameTableWindowBase parent, GameItemData data)
        {
            base.Show();
            Data = data;
            ParentWindow = parent;

            ReportLog();
        }

        /// <summary>
        /// ParentWindow is set by Show, so back must not run before Show.
        /// </summary>
        public override void OnBackButtonClick()
        {
            base.OnBackButtonClick();
            ParentWindow.Show();
            if (ParentWindow is GameTableWindowBase)
            {
                ((GameTableWindowBase)ParentWindow).ReportLog();
            }
        }

        /// <summary>
        /// Sends a view event with page type D_ws_detail and the item's id, report type and title.
        /// It reads Data, so it must run after Show assigns it.
        /// </summary>
        private void ReportLog()
        {
            List<KeyValuePair<string, string>> paramsList = new List<KeyValuePair<string, string>>();
            paramsList.Add(new KeyValuePair<string, string>("pagetype", "D_ws_detail"));
            paramsList.Add(new KeyValuePair<string, string>("videoid", Data.Id));
            paramsList.Add(new KeyValuePair<string, string>("typeid", Data.ReportType.ToString()));
            paramsList.Add(new KeyValuePair<string, string>("title", Data.Title));
            GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.View, paramsList);
        }
    }
}
