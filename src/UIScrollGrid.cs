/*
 * A grid that shows a long list while keeping objects only for a window of lines around the
 * current line, creating them through a caller callback and releasing them to the "GridItem" pool
 * or destroying them. InitGrid stores the callback and counts, resets the position and loads the
 * first window. Paging and Focus then move the grid's transform by whole cells, update
 * CurrentLineIndex, reload through LoadPageItem and call ScrollTweenFinished, which raises
 * PageChanged and hides buffered objects off the visible page. objectList maps global index to
 * object and is shared by loading, hiding and lookup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;


public class UIScrollGrid : UIGrid
{
    #region 事件
    public Action PageChanged;
    /// <summary>
    /// 物体出初始化
    /// </summary>
    /// <param name="data">初始所需数据</param>
    /// <param name="index">初始位置</param>
    /// <returns></returns>
    public delegate Transform InitObject(object data, int index);

    /// <summary>
    /// 删除物体
    /// </summary>
    /// <param name="data"></param>
    /// <param name="index"></param>
    public delegate void DestoryObject(Transform data, int index);

    /// <summary>
    /// Called with each object and its index just before it is despawned to the pool; it is not
    /// called when an object is destroyed instead.
    /// </summary>
    public DestoryObject DestoryCallBack;
    #endregion
    #region 变量
    public enum ScrollType
    {
        Line,
        Page,
        Vertical,
        Head,
        Free,
    } 

    public int TotalItemCount
    {
        get;
        protected set;
    }

    public int PageCount
    {
        get; protected set;
    }

    /// <summary>
    /// Ceiling of TotalItemCount over maxPerLine, set by InitGrid.
    /// </summary>
    public int TotalLineNum;

    /// <summary>
    /// 当前行位置
    /// </summary>
    public int CurrentLineIndex
    {
        get;
        protected set;
    }
    /// <summary>
    /// 当前显示第一个物体的index
    /// </summary>
    public int CurrentStartItem
    {
        get { return CurrentLineIndex*maxPerLine; }
    }

    public int CurrPageNum
    {
        get { return Mathf.CeilToInt((CurrentLineIndex * maxPerLine * 1.0f) / PageShowNum);}
    }
	
	/// <summary>
    /// 坐标动画所需执行的时间
    /// </summary>
    public float UnitTweenTime = 0.1f;
    
    /// <summary>
    /// 每页显示个数
    /// </summary>
    public int PageShowNum = 10;

    /// <summary>
    /// 翻页时，预取个数，默认为1
    /// </summary>
    public int PreLoadPage = 1;

    /// <summary>
    /// 是否使用对象池
    /// </summary>
	public bool UsePool = true;
	
    /// <summary>
    /// 已创建的对象记录
    /// </summary>
    protected Dictionary<int, Transform> objectList;
	
    //传递物体初始化回调方法
    protected InitObject InitObjectCallBack;

    public UIPanel ParentPanel
    {
        get
        {
            if (mPanel == null)
            {
                mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
            }
            return mPanel;
        }
    }
    protected TweenPosition tweenPosition;
    /// <summary>
    /// 是否处于移动状态
    /// </summary>
    public bool IsScroll { get; protected set; }

    private Vector3 orgPosition;
    public ScrollType scrollType;
    /// <summary>
    /// Can hold fewer entries than TotalItemCount when InitGrid is given only a count; missing
    /// indexes give the callback null data.
    /// </summary>
    protected readonly List<object> dataList = new List<object>();

    public int DataCount
    {
        get { return dataList != null ? dataList.Count : 0; }
    }
    #endregion

    protected virtual void Start()
    {
        if (tweenPosition == null)
        {
            tweenPosition = transform.GetComponent<TweenPosition>();
        }
        tweenPosition.AddOnFinished(ScrollTweenFinished);
    }

    [ContextMenu("Execute")]
    public override void Reposition()
    {
        if (CurrentLineIndex != 0)
        {
            if (arrangement == Arrangement.Horizontal)
            {
                HorizontalMoveByLine(-(CurrentLineIndex + 1), false);
            }
            else if (arrangement == Arrangement.Vertical)
            {
                VerticalMoveByLine(-(CurrentLineIndex + 1), true);
            }
            CurrentLineIndex = 0;
        }
        else
        {
            StartCoroutine(AsynReposition());
        }
    }

    IEnumerator AsynReposition()
    {
        yield return null;
        base.Reposition();
    }
    /// <summary>
    /// 初始化背包格子
    /// </summary>
    /// <param name="datas">数据</param>
    /// <param name="initObjectCallBack">物体初始化回调方法</param>
	public void InitGrid(List<object> datas, InitObject initObjectCallBack)
	{
	    ClearAllChild();
	    dataList.AddRange(datas);
        
		//重新布局
		InitGrid(initObjectCallBack, datas.Count);
	}

    public void InitGrid(InitObject initObjectCallBack, int totalCount)
    {
        objectList = objectList != null ? objectList : new Dictionary<int, Transform>();
        InitObjectCallBack = initObjectCallBack;
        TotalItemCount = totalCount;
        // For example 23 items, 10 per page and 5 per line give 3 pages and 5 lines.
        PageCount = Mathf.CeilToInt((TotalItemCount * 1.0f) / PageShowNum);
        TotalLineNum = Mathf.CeilToInt((TotalItemCount * 1.0f) / maxPerLine);

        // Reposition needs the old CurrentLineIndex to undo the scroll, so the line is reset only
        // after it.
        Reposition();

        CurrentLineIndex = 0;
        LoadPageItem();
        // 全部置为可视状态
        ScrollTweenFinished();
    }

    /// <summary>
    /// 增加grid 上的数据
    /// </summary>
    /// <param name="newData"></param>
	public void AddGridData(List<object> newData)
	{
        // Only appends data; objects already created keep what they got, and new entries reach
        // only objects created later.
        dataList.AddRange(newData);
	}

    public void AlignPanel()
    {
        if (mPanel == null)
        {
            mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        }
        transform.localPosition = Vector3.zero;
        if (keepWithinPanel)
        {
            // 上下限边界检测
            ConstrainWithinPanel();
        }
        CurrentLineIndex = 0;
    }
	
	/// <summary>
	/// 对齐位置列表刷新
	/// </summary>
	public void AlignItem()
    {
        if (mPanel == null)
        {
            mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        }
        ResetPosition(GetChildList());
    }

    /// <summary>
    /// 删除子节点数据子
    /// </summary>
    /// <param name="removeList"></param>
    public void RemoveChilds(List<object> removeList)
	{
        foreach (var data in removeList)
        {
            if (dataList.Contains(data))
            {
                // Removes the first equal entry for each requested item; items not present are
                // skipped.
                dataList.Remove(data);
            }
        }
	    // A copy is passed because InitGrid clears dataList before adding the given list, which
	    // would empty dataList itself.
	    List<object> newData = new List<object>();
        newData.AddRange(dataList);
        InitGrid(newData, InitObjectCallBack);
    }
	
    #region 翻页与滑动方法

    /// <summary>
    /// 面板向上移动一页
    /// </summary>
    public void PreviousPage()
    {
        if (PageCount <= 1)
        {
            return;
        }
        if (scrollType == ScrollType.Line)
        {
            PreviousLine(-1);
        }
        else
        {
            // Page mode moves by the lines on one page, e.g. 10 per page and 5 per line is 2
            // lines; Line mode moves by one.
            PreviousLine(-PageShowNum/maxPerLine);
        }
    }

    /// <summary>
    /// 面板向上移动一行或多行
    /// </summary>
    public void PreviousLine(int line = -1)
    {
        if (IsScroll)
        {
            return;
        }
        if (PageCount <= 1)
        {
            return;
        }
        if (arrangement == Arrangement.Horizontal)
        {
            HorizontalMoveByLine(line);
        }
        else if (arrangement == Arrangement.Vertical)
        {
            VerticalMoveByLine(line);
        }
    }

    /// <summary>
    /// 面板向下移动一页
    /// </summary>
    public void NextPage()
    {
        if (PageCount <= 1)
        {
            return;
        }
        if (scrollType == ScrollType.Line)
        {
            NextLine(1);
        }
        else
        {
            NextLine(PageShowNum/maxPerLine);
        }
    }
    /// <summary>
    /// 面板向下移动一行或多行
    /// </summary>
    public void NextLine(int line = 1)
    {
        if (PageCount <= 1)
        {
            return;
        }
        if (IsScroll)
        {
            return;
        }
        if (arrangement == Arrangement.Horizontal)
        {
            HorizontalMoveByLine(line);
        }
        else if (arrangement == Arrangement.Vertical)
        {
            VerticalMoveByLine(line);
        }
    }
    /// <summary>
    /// 横向，根据行的数量，向下移动
    /// </summary>
    /// <param name="perLineNum">行数</param>
    /// <param name="isTween">是否有Tween动画</param>
    protected virtual void HorizontalMoveByLine(int perLineNum,bool isTween = true)
    {
        int targetLine = CurrentLineIndex + perLineNum;  //要移动到行数
        // The upper clamp limit subtracts the visible line count, so the last full page stays in
        // view.
        targetLine = Mathf.Clamp(targetLine, 0, Mathf.Max(0, TotalLineNum - PageShowNum/maxPerLine));
        //移动格子
        Vector3 dir = new Vector3(0, cellHeight * (targetLine - CurrentLineIndex));
		// With isTween the move is still applied at once and the finish step runs in this call, so
		// IsScroll is true only during it; otherwise only the transform moves and CurrentLineIndex
		// and objects are left to the caller.
		if(isTween)
		{
			IsScroll = true;
			CurrentLineIndex = targetLine;
			LoadPageItem();
            transform.localPosition += dir;
			ScrollTweenFinished();
		} else
		{
			transform.localPosition += dir;
		}
    }

    /// <summary>
    /// 纵向，根据行的数量，左右移动
    /// </summary>
    /// <param name="perLineNum">行数</param>
    /// <param name="isTween">是否有Tween动画</param>
    protected virtual void VerticalMoveByLine(int perLineNum, bool isTween = true)
    {
        int targetLine = CurrentLineIndex + perLineNum; //要移动到行数
        // Vertical grids fill columns, so a line is a column of width cellWidth, and in the
        // isTween branch the grid moves left by that width per line.
        targetLine = Mathf.Clamp(targetLine, 0, Mathf.Max(TotalLineNum - PageShowNum/maxPerLine, 0));
        //移动格子
        Vector3 dir = new Vector3(cellWidth * (targetLine - CurrentLineIndex), 0);
		if(isTween)
		{
			IsScroll = true;
			CurrentLineIndex = targetLine;
			LoadPageItem();
            transform.localPosition -= dir;
			ScrollTweenFinished();
		} else
		{
			transform.localPosition += dir;
		}
    }
	
	public void Focus(int index)
	{
		// Indexes on the first line keep the current line and only reload; beyond it the line is
		// index / maxPerLine, capped at the last start line, e.g. index 27 with 5 per line, 10 per
		// page and 6 lines gives 5, capped to 4.
		if(index >= this.maxPerLine)
		{
			int num = index/maxPerLine;
			num = Mathf.Max(0, num > TotalLineNum - PageShowNum/maxPerLine ? TotalLineNum - PageShowNum/maxPerLine : num);
			
			if(arrangement == Arrangement.Horizontal)
			{
				this.transform.localPosition += new Vector3(0, (num - CurrentLineIndex) * cellHeight, 0);
			} else if(arrangement == Arrangement.Vertical)
			{
				this.transform.localPosition -= new Vector3((num - CurrentLineIndex) * cellWidth, 0, 0);
			}
			CurrentLineIndex = num;
		}
		
		LoadPageItem();
		ScrollTweenFinished();
	}
    #endregion
    #region Item的动态加载和删除

    /// <summary>
    /// 加载当前页的物品
    /// </summary>
    protected virtual void LoadPageItem()
    {
        // The callback is set only by InitGrid, which also creates objectList, so nothing loads
        // before InitGrid.
        if (InitObjectCallBack == null)
        {
            return;
        }
        int beginLineIndex = Mathf.Max(0, CurrentLineIndex - ((PageShowNum/maxPerLine)));
        int endLineIndex = Mathf.Min(CurrentLineIndex + ((PageShowNum/maxPerLine)*2), TotalLineNum);

        int beginIndex = beginLineIndex*maxPerLine;
        int endIndex = Mathf.Min((endLineIndex*maxPerLine - 1), TotalItemCount - 1);
        for (int i = beginIndex; i <= endIndex; i++)
        {
            // Existing objects are reactivated and repositioned; a null entry is left alone.
            if (objectList.ContainsKey(i))
            {
                if (objectList[i] != null)
                {
                    ObjectUtil.UpdateActive2Object(objectList[i].gameObject, true);
                    AddChildByDynamic(objectList[i], i);
                }
            }
            else
            {
                //向外部提供加载方法
                object data = (i < dataList.Count) ? dataList[i] : null;
                // Indexes beyond dataList pass null data, and the returned transform is used
                // directly.
                Transform tran = InitObjectCallBack(data, i);
                ObjectUtil.UpdateActive2Object(tran.gameObject, true);
                objectList.Add(i, tran);
                AddChildByDynamic(tran, i);
            }
        }

        //判断是否需要卸载
        var keyList = new List<int>();
        // Out-of-window objects are released here, but their keys are removed afterwards because a
        // dictionary cannot change while it is enumerated.
        foreach (var item in objectList)
        {
            if (item.Value == null)
            {
                continue;
            }
            if (item.Key < beginIndex || item.Key > endIndex)
            {
                keyList.Add(item.Key);
                // The pool is used only with UsePool set and a registered pool named GridItem;
                // otherwise the object is destroyed.
                if (UsePool && PathologicalGames.PoolManager.Pools.ContainsKey("GridItem"))
                {
                    if (DestoryCallBack != null)
                    {
                        DestoryCallBack(item.Value, item.Key);
                    }
					PathologicalGames.PoolManager.Pools["GridItem"].Despawn(item.Value);
				} else
				{
                	Destroy(item.Value.gameObject);
				}
            }
            else
            {
                // In-window objects are activated here only on the visible page; HidePreItem sets
                // the rest.
                if (item.Key >= CurrentLineIndex * maxPerLine
                    && item.Key < (CurrentLineIndex + (PageShowNum / maxPerLine)) * maxPerLine)
                {
                    ObjectUtil.UpdateActive2Object(item.Value.gameObject, true);
                }
            }
        }
        foreach (var item in keyList)
        {
            objectList.Remove(item);
        }
        keyList.Clear();
    }

    /// <summary>
    /// 根据数据动态加物体
    /// </summary>
    /// <param name="tran"> 物体</param>
    /// <param name="index">添加的顺序</param>
    public virtual void AddChildByDynamic(Transform tran, int index)
    {
        tran.parent = transform;
        tran.localRotation = Quaternion.identity;
        tran.localScale = Vector3.one;
        tran.gameObject.layer = gameObject.layer;
        //重新布局
        float posOffsetX, posOffsetY;
        if (arrangement == UIGrid.Arrangement.Horizontal)
        {
            // Horizontally the row is index / maxPerLine and the column index % maxPerLine, e.g.
            // index 7 with 5 per line sits at x = 2 * cellWidth, y = -cellHeight; vertically the
            // position within a column runs down y by cellHeight and the column runs along x by
            // cellWidth.
            posOffsetX = cellHeight * (Mathf.Ceil((index + 1)/(float) maxPerLine) - 1);
            posOffsetY = (index % maxPerLine) * cellWidth;
        }
        else
        {
            posOffsetX = (index % maxPerLine) * cellHeight;
            posOffsetY = (Mathf.Ceil((index + 1)/(float) maxPerLine) - 1) * cellWidth;
        }
        tran.localPosition = new Vector3(posOffsetY, -posOffsetX, 0);
        // The name is set on every placement, so a reused object takes its new index.
        tran.gameObject.name = "item" + index;
    }
    /// <summary>
    /// 清理节点
    /// </summary>
	public void ClearAllChild()
	{
	    // Clears data and the index map and sets the count to 0; with the pool, only children it
	    // spawned are despawned.
	    dataList.Clear();
        if (objectList != null)
        {
            objectList.Clear();
        }
	    int childCount = transform.childCount;
	    for (int i = childCount - 1; i >= 0; i--)
        {
	        if (UsePool && PathologicalGames.PoolManager.Pools.ContainsKey("GridItem"))
	        {
	            Transform child = transform.GetChild(i);
                if (PathologicalGames.PoolManager.Pools["GridItem"].IsSpawned(child))
                {
                    PoolManager.Pools["GridItem"].Despawn(child);
	            }
	        }
	        else
	        {
                Transform child =transform.GetChild(0);
	            NGUITools.Destroy(child);
	        }
	    }
        TotalItemCount = 0;
	}
	
	/// <summary>
    /// 在指定位置插入子节点，按排序顺序插入
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="index"></param>
	public void InsertChildByDynamic(Transform tran, int index)
	{
	    DebugHelper.LogError("尚未实现"); 
	}
    /// <summary>
    /// 删除指定节点
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="index"></param>
    public void RemoveChildByDynamic(Transform tran, int index)
	{
        DebugHelper.LogError("尚未实现");
	}
	
    /// <summary>
    /// 获取指定数数据的index
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
	public int GetIndexByData(object data)
	{
        if (dataList == null)
        {
            return -1;
        }
        return dataList.IndexOf(data);
	}

    public T GetChildByIndex<T>(int index) where T : Component
    {
        // Only indexes inside the current load window have an object.
        if (objectList == null)
        {
            return null;
        }
        if (objectList.ContainsKey(index))
        {
            return objectList[index].GetComponent<T>();
        }
        return null;
    }

    #endregion
	/// <summary>
    /// TweenPosition结束后，重置满足条件的坐标
    /// </summary>
    private void ScrollTweenFinished()
    {
        // IsScroll is cleared before PageChanged so handlers can start another move.
        IsScroll = false;
        if (PageChanged != null)
        {
            PageChanged();
        }
        ///隐藏不需要显示的子节点
        HidePreItem(); 
    }

    protected void HidePreItem()
    {
        int endLineIndex = Mathf.Min(CurrentLineIndex + PageShowNum / maxPerLine, TotalLineNum);
        int sIndex = CurrentLineIndex * maxPerLine;
        int eIndex = Mathf.Min((endLineIndex * maxPerLine) - 1, TotalItemCount - 1);

        int beginLineIndex = Mathf.Max(0, CurrentLineIndex - (PageShowNum / maxPerLine));
        int endBeginLineIndex = Mathf.Min(CurrentLineIndex + (PageShowNum / maxPerLine) * 2, TotalLineNum);

        int beginIndex = beginLineIndex * maxPerLine;
        int endIndex = Mathf.Min((endBeginLineIndex * maxPerLine) - 1, TotalItemCount - 1);

        // Before InitGrid creates objectList there is nothing to hide.
        if (objectList == null)
            return;
        foreach (var item in objectList)
        {
            if (item.Value == null)
            {
                continue;
            }
            if ((item.Key < sIndex && item.Key >= beginIndex) || (item.Key > eIndex && item.Key <= endIndex))
            {
                ObjectUtil.UpdateActive2Object(item.Value.gameObject, false);
                continue;
            }else
            {
                ObjectUtil.UpdateActive2Object(item.Value.gameObject, true);
            }
        }
    }
}
