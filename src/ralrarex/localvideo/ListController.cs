/*
 * Shows a list of PageItemBase rows built from an array of data, keeps one selected index, and
 * moves that selection with directional keys. AddItem destroys the old rows and creates one row
 * per datum stacked by grid.cellHeight. It points each row's click and select delegates back here,
 * shows the first maxItemCount rows and selects row 0. On vertical grids the up and down handlers
 * also slide a window of maxItemCount active rows, animating the grid with SpringPanel. On
 * horizontal grids the left and right handlers only move the selection. The EventDelegate lists
 * fire as the selection moves or reaches an end.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class ListController : WinBase
    {
        /// <summary>
        /// Template cloned once per datum in AddItem.
        /// </summary>
        public PageItemBase itemPrefab;
        public UIGrid grid;
        /// <summary>
        /// Counts rows built in the current AddItem pass; it is only used to name them item0, item1
        /// and so on.
        /// </summary>
        int itemCount = 0;
        /// <summary>
        /// Index recorded at the last click or SetSelectIndex call, apart from CurrentIndex, which
        /// follows every key press.
        /// </summary>
        public int CurrentItem;
        int _currentSelectIndex=0;
        /// <summary>
        /// First row of the visible window: rows posIndex to posIndex + maxItemCount - 1 are active
        /// and all others are deactivated. Only the vertical handlers, SetSelectIndex, AddItem and
        /// Clear change it.
        /// </summary>
        int posIndex = 0;
        public System.Action OnClickItemCallback;
        public int maxItemCount = 5;
        System.Collections.Generic.List<PageItemBase> listItems = new System.Collections.Generic.List<PageItemBase>();
        /// <summary>
        /// Hooks run by the direction handlers through EventDelegate.Execute; the End lists run
        /// when the selection is at, or has just reached, the first or last row. They are hidden
        /// from the Inspector, so they are filled from code.
        /// </summary>
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnLeftDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnRightDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnUpDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnDownDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnLeftEndDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnRightEndDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnUpEndDo = new System.Collections.Generic.List<EventDelegate>();
        [HideInInspector]
        public System.Collections.Generic.List<EventDelegate> OnDownEndDo = new System.Collections.Generic.List<EventDelegate>();

        public int CurrentIndex {
            get {
                return _currentSelectIndex;
            }
            set {
                _currentSelectIndex = value;
            }
        }

        // Use this for initialization
        void Start()
        {	
        }

        private bool IsUniform( Vector3 scale)
        {
            return Mathf.Approximately(scale.x, scale.y) && Mathf.Approximately(scale.x, scale.z);
        }

        private void SetPanel()
        {
            Transform b = this.transform;
            while (b != null && b.gameObject.GetComponent<UIRoot>() == null)
            {
                if (!IsUniform(b.localScale))
                {
                    b.localScale = Vector3.one;
                }
                b = b.parent;
            }
        }

        /// <summary>
        /// Replaces the whole list. A null array changes nothing, but an empty array still removes
        /// every row. Datum i becomes a row at y = -cellHeight * i, so with cellHeight 100 the
        /// third row sits at -200.
        /// </summary>
        public void AddItem(object[] datas)
        {
            if (datas == null) {
                return;
            }
            // Rows are deactivated before Destroy because Destroy only takes effect at the end of
            // the frame, and they would stay visible until then.
            for (int i = 0; i < listItems.Count; ++i) {
                listItems[i].gameObject.SetActive(false);
                GameObject.Destroy(listItems[i].gameObject);
            }
            listItems.Clear();
            itemCount = 0;
            // CurrentIndex is reset here, so a selection left from a longer list cannot point
            // past the end of the new one.
            CurrentIndex = 0;
            grid.transform.localPosition = Vector3.one;
            for (int i = 0; i < datas.Length; ++i) {
                object oItemData = datas [i];
                PageItemBase item = GameObject.Instantiate(itemPrefab);
                item.name = "item" + itemCount;
                item.transform.parent = grid.transform;
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                item.OnClickItem = OnClickItem;
                item.OnSelectItem = OnSelectItem;
                itemCount++;

                item.SetData(oItemData);

                listItems.Add(item);
                Vector3 vPos = new Vector3 (0, -grid.cellHeight * i, 0);
                item.transform.localPosition = vPos;
            }
            posIndex = 0;
            // Zeroing the spring target makes the next scroll start from the grid's real position,
            // because the scroll code treats a zero target as no scroll pending.
            SpringPanel scroll = grid.gameObject.GetComponent<SpringPanel>();
            if (scroll != null) {
                scroll.target = Vector3.zero;
            }

            // Same window rule as the scroll handlers with posIndex 0: only the first maxItemCount
            // rows stay active.
            for (int i = 0; i < listItems.Count; ++i) {
                if (i >= posIndex && i < posIndex + maxItemCount) {
                    listItems [i].gameObject.SetActive (true);
                } else {
                    listItems [i].gameObject.SetActive (false);
                }
            }
            if (listItems.Count > 0) {
                listItems [0].SetSelect (true);
            }
        }

        /// <summary>
        /// Called by a row, with its own reference, when it reports a selection change;
        /// deselections are ignored. The row at the old CurrentIndex loses its highlight before the
        /// index moves. A row that is no longer in the list gets -1 from IndexOf and is ignored.
        /// </summary>
        void OnSelectItem(bool isSelect, PageItemBase item)
        {
            if (isSelect) {
                int newIdx = listItems.IndexOf (item);
                if (newIdx < 0 || newIdx >= listItems.Count) {
                    return;
                }
                listItems [CurrentIndex].SetSelect (false);
                CurrentIndex = newIdx;
            }
        }

        /// <summary>
        /// Wired to every row's OnClickItem. It copies the current selection into CurrentItem
        /// before running the callback, so the callback can read it.
        /// </summary>
        void OnClickItem()
        {
            CurrentItem = CurrentIndex;
            if (OnClickItemCallback != null) {
                OnClickItemCallback ();
            }
        }


        public void DeleteItem(int index)
        {
            if (index < 0 || index >= listItems.Count) {
                return;
            }
        }

        /// <summary>
        /// Jumps straight to index, selects and clicks it, and when it lies outside the visible
        /// window scrolls so it becomes the last visible row, or the first window when above it.
        /// </summary>
        public void SetSelectIndex(int index)
        {
            if (index < 0 || index >= listItems.Count) {
                return;
            }
            // Unlike a click, this calls the row's SetClick hook and sets CurrentItem, but it does
            // not run OnClickItemCallback.
            listItems[CurrentIndex].SetSelect(false);
            CurrentIndex = index;
            listItems[CurrentIndex].SetSelect(true);
            listItems[index].SetClick();
            CurrentItem = index;
            if (CurrentIndex < posIndex || CurrentIndex >= posIndex + maxItemCount)
            {
                int prevPosIndex = posIndex;
                // Worked case with maxItemCount 5, posIndex 0 and index 7: posIndex becomes 3, the
                // grid springs up by 3 * cellHeight and rows 3 to 7 are shown. For index 2 with
                // posIndex 5 it becomes 0, and the offset of -5 * cellHeight moves the grid back
                // down.
                posIndex = Mathf.Max(0, CurrentIndex - maxItemCount + 1);
                Vector3 vOffsetPos = new Vector3(0, grid.cellHeight * (posIndex - prevPosIndex), 0);
                Vector3 vCurPos = grid.transform.localPosition;
                SpringPanel scroll = grid.gameObject.GetComponent<SpringPanel>();
                // A non-zero spring target means a scroll is still animating. Offsetting from that
                // target rather than from the position mid-flight keeps quick repeated moves from
                // losing distance.
                if (scroll != null && scroll.target != Vector3.zero)
                {
                    vCurPos = scroll.target;
                }
                SpringPanel.Begin(grid.gameObject, vCurPos + vOffsetPos, 8);

                for (int i = 0; i < listItems.Count; ++i)
                {
                    if (i >= posIndex && i < posIndex + maxItemCount)
                    {
                        listItems[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        listItems[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Destroys every row and resets the selection and the window. Unlike AddItem, it leaves
        /// the grid position and the spring target as they are.
        /// </summary>
        public void Clear()
        {
            CurrentIndex = 0;
            for (int i = 0; i < listItems.Count; ++i) {
                DestroyObject(listItems[i].gameObject);
            }
            listItems.Clear();
            posIndex = 0;
        }

        /// <summary>
        /// Returns the selected row's data through its GetData, or null when there are no rows.
        /// </summary>
        public object GetCurrentItem()
        {
            if (listItems.Count <= 0) {
                return null;
            }

            return listItems [CurrentIndex].GetData();
        }

        public bool CanNext() {
            if (CurrentIndex < listItems.Count - 1) {
                return true;
            }
            return false;
        }

        public bool CanPre() {
            if (CurrentIndex > 0) {
                return true;
            }
            return false;
        }

        public override void SetFocus(bool isFocus)
        {
            Debug.LogWarning("SetFocus " + isFocus + "  currentSelectIndex " + CurrentIndex);
            listItems [CurrentIndex].SetFocus (isFocus);
        }

        /// <summary>
        /// Works only on vertical grids: on a horizontal grid it returns false without acting,
        /// otherwise it returns true. OnDownDo runs on every press, even at the last row.
        /// OnDownEndDo runs whenever the selection is on the last row after the step, including the
        /// press that reaches it.
        /// </summary>
        public override bool OnDownButtonClick()
        {
            if (grid.arrangement == UIGrid.Arrangement.Horizontal)
            {
                return false;
            }

            EventDelegate.Execute(OnDownDo);
            if (CurrentIndex < listItems.Count - 1)
            {
                listItems[CurrentIndex].SetSelect(false);
                CurrentIndex++;
                listItems[CurrentIndex].SetSelect(true);
            }

            if (CurrentIndex >= listItems.Count - 1)
            {
                EventDelegate.Execute(OnDownEndDo);
            }

            // Scrolls one row once the selection passes the bottom of the window and more items
            // remain below it.
            if (CurrentIndex >= posIndex + maxItemCount && posIndex + maxItemCount < listItems.Count)
            {
                // Worked case with maxItemCount 5, 8 rows and posIndex 0: moving from row 4 to row
                // 5 gives 5 >= 5 and 5 < 8, so posIndex becomes 1, the grid springs up one
                // cellHeight and rows 1 to 5 become active.
                posIndex ++;
                Vector3 vOffsetPos = new Vector3(0, grid.cellHeight, 0);
                Vector3 vCurPos = grid.transform.localPosition;
                SpringPanel scroll = grid.gameObject.GetComponent<SpringPanel>();
                if (scroll != null && scroll.target != Vector3.zero)
                {
                    vCurPos = scroll.target;
                }
                SpringPanel.Begin(grid.gameObject, vCurPos + vOffsetPos, 8);

                for (int i = 0; i < listItems.Count ; ++i)
                {
                    if (i >= posIndex && i < posIndex + maxItemCount)
                    {
                        listItems[i].gameObject.SetActive(true);
                    }
                    else {
                        listItems[i].gameObject.SetActive(false);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Mirrors the down handler: OnUpDo runs on every vertical press, and OnUpEndDo runs
        /// whenever the selection ends on row 0.
        /// </summary>
        public override bool OnUpButtonClick()
        {
            if( grid.arrangement == UIGrid.Arrangement.Horizontal )
            {
                return false;
            }

            EventDelegate.Execute(OnUpDo);
            if (CurrentIndex  > 0)
            {
                listItems[CurrentIndex].SetSelect(false);
                CurrentIndex--;
                listItems[CurrentIndex].SetSelect(true);
            }

            if (CurrentIndex <= 0)
            {
                EventDelegate.Execute(OnUpEndDo);
            }

            // The test reduces to CurrentIndex < posIndex. For example, posIndex 3 with the
            // selection moving to 2 gives 3 + 5 - 2 = 6 > 5, so posIndex drops to 2 and the grid
            // springs down one cellHeight.
            if (posIndex + maxItemCount - CurrentIndex > maxItemCount)
            {
                posIndex--;
                Vector3 vOffsetPos = new Vector3(0, grid.cellHeight, 0);
                Vector3 vCurPos = grid.transform.localPosition;
                SpringPanel scroll = grid.gameObject.GetComponent<SpringPanel>();
                if (scroll != null && scroll.target != Vector3.zero)
                {
                    vCurPos = scroll.target;
                }
                SpringPanel.Begin(grid.gameObject, vCurPos - vOffsetPos, 8);

                for (int i = 0; i < listItems.Count; ++i)
                {
                    if (i >= posIndex && i < posIndex + maxItemCount)
                    {
                        listItems[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        listItems[i].gameObject.SetActive(false);
                    }
                }
            }
            return true;
        }
		
        /// <summary>
        /// Works only on horizontal grids and returns false on vertical ones; no window or scroll
        /// is updated here. At the last row nothing moves and only OnRightEndDo runs. Otherwise the
        /// selection steps right and OnRightDo runs after the move, whereas the vertical handlers
        /// run their hook before it.
        /// </summary>
        public override bool OnRightButtonClick()
        {
            if( grid.arrangement != UIGrid.Arrangement.Horizontal )
            {
                return false;
            }

            if (CurrentIndex < listItems.Count - 1)
            {
                listItems[CurrentIndex].SetSelect(false);
                CurrentIndex++;
                listItems[CurrentIndex].SetSelect(true);
            }
            else
            {
                EventDelegate.Execute(OnRightEndDo);
                return true;
            }
            EventDelegate.Execute(OnRightDo);
            return true;
        }

        /// <summary>
        /// Like the right handler but toward row 0: OnLeftEndDo runs at the first row, and OnLeftDo
        /// runs after a successful step.
        /// </summary>
        public override bool OnLeftButtonClick()
        {

            if( grid.arrangement != UIGrid.Arrangement.Horizontal )
            {
                return false;
            }
            if (CurrentIndex > 0)
            {
                listItems[CurrentIndex].SetSelect(false);
                CurrentIndex--;
                listItems[CurrentIndex].SetSelect(true);
            }
            else
            {
                EventDelegate.Execute(OnLeftEndDo);
                return true;
            }
            EventDelegate.Execute(OnLeftDo);
            return true;
        }
    }
}
