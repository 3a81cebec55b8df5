/*
 * Drives a two-tab panorama list window. A title panel switches between an all-items table at tab
 * index 0 and a downloaded-items table at tab index 1, hiding one and showing the other. Awake
 * wires the panel callbacks and initializes each table with its index and report page type, so
 * list data arriving later through OnListDataCallBack can be routed by resource type and index.
 * Item selections branch on item status to buy, launch a scene, or pause and resume downloads, and
 * picture and downloaded-item clicks send a play report through the private ReportLog. Status
 * changes and download progress are pushed to both tables.
 */
using System.Collections.Generic;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Panels;
using ralrarex.Panorama.Services;
using static Services;
using UnityEngine;
using ReportType = ReportLogAndroidInterface.ReportType;

namespace ralrarex.Panorama.List.Scripts.Windows
{
    public class PanoramaTableWindow : PanoramaWindowBase
    {
        #region serializefield

        /// <summary>
        /// Selects the report page types in Awake, and decides whether normal-table clicks go
        /// through HandlePictureSelected or straight to the detail window.
        /// </summary>
        public PanoramaResourceType WindowType;
        public OperatablePanel TitlePanel;
        public PanoramaTablePanel NormalTablePanel;
        public PanoramaDownloadedTablePanel DownloadedTablePanel;

        #endregion

        #region fileds

        /// <summary>
        /// Holds the two table panels registered by AddPanel. It is iterated for reporting and for
        /// routing list data, while the base Panels list receives their page panels instead.
        /// </summary>
        private readonly List<PanoramaTablePanelBase> _panels = new List<PanoramaTablePanelBase>();

        #endregion

        #region override methods

        protected override void Awake()
        {
            base.Awake();

            TitlePanel.ItemSelected = OnTitlePanelItemSelected;
            DownloadedTablePanel.DeleteCallback = OnDeleteCallback;
            NormalTablePanel.ItemSelected = OnNormalTableItemSelected;
            DownloadedTablePanel.ItemSelected = OnDownloadItemSelected;
            // Both tables go into _panels and their page panels into Panels; the downloaded
            // table's edit panel is also added to Panels right after.
            AddPanel(NormalTablePanel);
            AddPanel(DownloadedTablePanel);

            Panels.Add(DownloadedTablePanel.EditPanel);

            // For resource types other than picture and roam, both page types stay empty strings.
            var normalWindowType = string.Empty;
            var downloadedWindowType = string.Empty;

            if (WindowType == PanoramaResourceType.PanoramaPicture)
            {
                normalWindowType = "D_image_all";
                downloadedWindowType = "D_image_dl";
            }
            else if (WindowType == PanoramaResourceType.PanoramaRoam)
            {
                normalWindowType = "D_roam_all";
                downloadedWindowType = "D_roam_dl";
            }

            // The second argument is the tab index that OnListDataCallBack later matches against
            // PanoramaData.Index; the third marks the downloaded table.
            NormalTablePanel.Initialize(WindowType, 0, false, normalWindowType);
            DownloadedTablePanel.Initialize(WindowType, 1, true, downloadedWindowType);
        }

        protected override void Start()
        {
            base.Start();

            // Read before SetSelectedPanel runs, so it reflects a tab remembered from an earlier
            // visit.
            var hasRememberedTab = PanoramaWindowManager.CurrentTabIndex.HasValue;

            SetSelectedPanel(TitlePanel);

            if (hasRememberedTab)
            {
            }
            else
            {
                // With no remembered tab and head control on, the selected title item is told it
                // lost focus. SelectedItemIndex.Value throws if the title panel has no selection.
                if (PlayerData.HeadControl)
                {
                    TitlePanel.Items[TitlePanel.SelectedItemIndex.Value].LostFocus();
                }
            }
        }

        public void ReportLog()
        {
            // Only panels whose GameObject is active report, so a hidden table is skipped.
            foreach (var panel in _panels)
            {
                if (panel.gameObject.activeSelf)
                    panel.ReportLog();
            }
        }

        #endregion

        #region methods

        protected void AddPanel(PanoramaTablePanelBase panel)
        {
            _panels.Add(panel);
            Panels.Add(panel.PagePanel);

            // Sets TitlePanel as the PreviousPanel of the table's first panel.
            panel.FirstPanel.PreviousPanel = TitlePanel;
        }

