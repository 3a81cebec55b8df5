/*
 * Loads one game tab page by page into a paged table. RefreshData clears what is held and starts
 * DelayLoadData, which asks GameService for the next page after half a second. SetData takes each
 * page: it keeps the first page's total, drops games already held, queues the rest and asks for
 * more pages. CheckDatas runs on a timer, sets the install status of up to four queued games and
 * adds them to PagePanel, so rows appear a few at a time. Initialize must run before Show, since
 * Index and PageType go into the request and the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ralrarex.game
{
    /// <summary>
    /// 游戏列表的一个标签页：按页向GameService要数据，逐页加入翻页表格，并向Android端查询每个游戏的安装状态
    /// </summary>
    public class GameTablePanelBase : MonoBehaviour
    {
        /// <summary>
        /// Games received but not yet in the table; SetData appends, CheckDatas removes from the
        /// front, RefreshData empties it.
        /// </summary>
        private readonly List<GameItemData> _tobeAdd = new List<GameItemData>();

        private bool _autoRefresh;

        public int Index { get; private set; }

        public string PageType { get; private set; }

        /// <summary>
        /// Every game received since the last refresh, plus the total and the page counter; null
        /// until a first non-empty result arrives, which Show, SetData and DelayLoadData all test.
        /// </summary>
        protected GameData Data { get; set; }

        public PageManager PageManager;

        public PageControllerPanel PagePanel;

        public GameObject PageControl;

        public UILabel MessageLabel;

        public GameObject LoadingSprite;

        public Action<GameItemData> ItemSelected { get; set; }

        public virtual OperatablePanel FirstPanel
        {
            get { return PagePanel; }
        }

        protected virtual void Awake()
        {
            // PagePanel asks for more rows through NotifyGetData, which loads only while the list
            // has not ended.
            PagePanel.NotifyGetData = OnNotifyGetData;
            PagePanel.ItemSelected = OnItemSelected;
            PageManager.OnBackClick = OnBackClick;

            // The queue is drained every 0.45 s, at most 4 status checks a tick.
            InvokeRepeating("CheckDatas", 0.45f, 0.45f);
        }

        private void CheckDatas()
        {
            if (_tobeAdd.Count > 0)
            {
                // Take(4) copes with a short queue and RemoveRange uses the count taken: with 10
                // queued, the ticks add 4, 4, then 2.
                List<GameItemData> pending = _tobeAdd.Take(4).ToList();
                _tobeAdd.RemoveRange(0, pending.Count);
                // Status is set before AddData so each row is added with its state already set.
                SetInitStatus(pending);
                PagePanel.AddData(pending.Cast<object>().ToList());
            }
        }

        protected virtual void OnItemSelected(OperatableItem operatableItem)
        {
            if (ItemSelected != null)
            {
                // Items of this panel must be GameTableItemBase, or the cast throws.
                ItemSelected(((GameTableItemBase)operatableItem).CurrentData);
            }
        }

        public void Initialize(int index, bool autoRefresh, string pagetype)
        {
            Index = index;
            PageType = pagetype;
            _autoRefresh = autoRefresh;
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // With auto refresh off, a panel that already has data keeps it.
            if (_autoRefresh || Data == null)
            {
                RefreshData();
            }
            ReportLog();
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        protected virtual void RefreshData()
        {
            Data = null;
            _tobeAdd.Clear();

            MessageLabel.gameObject.SetActive(false);
            LoadingSprite.SetActive(true);
            PageControl.SetActive(false);

            // The table is emptied before the request so no rows of the old list remain while
            // loading.
            PagePanel.Reset();

            StartCoroutine(DelayLoadData());
        }

        /// <summary>
        /// A null first result shows the network text, an empty one the empty text; later pages are
        /// requested until 60 games are held or the list ends.
        /// </summary>
        public virtual void SetData(GameData datas)
        {
            // No Data yet: this result is taken as the first page and decides what the tab shows.
            if (Data == null || Data.TotalNumber == 0)
            {
                LoadingSprite.SetActive(false);
                if (datas == null)
                {
                    MessageLabel.text = "网络不给力，请稍后再试~";
                    MessageLabel.gameObject.SetActive(true);
                    return;
                }
                if (datas.TotalNumber == 0)
                {
                    MessageLabel.text = "还没有下载过资源~";
                    MessageLabel.gameObject.SetActive(true);
                    return;
                }
                // Only the header is copied; Items starts empty so the duplicate check and the
                // append below treat the first page's games like any later page.
                Data = new GameData { ResourceType = datas.ResourceType, Index = datas.Index, TotalNumber = datas.TotalNumber, Items = new List<GameItemData>() };

                MessageLabel.gameObject.SetActive(false);
                PageControl.SetActive(true);

                PagePanel.Reset();
                PagePanel.SetTotalCount(datas.TotalNumber);
            }
            if (datas != null && datas.Items.Count > 0)
            {
                // Games already held (by Id) are dropped.
                List<GameItemData> results = datas.Items.Where(g => Data.Items.All(p => p.Id != g.Id)).ToList();
                if (results.Count > 0)
                {
                    _tobeAdd.AddRange(results);
                    // CurPageno advances only when a page added new games; a page of only
                    // duplicates leaves it and stops the requests here.
                    Data.CurPageno++;
                    Data.IsEnd = datas.IsEnd;
                    Data.Items.AddRange(results);

                    // The 60 cap ends automatic paging; beyond it, pages come only when PagePanel
                    // calls NotifyGetData.
                    if (!Data.IsEnd && Data.Items.Count < 60)
                    {
                        OnNotifyGetData();
                    }
                }
            }
        }

        /// <summary>
        /// An installed game (state 3) can be played; otherwise a paid game shows the buy mark.
        /// </summary>
        protected virtual void SetInitStatus(List<GameItemData> datas)
        {
            foreach (var data in datas)
            {
                int state = GameService.Service.GetGameStatus(data.PackageName, data.DownloadUrl, data.Title);
                if (state == 3)
                {
                    data.Status = GameItemStatus.Downloaded;
                }
                else
                {
                    data.Status = data.IsPayment ? GameItemStatus.NotBuy : GameItemStatus.NotDownloaded;
                }
                data.Initialized = true;
            }
        }

        private void OnNotifyGetData()
        {
            // A null Data means a first load, which always goes ahead; afterwards IsEnd from the
            // last added page blocks further requests.
            if (Data == null || !Data.IsEnd)
            {
                StartCoroutine(DelayLoadData());
            }
        }

        IEnumerator<WaitForSeconds> DelayLoadData()
        {
            yield return new WaitForSeconds(0.5f);
            // Pages are 1-based.
            int pageIndex = Data == null ? 1 : Data.CurPageno + 1;
            // If GameService cannot send the request, an empty GameData goes into SetData: on a
            // first load it passes through the first-result path, so the loading sprite is hidden;
            // later it adds nothing.
            if (!GameService.Service.GetTableData((int)ResourceType.Game, Index, pageIndex))
            {
                SetData(new GameData { ResourceType = (int)ResourceType.Game, Index = Index, Items = new List<GameItemData>() });
            }
        }

        public void ReportLog()
        {
            List<KeyValuePair<string, string>> extra = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("pagetype", PageType)
            };
            Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.ENTER_FUNCTION, extra);
        }

        protected virtual void OnBackClick()
        {
            Application.LoadLevel("launcher");
        }
    }
}
