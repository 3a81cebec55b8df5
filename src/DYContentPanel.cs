/*
 * Relays download progress into the table rows of a paged list: CheckDownloadState asks every row
 * holding item data to recheck itself, and UpdateDownloadingState finds the row whose res_id
 * matches the download's Id and passes the data on.
 */
using System.Linq;
using UnityEngine;

public class DYContentPanel : OperatablePanel
{
    public DYData dyData;
    public PageControllerPanel pageControllerPanel;

    public void CheckDownloadState()
    {
        for (int i = 0, length = pageControllerPanel.Items.Count; i < length; i++)
        {
            // Every item is cast to DYTableItem, so an item of another type throws
            // InvalidCastException.
            DYTableItem targetItem = (DYTableItem)pageControllerPanel.Items[i];
            DYItemData itemData = (DYItemData)targetItem.Data;
            if (itemData != null)
            {
                targetItem.CheckDownloadState();
            }
        }
    }
    
    public void UpdateDownloadingState(DYDownloadData downloadData)
    {
        if (dyData == null)
        {
            NDebug.v("DYContentPanel.UpdateDownloadStatus", "DYContentPanel收到下载数据为null，不更新UI");
            return;
        }

        // If two items share a res_id, the first one in the list gets the update.
        DYItemData itemData = dyData.dyItemsDataList.FirstOrDefault(p => p.res_id == downloadData.Id);
        if (itemData == null)
        {
            NDebug.v("DYContentPanel.UpdateDownloadStatus", "targetItemData为null！！！");
            return;
        }
        itemData.dyTableItem.UpdateDownloadingState(downloadData);
    }
}