        protected virtual void OnTitlePanelItemSelected(OperatableItem operatableItem)
        {
            // Stores the selection, which may be null; Start checks whether it has a value.
            PanoramaWindowManager.CurrentTabIndex = TitlePanel.SelectedItemIndex;

            // Index 0 shows the all-items table and index 1 the downloaded one, with
            // TitlePanel.NextPanel pointed at the shown table's first panel. Any other index,
            // including null, changes nothing but the stored tab.
            if (TitlePanel.SelectedItemIndex == 0)
            {
                TitlePanel.NextPanel = NormalTablePanel.FirstPanel;
                DownloadedTablePanel.Hide();
                NormalTablePanel.Show();
            }
            else if (TitlePanel.SelectedItemIndex == 1)
            {
                TitlePanel.NextPanel = DownloadedTablePanel.FirstPanel;
                NormalTablePanel.Hide();
                DownloadedTablePanel.Show();
            }
        }

        private void OnNormalTableItemSelected(PanoramaItemData gameItemData)
        {
            // Picture items go through status handling; every other resource type opens the detail
            // window without a report.
            if (WindowType == PanoramaResourceType.PanoramaPicture)
            {
                HandlePictureSelected(gameItemData);
            }
            else
            {
                PanoramaWindowManager.Instance.ShowDetailWindow(gameItemData);
            }
        }

        /// <summary>
        /// When data is null, every panel is cleared. Otherwise only a panel whose resource type
        /// and index both match receives it. For example, data with Index 1 and this window's type
        /// reaches only the downloaded table.
        /// </summary>
        public override void OnListDataCallBack(PanoramaData data)
        {
            foreach (var panel in _panels)
            {
                if (data != null)
                {
                    if (panel.ResourceType == data.ResourceType && panel.Index == data.Index)
                    {
                        panel.SetData(data);
                    }
                }
                else
                {
                    panel.SetData(null);
                }
            }
        }

        private void OnDownloadItemSelected(PanoramaItemData gameItemData)
        {
            // Items that are not fully downloaded only show a prompt and are neither launched nor
            // reported.
            if (gameItemData.Status != PanoramaItemStatus.Downloaded)
            {
                MessageBox.ShowPromptMessage("未下载完成", "确定");
                return;
            }

            var windowType = string.Empty;

            // Unlike Awake, video has its own page type here; any other type leaves it empty.
            switch (WindowType)
            {
                case PanoramaResourceType.PanoramaPicture:
                    windowType = "D_image_dl";
                    break;
                case PanoramaResourceType.PanoramaVideo:
                    windowType = "D_scene_dl";
                    break;
                case PanoramaResourceType.PanoramaRoam:
                    windowType = "D_roam_dl";
                    break;
            }

            PanoramaWindowManager.Instance.LanuchPanoramaScene(WindowType, gameItemData, string.Empty, windowType);

            ReportLog(windowType, "play", gameItemData);
        }

        private void HandlePictureSelected(PanoramaItemData gameItemData)
        {
            var clickValue = string.Empty;

            // NotBuy, Downloading and Pause return without a report. NotDownloaded and Downloaded
            // fall through to ReportLog, with clickValue left empty for NotDownloaded and set to
            // play for Downloaded.
            switch (gameItemData.Status)
            {
                case PanoramaItemStatus.NotBuy:
                    PanoramaWindowManager.Instance.Buy(gameItemData);
                    return;
                case PanoramaItemStatus.NotDownloaded:
                    if (gameItemData.Type == PanoramaResourceType.PanoramaPicture)
                    {
                        // The local path is the download folder for the item type plus the title
                        // and file suffix. If that file exists, the item launches with IsOnline
                        // set to false.
                        var path =
                            $"{PanoramaServices.DownloadService.GetDownloadResourceFolder((int)gameItemData.Type)}/{gameItemData.Title}{gameItemData.FileSuffix}";

                        // 已经保存到本地了
                        if (System.IO.File.Exists(path))
                        {
                            gameItemData.IsOnline = false;
                            PanoramaWindowManager.Instance.LanuchPanoramaScene(WindowType, gameItemData,
                                string.Empty, "D_image_all");
                        }
                        // 尚未保存到本地
                        else
                        {
                            // IsOnline is set before the network check, so it stays true even when
                            // nothing launches.
                            gameItemData.IsOnline = true;

                            // On Wifi the scene launches directly. Other reachable networks ask
                            // for confirmation and launch only if the user confirms and
                            // CheckNetwork passes at that moment.
                            if (GlobalService.GetNetworkStatus() != NetworkStatus.NotReachable)
                            {
                                if (GlobalService.GetNetworkStatus() == NetworkStatus.Wifi)
                                {
                                    PanoramaWindowManager.Instance.LanuchPanoramaScene(WindowType, gameItemData,
                                        string.Empty, "D_image_all");
                                }
                                else
                                {
                                    MessageBox
                                        .ShowConfirmMessage("当前为3/4G网络\n是否继续观看在线图片", "是",
                                            "否").ConfirmCallback = (b) =>
                                    {
                                        if (b && PanoramaWindowManager.Instance.CheckNetwork())
                                            PanoramaWindowManager.Instance.LanuchPanoramaScene(WindowType,
                                                gameItemData,
                                                string.Empty, "D_image_all");
                                    };
                                }
                            }
                            else
                            {
                                // When the network is not reachable, a message is shown and
                                // nothing launches, but the report below still runs with an empty
                                // click value.
                                MessageBox.ShowConfirmMessage("没有网络！");
                            }
                        }
                    }

                    break;
                case PanoramaItemStatus.Downloading:
                    // Selecting a downloading item pauses it and marks it paused in both tables.
                    PanoramaServices.DownloadService.Pause(gameItemData.Id);
                    SetItemStatus(gameItemData.Id, PanoramaItemStatus.Pause);
                    return;
                case PanoramaItemStatus.Pause:
                    // The status flips back to Downloading only when ContinueDownload returns
                    // true.
                    if (PanoramaWindowManager.Instance.ContinueDownload(gameItemData.Id))
                        SetItemStatus(gameItemData.Id, PanoramaItemStatus.Downloading);
                    return;
                case PanoramaItemStatus.Downloaded:
                    PanoramaWindowManager.Instance.LanuchPanoramaScene(WindowType, gameItemData, string.Empty,
                        "D_image_all");
                    clickValue = "play";
                    break;
            }

            ReportLog("D_image_all", clickValue, gameItemData);
        }

