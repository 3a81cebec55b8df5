/*
 * Shows live items sorted with the latest start time first, plus a page counter and timeline
 * markers that appear only where earlier or later pages exist. LoadData passes to the base class
 * only once the server time is known; until then it requests the server time instead.
 * GetLiveStatus finds a visible row by id and refreshes its status before returning it.
 */
using System;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using UnityEngine;

namespace ralrarex.Panorama.List.Scripts.Panels
{
    public class PanoramaLiveTablePanel : PanoramaTablePanelBase
    {
        public OperatablePanel ToolPanel;
        public UILabel PageLabel;
        public GameObject LeftTimeLine;
        public GameObject RightTimeLine;

        public override void SetData(PanoramaData datas)
        {
            if (datas != null && datas.TotalNumber > 0)
            {
                // Comparing y against x gives descending order, so starts at 10:00 and 12:00 list
                // 12:00 first. DateTime.Parse throws on any time text it cannot parse.
                datas.Items.Sort((x, y) => ConvertTime(y.LiveStartTime).CompareTo(ConvertTime(x.LiveStartTime)));
            }

            base.SetData(datas);
            OnPageChanged();
        }

        private DateTime ConvertTime(string timeString)
        {
            return DateTime.Parse(timeString);
        }

        public PanoramaLiveStatus? GetLiveStatus(string id)
        {
            if (Data==null)
            {
                return null;
            }
            // Only rows on the current page are searched, so an id that is in Data but not shown
            // returns null.
            foreach (var item in PagePanel.Items)
            {
                var liveItem = (PanoramaLiveTableItem) item;
                var data = liveItem.Data as PanoramaItemData;
                if (data!=null && data.Id==id)
                {
                    liveItem.UpdateLiveStatus();
                    return liveItem.LiveVideoStatus;
                }
            }
            return null;
        }

        protected override void OnPageChanged()
        {
            base.OnPageChanged();
            // The page index is zero-based, hence the +1; index 0 of 3 pages shows "1/3".
            PageLabel.text = string.Format("{0}/{1}", PagePanel.CurrentPageIndexCeil + 1, PagePanel.PageCount);
            // The left line is hidden on the first page and the right line on the last, so a
            // single page hides both.
            if (PagePanel.IsFirstPage)
            {
                LeftTimeLine.SetActive(false);
            }
            else
            {
                LeftTimeLine.SetActive(true);
            }
            if (PagePanel.IsLastPage)
            {
                RightTimeLine.SetActive(false);
            }
            else
            {
                RightTimeLine.SetActive(true);
            }
        }

        public override void LoadData()
        {
            if (!PanoramaWindowManager.Instance.ServerTime.HasValue)
            {
                // base.LoadData is not called on this path, so loading depends on LoadData being
                // called again once the time arrives.
                global::Services.GlobalService.GetServerTime();
            }
            else
            {
                base.LoadData();
            }
        }

        protected override void OnBackClick()
        {
            PanoramaWindowManager.Instance.BackHome();
        }
    }
}
