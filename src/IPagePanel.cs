using System.Collections.Generic;

public interface IPagePanel
{
	/// <summary>
	/// Paged list contract: the total count can be larger than the number of items loaded so far.
	/// </summary>
	int TotalItemCount { get; }
	int CurrentPageIndex { get; }
	int PageCount { get; }
	bool IsFirstPage { get; }
	bool IsLastPage { get; }
	/// <summary>
	/// Null when no item is selected.
	/// </summary>
	int? SelectedItemGlobalIndex { get; set; }

    /// <summary>
    /// 重置
    /// </summary>
    void Reset();
    /// <summary>
    /// 设置总数
    /// </summary>
    /// <param name="count"></param>
	void SetTotalCount(int count);
    /// <summary>
    /// 添加数据
    /// </summary>
    /// <param name="data"></param>
	void AddData(List<object> data);
    /// <summary>
    /// 下一页
    /// </summary>
	void GotoNextPage();
    /// <summary>
    /// 上一页
    /// </summary>
	void GotoPreviousPage();
	/// <summary>
	/// 按下左键处理
	/// </summary>
	void OnLeftButtonClick();
	/// <summary>
	/// 按下右键处理
	/// </summary>
	void OnRightButtonClick();

    /// <summary>
    /// 高亮
    /// </summary>
    /// <param name="index"></param>
    /// <param name="checkSelect"></param>
	void Focus(int index,bool checkSelect = false);
}