        public override void OnDoloadingDataCallBack(PanoramaDownLoadingData data)
        {
            // Download progress is forwarded to both tables.
            NormalTablePanel.UpdateDownloadStatus(data);
            DownloadedTablePanel.UpdateDownloadStatus(data);
        }

        public override void OnBackButtonClick()
        {
            // Back handling runs in order. An active downloaded table in edit mode only leaves
            // edit mode. Otherwise, if the tabs already have focus the window goes home. If not,
            // focus returns to the title panel and its selected item.
            if (DownloadedTablePanel.gameObject.activeSelf)
            {
                if (DownloadedTablePanel.IsEditMode)
                {
                    DownloadedTablePanel.Cancel();
                    return;
                }
            }

            if (TitlePanel.Selected)
            {
                PanoramaWindowManager.Instance.BackHome();
            }
            else
            {
                SetSelectedPanel(TitlePanel);
                TitlePanel.Items[TitlePanel.SelectedItemIndex.Value].GotFocus();
            }
        }

        private void OnDeleteCallback(List<PanoramaItemData> data)
        {
            // Each deleted item is removed from the download service and marked NotDownloaded in
            // the all-items table.
            for(var i = 0; i < data.Count; i++)
            {
                PanoramaServices.DownloadService.Delete(data[i].Id);
                NormalTablePanel.SetItemStatus(data[i].Id, PanoramaItemStatus.NotDownloaded);
            }
        }

        /// <summary>
        /// Applies the same status to both tables so an item shown in each stays consistent.
        /// </summary>
        public override void SetItemStatus(string id, PanoramaItemStatus status)
        {
            NormalTablePanel.SetItemStatus(id, status);
            DownloadedTablePanel.SetItemStatus(id, status);
        }

        private void ReportLog(string pageType, string clickValue, PanoramaItemData itemData)
        {
            // Builds six key/value pairs in a fixed order, with 360hd always empty, and sends them
            // as a Play report whatever clickValue holds.
            var reportData = new List<KeyValuePair<string, string>>();
            reportData.Add(new KeyValuePair<string, string>("pagetype", pageType));
            reportData.Add(new KeyValuePair<string, string>("clicktype", clickValue));
            reportData.Add(new KeyValuePair<string, string>("videoid", itemData.Id));
            reportData.Add(new KeyValuePair<string, string>("typeid", itemData.ReportType.ToString()));
            reportData.Add(new KeyValuePair<string, string>("title", itemData.Title));
            reportData.Add(new KeyValuePair<string, string>("360hd", string.Empty));

            GlobalService.ReportLog(ReportType.Play, reportData);
        }

        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);
            // On connect the title panel takes selection; on disconnect no panel is selected.
            if (connected)
            {
                SetSelectedPanel(TitlePanel);
            }
            else
            {
                SetSelectedPanel(null);
            }
        }

        #endregion
    }
}
