/*
 * Base for tables of downloadable items that keeps each item's status in step with progress
 * reports. Once a second it also promotes downloading items to Downloaded when CheckDownloadStatus
 * confirms them. Changes are made on the Data items first, and then matching rows in
 * PagePanel.Items refresh their UI.
 */
using System.Linq;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using static Services;

namespace ralrarex.Panorama.List.Scripts.Panels
{
    public class PanoramaTablePanel : PanoramaTablePanelBase
    {
        protected override void Awake()
        {
            base.Awake();
            // UpdateItemStatus is found by name through Unity's InvokeRepeating, starting at once
            // and repeating every second; renaming the method stops the polling without any
            // compile error.
            InvokeRepeating("UpdateItemStatus", 0, 1);
        }

        public void UpdateDownloadStatus(PanoramaDownLoadingData data)
        {
            if (Data == null)
            {
                return;
            }
            var item = Data.Items.FirstOrDefault(p => p.Id == data.Id);
            if (item != null)
            {
                // Downloaded items ignore further reports, so a late progress update cannot move
                // them back to downloading.
                if (item.Status == PanoramaItemStatus.Downloaded)
                {
                    return;
                }
                item.DownloadProgress = data.Progress;
                // The paused flag selects Pause; any other report sets Downloading.
                if (data.IsPaused)
                {
                    item.Status = PanoramaItemStatus.Pause;
                }
                else
                {
                    item.Status = PanoramaItemStatus.Downloading;
                }
            }

            // Rows are matched by their own data id, and this runs even when the id was not found
            // in Data.
            foreach (var row in PagePanel.Items)
            {
                var tableItem = (PanoramaTableItem)row;
                var pItemData = (PanoramaItemData)tableItem.Data;
                if (pItemData!=null && pItemData.Id == data.Id)
                {
                    tableItem.UpdateUiStatus();
                }
            }
        }

        private void UpdateItemStatus()
        {
            if (Data == null)
            {
                return;
            }
            foreach (var data in Data.Items)
            {
                // Only Downloading items are polled, so paused items are never promoted here.
                if (data.Status == PanoramaItemStatus.Downloading)
                {
                    if (CheckDownloadStatus(data))
                    {
                        data.Status = PanoramaItemStatus.Downloaded;
                        foreach (var row in PagePanel.Items)
                        {
                            var tableItem = (PanoramaTableItem) row;
                            if (tableItem.CurrentData != null && tableItem.CurrentData.Id == data.Id)
                            {
                                tableItem.UpdateUiStatus();
                            }
                        }
                    }
                }
            }
        }

        protected override void OnBackClick()
        {
            PanoramaWindowManager.Instance.BackHome();
        }
    }
}
