/*
 * Lets a list of online items be paged and driven by directional buttons by wrapping a paging
 * panel and a second control, PageControl. Awake hooks the paging panel's page-change,
 * item-selected, right-panel and data-request events to this class. Page changes and data requests
 * are passed on through this class's own actions, and the global index of a selected item is
 * recorded. SetTotalCount, Reset and AddData forward data to the paging panel. Button presses go
 * to the paging panel while it is selected and otherwise to PageControl.
 */
using System.Collections.Generic;

public class OnlineVideoPageManager : OperatablePanel
{
    public PageControllerPanel PagePanel;
	public  System.Action PageChanged;
	public System.Action NotifyGetData;
	public OperatablePanel PageControl;
	
	public int TotalItemCount { get; private set; }
	
	/// <summary>
	/// Reads through to the paging panel; the setter has an empty body, so the index only changes
	/// inside PagePanel.
	/// </summary>
	public int CurrentPageIndex
	{
		get { return PagePanel.CurrentPageIndex; }
		private set { }
	}
	
	public int PageCount
	{
		get { return PagePanel.PageCount; }
	}
	
	public bool IsFirstPage
	{
		get { return this.CurrentPageIndex == 0; }
	}
	
	/// <summary>
	/// With PageCount 0 this compares against -1, so a current index of 0 gives IsFirstPage true
	/// and IsLastPage false.
	/// </summary>
	public bool IsLastPage
	{
		get { return this.CurrentPageIndex == this.PageCount - 1; }
	}
	
	public int? SelectedItemGlobalIndex { get; set; }
	
	private UnityEngine.Transform _transform;
	
	protected override void Awake()
	{
        base.Awake();
		_transform = transform;
		// PageChanged is added with +=, while the other three hooks are assigned and so replace
		// whatever PagePanel held.
		PagePanel.PageChanged += OnPagePanelPageChanged;
		PagePanel.ItemSelected = OnItemSelected;
		PagePanel.SelectRightPanelCall = OnSelectRightPanel;
		PagePanel.NotifyGetData = OnNotifyGetData;
	}
	
	private void OnNotifyGetData()
	{
		if(NotifyGetData != null)
		{
			NotifyGetData();
		}
	}
	
	protected void OnSelectRightPanel(){
		PagePanel.SetSelected(false);
		PageControl.SetSelected(true);
	}
	
	protected override void OnItemSelected(OperatableItem operatableItem)
	{
        base.OnItemSelected(operatableItem);
		// The cast needs the selected item to be a PageItem, or it throws InvalidCastException.
		SelectedItemGlobalIndex = ((PageItem)operatableItem).GlobalIndex;
	}
	
	protected void OnPagePanelPageChanged()
	{
        if(PageChanged != null)
        {
            PageChanged();
        }
	}
	
	public void SetTotalCount(int count)
	{
		PagePanel.SetTotalCount(count);
	}
	
	public void Reset()
	{
		PagePanel.SetTotalCount(0);
		PagePanel.InitData(new List<object>());
	}
	
	public void AddData(List<object> data)
	{
		PagePanel.AddData(data);
	}
	
	public void GotoNextPage()
	{
		PagePanel.GotoNextPage();
	}
	
	public void GotoPreviousPage()
	{
		PagePanel.GotoPreviousPage();
	}
	
	public override void SetSelected (bool bFlag)
	{
		base.SetSelected(bFlag);
		PagePanel.SetSelected(bFlag);
	}
	
	public override void OnDownButtonClick ()
	{
		if(PagePanel.Selected){
			PagePanel.OnDownButtonClick();
		}else{
			PageControl.OnDownButtonClick();
		}
	}	
	
	public override void OnUpButtonClick ()
	{
		if(PagePanel.Selected){
			PagePanel.OnUpButtonClick();
		}else{
			PageControl.OnUpButtonClick();
		}
	}
	
	public override void OnOkButtonClick ()
	{
		if(PagePanel.Selected){
			PagePanel.OnOkButtonClick();
		}else
		{
			PageControl.OnOkButtonClick();
		}
	}
	
	public override void OnLeftButtonClick ()
	{
		if(PagePanel.Selected){
			PagePanel.OnLeftButtonClick();
		}else
		{
			PageControl.OnLeftButtonClick();
		}
	}
	
	public override void OnRightButtonClick ()
	{
		if(PagePanel.Selected){
			PagePanel.OnRightButtonClick();
		}else
		{
			PageControl.OnRightButtonClick();
		}
	}
}
