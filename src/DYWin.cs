/*
 * Resource list window. Awake wires the panel callbacks, SetListData fills the paged list and
 * refreshes download state, and choosing an item asks DYManager to open the view for its resource
 * type and then hides the list. Back moves focus to the title panel first and, if the title is
 * already selected, loads the launcher scene.
 */
using UnityEngine;
using static Services;
public class DYWin : OperatableWindow
{
	
	#region props
	public DYTitlePanel titlePanel;
	public DYContentPanel dyContentPanel;
	public PageControllerPanel pageControllerPanel;
	public BottomToolPanel bottomToolPanel;
	
	public GameObject NetMsgLableGo;
	
	private static DYWin ins;
	
	/// <summary>
	/// Static, so the focused index outlives this instance. It is written before the type check, so
	/// it is updated even for types that open nothing.
	/// </summary>
	public static int ContentItemIndex;
	
	
	#endregion
	
    #region public

    /// <summary>
	/// DYWin界面已经初始化，所以此方法过期，可继续GetIns().ShowDYWin()
	/// </summary>
	public static DYWin GetIns()
	{
		return ins;
	}

	#endregion

	#region private

	private void OnDestroy()
	{
		ins = null;
	}

	protected override void Awake()
	{
		base.Awake();
		ins = this;
		titlePanel.ItemSelected = OnTitleSelected;
		pageControllerPanel.ItemSelected = OnPageItemSelected;
		bottomToolPanel.OnBack = OnBottomSelected;
	}

	private void Update()
	{
        // Escape is polled here in addition to whatever back routing the base window provides.
        if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackButtonClick();
		}
	}
	
	/// <summary>
	/// 是否第一次加载，用来判断是否设置菜单栏状态
	/// </summary>
	/// <param name="bFirstShow"></param>
	public void ShowDYWin(bool bFirstShow)
	{
		// Callers pass true to reset focus to the title panel and false to keep the previous
		// selection.
		Show(true);
		ReportHelper.ReportListWinPV();
		if(null!=NetMsgLableGo && NetMsgLableGo.activeSelf)
		{
			NetMsgLableGo.SetActive(false);
		}
		
		// 第一次进入,是归零
		if(bFirstShow)
		{
			SetSelectedPanel(titlePanel);
		}
	}
	
	/// <summary>
	/// 检测下载状态
	/// </summary>
	private void CheckLocalDownloadState()
	{
		dyContentPanel.CheckDownloadState();
	}
	#endregion


	#region 继承

	/// <summary>
	/// 转移到标题操作
	/// </summary>
	private void OnBottomSelected()
	{
		OnBackButtonClick();
	}


	/// <summary>
	/// 转移到标题操作
	/// </summary>
	private void OnTitleSelected(OperatableItem item)
	{
		DYManager.GetIns().U2P_RequestListData(0);
	}

	private void OnPageItemSelected(OperatableItem item)
	{
		// Requires a focused item: reading Value from an empty int? throws
		// InvalidOperationException. The cast below also requires the item to be a DYTableItem.
		ContentItemIndex = pageControllerPanel.FocusedItemIndex.Value;

		DYTableItem resultItem = (DYTableItem)item;

		DYItemData data = resultItem.CurrentData;
		switch (data.res_type)
		{
            // These types return before Hide, so the list stays visible and focused.
            case DYResourceType.Game:
            case DYResourceType.PanoramaRoam:
                {
                    NDebug.v("DYWin.OnPageItemSelected", "游戏，漫游空实现");
                    return;
                }

            case DYResourceType.PanoramaPicture:
                {
                    DYManager.GetIns().PlayPanoImage(data);
                    break;
                }
            case DYResourceType.PanoramaVideo:
                {
                    DYManager.GetIns().ShowDYPanoramaDetailWin(this, data);
                    break;
                }
            case DYResourceType.LocalDownloadVideo:
                {
                    DYManager.GetIns().ShowDYLocalVideoDetailWin(this, data);
                    break;
                }
            case DYResourceType.OnlineVideo:
                {
                    DYManager.GetIns().ShowDYOnlineVideoDetailWin(this, data);
                    break;
                }
			// Unknown types still reach the deselect and Hide below.
			default:
				break;
		}
        //隐藏掉页面列表时会有焦点回归问题，所以判断注视优先，用法：去DYCommonItem中搜索DYManager.IsParentLayerTitle()
        if (PlayerData.HeadControl)
        {
            item.SetSelect(false);
        }
		// The list is hidden for the types that open another view.
		Hide(this);
	}
	public override void OnBackButtonClick()
	{
		NDebug.v("DYWIN.OnBackButtonClick", "DYWin返回键！");
		// Back is ignored while this window is not selected. With focus elsewhere, the first back
		// selects the title panel and a second one leaves to the launcher.
		if (!Selected)
		{
			return;
		}


		if (!titlePanel.Selected)
		{
			SetSelectedPanel(titlePanel);
			return;
		}

		Application.LoadLevel("launcher");
	}
	#endregion

	#region 传及界面数据
	/// <summary>
	/// 接收绑定列表数据
	/// </summary>
	/// <param name="dyData"></param>
	public void SetListData(DYData dyData)
    {
		// 挂载并显示数据
        dyContentPanel.dyData = dyData;
		// The page controller is reset before the total and items are set, so the previous list's
		// data does not mix with the new one.
		pageControllerPanel.Reset();
        pageControllerPanel.SetTotalCount(dyData.GetTotalNum());
        pageControllerPanel.AddData(dyData.GetItemList());

		// 检测下载状态，确定UI状态
		CheckLocalDownloadState();
		// 刷新下载的状态
		DYManager.GetIns().U2A_RequestStartDownload();
    }
    /// <summary>
    /// 进度回调
    /// </summary>
    /// <param name="data"></param>
    public void OnDownloadingCallback(DYDownloadData data)
		{
			dyContentPanel.UpdateDownloadingState(data);
    }

    public override void OnTelvafenInputConnectionChanged(bool connected)
    {
        if (!connected)
        {
            // On disconnect only the item at CurrentItemIndex is deselected, which requires that
            // index to be valid in Items.
            pageControllerPanel.Items[pageControllerPanel.CurrentItemIndex].SetSelect(false);
        }
    }
    #endregion
}
