/*
 * Panorama video list window with three tabs. Selecting a tab shows the panel whose Index equals
 * the tab's position and hides the others. The live panel's selected items open the detail window,
 * and the live list loads only after the server time has come back.
 */
using System;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.List.Scripts.Panels;

namespace ralrarex.Panorama.List.Scripts.Windows
{
    /// <summary>
    /// 全景视频列表：全部、直播、已下载三个标签页，标签序号即面板的Index
    /// </summary>
    public class PanoramaVideoTableWindow : PanoramaTableWindow
    {
        public PanoramaLiveTablePanel LiveTablePanel;

        protected override void Awake()
        {
            base.Awake();

            LiveTablePanel.ItemSelected = data => PanoramaWindowManager.Instance.ShowDetailWindow(data);
            AddPanel(LiveTablePanel);
            // Indexes 1 and 2 put the live and downloaded panels on the second and third tabs,
            // which leaves the first tab to NormalTablePanel.
            LiveTablePanel.Initialize(WindowType, 1, false, "D_direct");
            DownloadedTablePanel.Initialize(WindowType, 2, true, "D_scene_dl");
        }

        protected override void OnTitlePanelItemSelected(OperatableItem operatableItem)
        {
            PanoramaWindowManager.CurrentTabIndex = TitlePanel.SelectedItemIndex;

            PanoramaTablePanelBase shown = null;
            foreach (var panel in new PanoramaTablePanelBase[] { NormalTablePanel, LiveTablePanel, DownloadedTablePanel })
            {
                if (panel.Index == TitlePanel.SelectedItemIndex)
                {
                    shown = panel;
                }
                else
                {
                    panel.Hide();
                }
            }
            // Moving on from the title row leads into the first panel of the shown tab.
            TitlePanel.NextPanel = shown.FirstPanel;
            shown.Show();
        }

        public PanoramaLiveStatus? GetLiveStatus(string id)
        {
            return LiveTablePanel.GetLiveStatus(id);
        }

        /// <summary>
        /// The live tab only asked for the time; with the time known it loads its list.
        /// </summary>
        public override void OnGetServerTimeCallBack(DateTime? serverTime)
        {
            // Ignored when no time arrived or the live tab is no longer showing, such as after the
            // user has switched tabs.
            if (serverTime.HasValue && LiveTablePanel.gameObject.activeSelf)
            {
                LiveTablePanel.LoadData();
            }
        }
    }
}
