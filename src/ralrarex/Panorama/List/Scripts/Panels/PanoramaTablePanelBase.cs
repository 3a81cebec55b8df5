/*
 * A Unity panel that lists panorama resources one page at a time, requesting pages from the game
 * service and feeding their items into a PageControllerPanel in small batches. The listing for
 * each tab Index, and the global index of the item last selected in it, are kept in static
 * dictionaries that every panel shares, so reopening a tab can rebuild its list and restore focus
 * without a new request. Initialize must run before Show. Show leads through RefreshData and
 * LoadData to DelayLoadData. SetData takes each page of results and queues its new items in
 * _tobeAdd. A repeating CheckDatas timer then sets each item's status and moves it into PagePanel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.List.Scripts.Utility;
using ralrarex.Panorama.Services;
using UnityEngine;

namespace ralrarex.Panorama.List.Scripts.Panels
{
    public class PanoramaTablePanelBase : MonoBehaviour
    {
        /// <summary>
        /// Shared cache keyed by tab Index. It holds the same object as Data, so items added later
        /// also appear here. LoadData nulls an entry after reading it, and ClearData empties the
        /// cache.
        /// </summary>
        private static readonly Dictionary<int, PanoramaData> AllDatas = new Dictionary<int, PanoramaData>();

        /// <summary>
        /// Global index of the item last selected in each tab; OnItemSelected writes it and
        /// LoadData reads it back to restore focus.
        /// </summary>
        private static readonly Dictionary<int, int> SelectedItemIndexes = new Dictionary<int, int>();

        /// <summary>
        /// Items that SetData has received but CheckDatas has not yet passed to PagePanel.
        /// </summary>
        private readonly List<PanoramaItemData> _tobeAdd = new List<PanoramaItemData>();

        /// <summary>
        /// Set by Initialize when a cached entry exists; LoadData reads it once and then clears it.
        /// </summary>
        private bool _loadMemoryData;

        /// <summary>
        /// True only when cached data exists, this tab is the current tab and a selection was
        /// recorded for it.
        /// </summary>
        private bool _setFocusStatus;

        private bool _autoRefresh;

        public PanoramaResourceType ResourceType { get; private set; }

        public int Index { get; private set; }

        public string PageType { get; private set; }

        protected PanoramaData Data { get; set; }

        public PageManager PageManager;

        public PageControllerPanel PagePanel;

        public UnityEngine.GameObject PageControl;

        public UILabel MessageLabel;

        public UnityEngine.GameObject LoadingSprite;

        public Action<PanoramaItemData> ItemSelected { get; set; }

        public virtual OperatablePanel FirstPanel
        {
            get { return PagePanel; }
        }

        protected virtual void Awake()
        {
            PagePanel.NotifyGetData = OnNotifyGetData;
            PagePanel.ItemSelected = OnItemSelected;
            PagePanel.PageChanged += OnPageChanged;
            PageManager.OnBackClick = OnBackClick;

            // Polls the pending queue every 0.45 seconds, starting 0.45 seconds after Awake.
            InvokeRepeating("CheckDatas", 0.45f, 0.45f);
        }

        private void CheckDatas()
        {
            if (_tobeAdd.Count > 0)
            {
                List<PanoramaItemData> pending = new List<PanoramaItemData>();
                // Items that already have a status go straight through. For example, with 10
                // queued and 2 initialized, 2 move now and up to 4 more follow below, leaving 4
                // queued.
                List<PanoramaItemData> results = _tobeAdd.Where(p => p.Initialized).ToList();
                for (int i = 0; i < results.Count; i++)
                {
                    pending.Add(results[i]);
                    _tobeAdd.Remove(results[i]);
                }
                if (_tobeAdd.Count > 0)
                {
                    // Caps the uninitialized items given a status per tick at four; the rest wait
                    // for later ticks.
                    for (int i = 0; i < 4 && i < _tobeAdd.Count; i++)
                    {
                        pending.Add(_tobeAdd[i]);
                    }

                    // Removal runs after the index loop, because removing inside it would shift
                    // later items down and skip some.
                    foreach (var p in pending)
                    {
                        _tobeAdd.Remove(p);
                    }
                    SetInitStatus(pending);
                }
                PagePanel.AddData(pending.Cast<object>().ToList());
            }
        }

        protected virtual void OnItemSelected(OperatableItem operatableItem)
        {
            PanoramaTableItemBase item = (PanoramaTableItemBase) operatableItem;
            PanoramaItemData itemData = item.CurrentData;
            // Takes the position from PagePanel's selected index rather than from the item passed
            // in. It assumes a selection exists, and GlobalIndex is the value LoadData later
            // passes to PagePanel.Focus.
            int globalIndex = ((PageItem) PagePanel.Items[PagePanel.SelectedItemIndex.Value]).GlobalIndex;
            if (SelectedItemIndexes.ContainsKey(Index))
            {
                SelectedItemIndexes[Index] = globalIndex;
            }
            else
            {
                SelectedItemIndexes.Add(Index, globalIndex);
            }
            if (ItemSelected != null)
            {
                ItemSelected(itemData);
            }
        }

        public void Initialize(PanoramaResourceType resourceType, int index, bool autoRefresh, string pagetype)
        {
            ResourceType = resourceType;
            Index = index;
            PageType = pagetype;
            _autoRefresh = autoRefresh;

            // A cached listing is used only if one was stored for this Index. Focus is restored
            // only when this is also the current tab and it has a recorded selection.
            _loadMemoryData = AllDatas.ContainsKey(Index);
            _setFocusStatus = _loadMemoryData && PanoramaWindowManager.CurrentTabIndex == Index &&
                              SelectedItemIndexes.ContainsKey(Index);
        }

        public void Show()
        {
            gameObject.SetActive(true);
            // Data is null on the first Show, so the panel loads once; autoRefresh forces a reload
            // on every Show.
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
            // With Data cleared, DelayLoadData asks for page 1 and SetData treats the next result
            // as a first page.
            Data = null;
            _tobeAdd.Clear();

            MessageLabel.gameObject.SetActive(false);
            LoadingSprite.SetActive(true);
            PageControl.SetActive(false);

            PagePanel.Reset();

            LoadData();
        }

        public virtual void SetData(PanoramaData datas)
        {
            // The first-page branch also runs when the stored total was zero. A null or empty
            // result shows a message and returns without creating Data.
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
                // Replaces Data with an empty-item copy and registers it in the shared cache, so
                // the items added below are cached too.
                SaveGameData(datas);

                MessageLabel.gameObject.SetActive(false);
                PageControl.SetActive(true);

                PagePanel.Reset();
                PagePanel.SetTotalCount(datas.TotalNumber);
            }
            if (datas != null && datas.Items.Count > 0)
            {
                var results = new List<PanoramaItemData>();
                foreach (var gameItemData in datas.Items)
                {
                    // Drops items whose Id is already stored, so a repeated page adds nothing.
                    if (Data.Items.All(p => p.Id != gameItemData.Id))
                    {
                        results.Add(gameItemData);
                    }
                }
                if (results.Count > 0)
                {
                    _tobeAdd.AddRange(results);
                    SaveGameItems(datas.CurPageno, datas.IsEnd, results);

                    // Keeps fetching pages until the end flag is set or 60 items are stored. With
                    // 20-item pages, the third page brings the count to 60 and stops the chain. A
                    // page that adds nothing new also stops it.
                    if (!Data.IsEnd && Data.Items.Count < 60)
                    {
                        OnNotifyGetData();
                    }
                }
            }
        }

        protected virtual void SetInitStatus(List<PanoramaItemData> datas)
        {
            foreach (var data in datas)
            {
                // Unpaid payment items are marked NotBuy whatever their download state is.
                if (data.IsPayment && !data.IsPaied)
                {
                    data.Status = PanoramaItemStatus.NotBuy;
                }
                else
                {
                    if (CheckDownloadStatus(data))
                    {
                        data.Status = PanoramaItemStatus.Downloaded;
                    }
                    else
                    {
                        data.Status = PanoramaItemStatus.NotDownloaded;
                    }
                }
                data.Initialized = true;
            }
        }

        protected bool CheckDownloadStatus(PanoramaItemData data)
        {
            return Services.PanoramaServices.DownloadService.IsResourceDownloaded(data.Id, (int) data.Type, data.Title,
                       data.FileSuffix);
        }

        public void SetItemStatus(string id, PanoramaItemStatus status)
        {
            // Updates the cached listing, the current Data and any visible row. The cache entry
            // and Data are often the same object.
            if (AllDatas.ContainsKey(Index))
            {
                PanoramaData gameData = AllDatas[Index];
                if (gameData != null && gameData.Items != null)
                {
                    PanoramaItemData selFirstOrDefault = gameData.Items.FirstOrDefault(p => p.Id == id);
                    if (selFirstOrDefault != null)
                    {
                        selFirstOrDefault.Status = status;
                    }
                }
            }
            if (Data == null)
                return;
            PanoramaItemData firstOrDefault = Data.Items.FirstOrDefault(p => p.Id == id);
            if (firstOrDefault != null)
            {
                firstOrDefault.Status = status;
            }

            // Only rows showing the matching Id refresh their UI.
            foreach (PanoramaTableItemBase operatableItem in PagePanel.Items)
            {
                PanoramaTableItemBase item = operatableItem;
                var data = (PanoramaItemData) item.Data;
                if (data != null && data.Id == id)
                {
                    item.UpdateUiStatus();
                }
            }
        }

        private void OnNotifyGetData()
        {
            // Null Data counts as not ended, so the first page is still requested.
            bool isEnd = (Data != null && Data.IsEnd);

            if (!isEnd)
            {
                LoadData();
            }
        }

        protected virtual void OnPageChanged()
        {
        }

        public virtual void LoadData()
        {
            if (_loadMemoryData)
            {
                _loadMemoryData = false;
                PanoramaData obj = AllDatas[Index];
                if (obj != null && obj.ResourceType == ResourceType)
                {
                    // The entry is cleared and then rebuilt: SetData sees null Data and calls
                    // SaveGameData, which registers a fresh object, and every cached item is added
                    // again with its stored page number.
                    AllDatas[Index] = null;
                    // With autoRefresh on and no focus to restore, the cached listing is skipped
                    // and the code falls through to a network request.
                    if (!_autoRefresh || _setFocusStatus)
                    {
                        SetData(obj);
                        if (_setFocusStatus)
                        {
                            // Restores focus to the recorded global index; this happens only once
                            // per Initialize.
                            PagePanel.Focus(SelectedItemIndexes[Index], true);
                            _setFocusStatus = false;
                        }
                        return;
                    }
                }
            }
            StartCoroutine(DelayLoadData());
        }

        IEnumerator<WaitForSeconds> DelayLoadData()
        {
            yield return new WaitForSeconds(0.5f);
            // Requests page 1 with no data, otherwise the page after the last stored one.
            int pageIndex = Data == null ? 1 : Data.CurPageno + 1;
            bool result = Services.PanoramaServices.GameService.GetTableData(
                (int) ResourceType, Index, pageIndex
                );
            // A failed request is passed to SetData as an empty result. It shows the "no resource"
            // message only if nothing was loaded yet.
            if (!result)
            {
                SetData(new PanoramaData {ResourceType = ResourceType, Index = Index, TotalNumber = 0});
            }
        }

        public void ReportLog()
        {
            List<KeyValuePair<string, string>> extra = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("pagetype", PageType)
            };
            global::Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.ENTER_FUNCTION, extra);
        }

        protected void SaveGameData(PanoramaData gameData)
        {
            Data = new PanoramaData()
            {
                ResourceType = gameData.ResourceType,
                Index = gameData.Index,
                TotalNumber = gameData.TotalNumber,
                Items = new List<PanoramaItemData>()
            };
            if (AllDatas.ContainsKey(Index))
            {
                AllDatas[Index] = Data;
            }
            else
            {
                AllDatas.Add(Index, Data);
            }
        }

        protected void SaveGameItems(int pageIndex, bool isEnd, List<PanoramaItemData> itemDatas)
        {
            // A page number of zero means none was given, so the stored counter advances by one.
            if (pageIndex == 0)
            {
                Data.CurPageno++;
            }
            else
            {
                Data.CurPageno = pageIndex;
            }
            Data.IsEnd = isEnd;
            Data.Items.AddRange(itemDatas);
        }

        public static void ClearData()
        {
            // Clears the cache for all tabs, not just this panel's.
            AllDatas.Clear();
            SelectedItemIndexes.Clear();
        }

        protected virtual void OnBackClick()
        {
            // Clears the shared caches before loading the launcher scene, so no stale tab state
            // survives the scene change.
            ClearData();
            Application.LoadLevel("launcher");
        }
    }
}
