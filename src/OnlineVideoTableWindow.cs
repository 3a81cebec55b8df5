/*
 * Drives the online video list screen, which has a title bar of categories, an optional menu bar,
 * a paged video grid with an optional joint first page, and a voice search panel. Choosing a title
 * in OnTitleSelected resets the grid, records CurrentType and TitleType, and asks the video
 * service for data. Results arrive later through GetOnlineVideoCallback or GetVoiceSearchVideo,
 * which fill the page panel. SetOnlineVideoNumberCallback applies the total count and the empty or
 * error message. ResetTitlesNextPanel has to run after any panel is shown or hidden so that
 * navigation between the title, menu and grid panels follows what is visible. Selecting a video
 * logs a click, then opens the detail window or starts playback depending on the item type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using ralrarex.onlinevideo;

public class OnlineVideoTableWindow : OnlineVideoWindow
{
	/// <summary>
	/// CurrentType is the mode the grid is shown in, and SetSelectMod can set it to VoiceSearch.
	/// TitleType stays on the last category title picked and is what data requests and response
	/// matching use. Both are null until a title is first selected.
	/// </summary>
	public OnlineVideoTitleType? CurrentType { get; private set; }

	public OnlineVideoTitleType? TitleType { get; private set; }

	public OnlineVideoTitlePanel TitlePanel;

	public JointPageControllerPanel PagePanel;

	public HorizontalPanel TitleMenuPanel;

	public GameObject LoadingSprite;

	public UILabel MessageLabel;

	public OVVoiceSearchPanel VoiceSearchPanel;

	public OLPageManager pageMgr;

    public OnlineVideoSearchWindow FilterWindow;
	
	/// <summary>
	/// Videos already added to the grid, keyed by video id, so that later pages can skip
	/// duplicates; ResetVideoTable clears it.
	/// </summary>
	Dictionary<int, OnlineVideo> _datas = new Dictionary<int, OnlineVideo>();
	
	/// <summary>
	/// Set after a title selection and cleared again when the window is shown or list data arrives.
	/// </summary>
	private bool ClickedTitles = false;
	
 	public JointPagePanel[] FirstPageTf;

	public GameObject PartnerIcon;
	
	public GameObject PartnerNewIcon;
    
    /// <summary>
    /// Panel that held selection when the input connection dropped, so it can be reselected on
    /// reconnect.
    /// </summary>
    OperatablePanel LastLockSelect = null;

    protected override void Awake()
	{
		base.Awake();
        // Panel callbacks are wired once here, and the Android list callback set below is cleared
        // again in OnDestroy.
        TitlePanel.ItemSelected = OnTitleSelected;
        TitleMenuPanel.ItemSelected = OnTitleMenuSelected;
        PagePanel.PageChanged += OnPageChanged;
        PagePanel.NotifyGetData = NotifyGetData;
        PagePanel.ItemSelected = OnVideoSelected;
        PagePanel.ItemGotFocus = this.OnItemGotFocus;
        PagePanel.ItemLostFocus = this.OnItemLostFocus;
        PagePanel.SelectDownPanelCall += OnSelectDownPanelCall;
        PagePanel.JointItemSelect = OnJointVideoSelected;
		
		pageMgr.OnBackClick = this.OnBackButtonClick;

        CanDisabled = false;

 		OnlineVideoAndroidInterface.Instance.GetOnlineVideoCallback = GetOnlineVideoCallback;
        OnlineVideoAndroidInterface.Instance.VoiceSearchResultCallback = GetVoiceSearchVideo;
	}

    void OnSelectDownPanelCall()
    {
        var type = this.CurrentType;
        // In History mode with 50 or more items, moving down past the grid shows a tip that
        // history keeps only 50 entries.
        if (type == OnlineVideoTitleType.History && type != null && this.PagePanel.TotalItemCount >= 50) {
            UITipBar.Instance.ShowTip("历史记录只会保存50条观影记录哦~");
        }
    }

    void OnEnable()
    {
        OnPageChanged();
    }

    void OnDestroy()
    {
        // The interface instance may already be gone during teardown, so it is checked before the
        // callback is cleared.
        if (OnlineVideoAndroidInterface.Instance != null) {
 		    OnlineVideoAndroidInterface.Instance.GetOnlineVideoCallback = null;
        }
    }

	protected override void Start()
	{
		base.SetSelectedPanel(TitlePanel);
	}		

	public override void Show(bool withAnimation)
	{
		// Show clears ClickedTitles and relinks navigation. If no panel has selection yet, the
		// title bar gets it; otherwise the page view is logged again and, under head control, grid
		// focus is cleared.
		OnlineVideoManager.Instance.BottomPanelHavePage(true);
		ClickedTitles = false;
		base.Show(withAnimation);
		this.ResetTitlesNextPanel();
		
        if (this.CurrentPanel == null) {
		    SetSelectedPanel(TitlePanel);
        } else {
            ReportLog();
            if (PlayerData.HeadControl) {
                PagePanel.ClearAllFocus();
            }
        }
        
        // The new badge on the partner title stays until the partner area guide is finished, which
        // OnTitleSelected does on the first visit.
        PartnerNewIcon.SetActive(!PlayerData.IsGuideFinished(GuideType.OLPartnerArea));
	}

    public override void OnTelvafenInputConnectionChanged(bool connected)
    {
        // On reconnect the panel saved at disconnect is reselected, or the title bar if none was
        // saved; on disconnect the current panel is remembered and unselected.
        if(connected)
        {
            if (this.LastLockSelect != null) {
                this.LastLockSelect.SetSelected(true);
            } else {
                SetSelectedPanel(TitlePanel);
            }
        }
        else
        {
            OnlineVideoManager.Instance.BottomPanelHavePage(true);
            LastLockSelect = CurrentPanel;
            if(CurrentPanel)
                CurrentPanel.SetSelected(false);
        }
    }
		
	/// <summary>
	/// Changes only the display mode; TitleType, which data loading uses, is left as it was.
	/// </summary>
	public void SetSelectMod(OnlineVideoTitleType type)
	{
		CurrentType = type;
	}
	
	/// <summary>
	/// After playback in History mode, copies the new episode and progress into the grid item with
	/// the matching id and refreshes its history text. Under head control all focus is dropped
	/// first; otherwise the updated item is focused. A null history still clears that focus.
	/// </summary>
	public void UpdateShowBack(OnlineVideoPlayHistory history)
	{
		if (CurrentType == OnlineVideoTitleType.History) {
	        if (PlayerData.HeadControl) {
                foreach (var item in PagePanel.Items) {
                    var tableItem = (OnlineVideoTableItem)item;
                    if (tableItem.Focused) {
                        tableItem.LostFocus();
                    }
                }
            }
            if (history == null) return;
		    foreach (var item in PagePanel.Items) {
                var tableItem = (OnlineVideoTableItem)item;
                int id = tableItem.MovieId;
                if (history.Id == id) {
                    var temp = ((OnlineVideo)tableItem.Data);
                    temp.LastIndex = history.LastSetIndex;
                    temp.LastPlayTime = history.LastPlayProgress;
        	        if (!PlayerData.HeadControl) {
                        tableItem.GotFocus();
                    }
                    tableItem.UpdateHistoryInfo();			           
                }
			}
		}
	}
	
	/// <summary>
	/// Back works on three levels. Leaving voice search returns to the last category title and
	/// reloads it. Leaving any inner panel returns selection to the title bar. Back on the title
	/// bar itself loads the launcher scene.
	/// </summary>
	public override void OnBackButtonClick()
	{
 		if (!Selected) return;
        
		if (VoiceSearchPanel.gameObject.activeInHierarchy) {
            this.StopVoiceSearch();
            this.UpdateTitleSelect();
            this.ResetVideoTable(true);
            this.ResetTitlesNextPanel();
            this.SetSelectedPanel(TitlePanel);
            if (this.TitleType != null) {
                // BackToTitle returns the title item to reselect. Setting the mode to VoiceSearch
                // first makes CurrentType differ from that title's type, so OnTitleSelected treats
                // it as new and resets the grid. For example, with TitleType Movie, Movie !=
                // VoiceSearch gives hasNew true.
                var source = TitlePanel.BackToTitle((OnlineVideoTitleType)this.TitleType, true);
                if (source) {
                    SetSelectMod(OnlineVideoTitleType.VoiceSearch);
                    this.OnTitleSelected(source);
                }
            }
		} else if (!TitlePanel.Selected) {
            this.SetSelectedPanel(TitlePanel);
            if (this.CurrentType != null) {
                TitlePanel.BackToTitle((OnlineVideoTitleType)this.CurrentType, true);
            }
        } else {
		    Application.LoadLevel("launcher");
        }
	}

	public override void OnMenuButtonClick()
	{
		if (!Selected) return;
		base.OnMenuButtonClick();
		// Closes voice search the same way Back does, then opens the search window.
		if (VoiceSearchPanel.gameObject.activeInHierarchy) {
            this.StopVoiceSearch();
            this.UpdateTitleSelect();
            this.ResetVideoTable(true);
            this.ResetTitlesNextPanel();
            this.SetSelectedPanel(TitlePanel);
            if (this.TitleType != null) {
                var source = TitlePanel.BackToTitle((OnlineVideoTitleType)this.TitleType, false);
                if (source) {
                    SetSelectMod(OnlineVideoTitleType.VoiceSearch);
                    this.OnTitleSelected(source);
                }
            }
		}
        // The table's focus goes before the filter window takes the title bar into its own panels and unselects it.
        CurrentPanel.SetSelected(false);
        OnlineVideoManager.Instance.ShowSearchWindow();
	}

	public override void GotoPrevious()
	{
		if (!Selected) return;
		base.GotoPrevious();
		this.PagePanel.GotoPreviousPage();
	}
	
	public override void GotoNext()
	{
		if (!Selected) return;
		base.GotoNext();
		this.PagePanel.GotoNextPage();
	}

    /// <summary>
    /// The title bar's next panel is the first of these that applies: the filter window's category
    /// panel if the filter is selected, the visible menu bar, the visible voice search panel, then
    /// the grid if it has items, else null. The grid's previous panel is the menu bar when it is
    /// shown, else the title bar. The menu leads down to the grid only when the grid holds items.
    /// </summary>
    public void ResetTitlesNextPanel()
	{
		if (FilterWindow.Selected) {
			TitlePanel.NextPanel = FilterWindow.CategoryPanel;
		} else if (TitleMenuPanel.gameObject.activeInHierarchy) {
			TitlePanel.NextPanel = TitleMenuPanel;
		} else if(VoiceSearchPanel.gameObject.activeInHierarchy) {
			TitlePanel.NextPanel = this.VoiceSearchPanel;
		} else if (PagePanel.TotalItemCount > 0) {
			TitlePanel.NextPanel = PagePanel;
		} else {
			TitlePanel.NextPanel = null;
		}

		if (TitleMenuPanel.gameObject.activeInHierarchy) {
			this.PagePanel.PreviousPanel = TitleMenuPanel;
            if (this.PagePanel.TotalItemCount > 0) {
                TitleMenuPanel.NextPanel = this.PagePanel;
            } else {
                TitleMenuPanel.NextPanel = null;
            }
		} else {
			this.PagePanel.PreviousPanel = TitlePanel;
		}
	}
    
	public void StopVoiceSearch()
	{
		// Acts only while voice search is showing, and hands selection back to the title bar.
		if (this.VoiceSearchPanel.gameObject.activeInHierarchy) {
			this.VoiceSearchPanel.Hide();
			if (PagePanel.Selected) PagePanel.SetSelected(false);
			TitlePanel.SetSelected(true);
			this.ResetTitlesNextPanel();
		}
	}

    public override void StartVoiceSearch()
    {
        if (!Selected) return;
        // The voice search panel joins the panel list on first use so it can take selection. The
        // current panel is unselected so only voice search receives input.
        if (!Panels.Contains(VoiceSearchPanel)) Panels.Add(VoiceSearchPanel);
		if (CurrentPanel != null) CurrentPanel.SetSelected(false);
 		this.VoiceSearchPanel.Show();
    }
	
	public override void Delete()
	{
		if (!Selected) return;
		base.Delete();
		// Clears all history through the service and empties the grid without the loading sprite.
		// A zero count then shows the empty-history message.
		OLServices.OnlineVideoService.DeleteAllHisotries();
		this.ResetVideoTable(false);
        MessageLabel.gameObject.UpdateActive2Object(true);
		SetOnlineVideoNumberCallback(0);
	}

    /// <summary>
    /// Clears the dedupe map and the grid, and resets the filter window to the current title. With
    /// showLoading true, the loading sprite replaces the message label until a count arrives.
    /// </summary>
    public void ResetVideoTable(bool showLoading)
    {
		this._datas.Clear();
		PagePanel.Reset();
 		if (TitleType != null)
            FilterWindow.ResetTitleType((OnlineVideoTitleType)TitleType);
		if (showLoading) {
			LoadingSprite.SetActive(true);
			MessageLabel.gameObject.SetActive(false);
		}
    }

	private void ReportClickLog(string pageType, OnlineVideo ovInfo)
	{
        var infos = new List<KeyValuePair<string, string>> {
            new KeyValuePair<string, string>("pagetype", pageType),
        };
        // In Partner mode the click is logged as play, with singbar type 1 for item type 2 and 2
        // for any other item type. Other modes log a jump with the movie id and type id.
        if (CurrentType != null && CurrentType == OnlineVideoTitleType.Partner)
        {
            infos.Add(new KeyValuePair<string, string>("clicktype", "play"));
            infos.Add(new KeyValuePair<string, string>("singbarid", ovInfo.Id.ToString()));
            infos.Add(new KeyValuePair<string, string>("singbartypeid", (ovInfo.ItemType == 2 ? 1 : 2).ToString()));
            infos.Add(new KeyValuePair<string, string>("title", ovInfo.Name));
        } else {
            infos.Add(new KeyValuePair<string, string>("clicktype", "jump"));
            infos.Add(new KeyValuePair<string, string>("movieid", ovInfo.Id.ToString()));
            int typeId = ovInfo.TypeID;
            infos.Add(new KeyValuePair<string, string>("movietypeid", typeId.ToString()));
            infos.Add(new KeyValuePair<string, string>("title", ovInfo.Name));
        }
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.Click, infos);
	}

    /// <summary>
    /// Marks as selected only the title whose type equals TitleType. While voice search or the
    /// filter window is open, that title is also flagged for one reselect, so pressing it again
    /// fires its callback and returns to the category.
    /// </summary>
    public void UpdateTitleSelect()
    {
        foreach(OperatableItem item in TitlePanel.Items)
        {
            var titleItem = (OnlineVideoTitleItem)item;
            var titleType = titleItem.TitleType;
            if (titleType == TitleType) {
                titleItem.SetSelectState(true);
                if (VoiceSearchPanel.gameObject.activeInHierarchy || FilterWindow.Selected) {
                    titleItem.ChangeToReSelect();
                }
            } else {
                titleItem.SetSelectState(false);
            }
        }
    }

	void OnTitleMenuSelected(OperatableItem item)
	{
		var titleItem = (OnlineVideoTitleItem)item;
		var type = titleItem.TitleType;
		// Delete asks for confirmation before the manager's delete handler runs. Filter takes the
		// normal title path and then drops the menu bar's selection.
		switch (type) {
            case OnlineVideoTitleType.Delete:
                TipsPanel.Instance.Show("是否删除历史记录", OnlineVideoManager.Instance.OnDeleteToolItemClick);
             break;
            case OnlineVideoTitleType.Filter:
                this.OnTitleSelected(item);
                TitleMenuPanel.SetSelected(false);
            break;
		}
	}
	
	/// <summary>
	/// BackScene and Filter are actions rather than lists, and they return early after relinking.
	/// VoiceSearch does the same, except that choosing it while voice search is open closes it and
	/// reloads the last category. Every other type is a list: any open filter or voice search is
	/// closed, the grid is reset if the type differs from CurrentType, both type properties are set
	/// and data is requested. HD and Partner also request live list info first.
	/// </summary>
	void OnTitleSelected(OperatableItem item)
	{
        var titleItem = (OnlineVideoTitleItem)item;
        var titleType = titleItem.TitleType;
        if ( titleType == OnlineVideoTitleType.Partner) {
            if (!PlayerData.IsGuideFinished(GuideType.OLPartnerArea)) {
                PlayerData.FinishGuide(GuideType.OLPartnerArea);
                PartnerNewIcon.SetActive(false);
            }
            PartnerIcon.SetActive(true);
        } else {
            PartnerIcon.SetActive(false);
        }
        bool changeData = false;
		switch (titleType) {
            case OnlineVideoTitleType.BackScene:
                OnlineVideoManager.Instance.OnBackToolItemClick();
             break;
            case OnlineVideoTitleType.Filter:
                UpdateTitleSelect();
                OnlineVideoManager.Instance.OnShowMenuToolItemClick();
                break;
            case OnlineVideoTitleType.VoiceSearch:
                TitlePanel.UpdateToolbar(titleType, true);
                FilterWindow.ResetTitleType(OnlineVideoTitleType.VoiceSearch);
                if (FilterWindow.Selected) {
                    FilterWindow.Hide();
                    OnlineVideoManager.Instance.ShowTableWindow(false);
                    this.ResetTitlesNextPanel();
                }
                if (VoiceSearchPanel.gameObject.activeInHierarchy) {
                    this.StopVoiceSearch();
                    this.UpdateTitleSelect();
                    // For example, with voice search open and TitleType Movie, choosing the voice
                    // search title closes it, titleType becomes Movie, and Movie data is loaded by
                    // the code below.
                    changeData = TitleType != null;
                    if (changeData) titleType = (OnlineVideoTitleType)TitleType;
                } else {
                    OnlineVideoManager.Instance.OnVoiceSearchToolItemClick();
                }
			    break;
		    default :
                changeData = true;
                break;
		}
        if (!changeData) {
            this.UpdateTitleSelect();
            ResetTitlesNextPanel();
            return;
        }
        if (FilterWindow.Selected) {
            FilterWindow.Hide();
            OnlineVideoManager.Instance.ShowTableWindow(false);
            this.ResetTitlesNextPanel();
        }
        if (this.VoiceSearchPanel.gameObject.activeInHierarchy) {
            this.StopVoiceSearch();
        }
		// hasNew decides the grid reset and is also passed to the load request; reselecting the
		// current type keeps the existing items.
		bool hasNew = titleType != CurrentType;
		if (hasNew) {
            ResetVideoTable(true);
		}
 		CurrentType = titleType;
        TitleType = titleType;
        // History loads without changing the live-wait flag, so the flag keeps whatever value the
        // previous title set.
        if (CurrentType != OnlineVideoTitleType.History) {
            if (titleType == OnlineVideoTitleType.HD) {
         		OnlineVideoAndroidInterface.Instance.SetWaitLiveInfo(true);
         		OLServices.OnlineVideoService.GetLiveListInfo();
    		} else if (titleType == OnlineVideoTitleType.Partner) {
         		OnlineVideoAndroidInterface.Instance.SetWaitLiveInfo(true);
         		OLServices.OnlineVideoService.GetPartnerLiveListInfo();
    		} else {
    			OnlineVideoAndroidInterface.Instance.SetWaitLiveInfo(false);
    		}
    		OLServices.OnlineVideoService.LoadOnlineVideoData((int)titleType, hasNew);
        } else {
    		OLServices.OnlineVideoService.LoadOnlineVideoData((int)titleType, hasNew);
        }
        // The toolbar menu is shown only if the grid holds items at this moment.
        bool showMenu = PagePanel.TotalItemCount != 0;
        TitlePanel.UpdateToolbar(titleType, showMenu);
		TitlePanel.UpdateFocus(titleItem);
		ResetTitlesNextPanel();
		
		ClickedTitles = true;
    }

    
    private void ReportLog() 
    {
        var infos = new List<KeyValuePair<string, string>>();
        infos.Add(new KeyValuePair<string, string>("pagetype", GetPageTypeValue()));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.PV, infos);
    }

    private void ReportPVLog(string pageType) 
    {
        var infos = new List<KeyValuePair<string, string>>();
        infos.Add(new KeyValuePair<string, string>("pagetype", pageType));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.PV, infos);
    }

    /// <summary>
    /// Maps the current mode to the page type key used in page view and click logs. A null mode or
    /// a mode not listed returns an empty string.
    /// </summary>
    public string GetPageTypeValue()
	{
		string type = string.Empty;
        if (CurrentType != null) {
            switch (CurrentType.Value) {
                case OnlineVideoTitleType.HD:
                    type = "D_list_rec";
                    break;
                case OnlineVideoTitleType.Cartoon:
                    type = "D_list_ani";
                    break;
                case OnlineVideoTitleType.History:
                    type = "D_list_history";
                    break;
                case OnlineVideoTitleType.Movie:
                    type = "D_list_movie";
                    break;
                case OnlineVideoTitleType.Show:
                    type = "D_list_art";
                    break;
                case OnlineVideoTitleType.TV:
                    type = "D_list_tv";
                    break;
                case OnlineVideoTitleType.ThreeD:
                    type = "D_list_3D";
                    break;
                case OnlineVideoTitleType.Filter:
                    type = "D_list_select";
                    break;
                case OnlineVideoTitleType.VoiceSearch:
                    type = "D_list_search";
                    break;
                case OnlineVideoTitleType.Partner:
                    type = "D_ol_area";
                    break;
            }
        }
		return type;
	}
	
	/// <summary>
	/// A negative count shows a network error. Zero shows an empty message unless voice search is
	/// open, in which case it returns without touching the grid or the loading sprite. In History
	/// mode, zero uses a history-specific message, hides the history toolbar menu and moves up out
	/// of the menu bar. A positive count hides the message. The grid is then reset, given the count
	/// clamped at zero, and loading ends.
	/// </summary>
	private void SetOnlineVideoNumberCallback(int i)
	{
		if (i < 0) {
			MessageLabel.text = "网络异常";
			MessageLabel.gameObject.SetActive(true);
		} else if (i == 0) {
            if (VoiceSearchPanel.gameObject.activeInHierarchy) {
                return;
            }
            if (CurrentType == OnlineVideoTitleType.History && CurrentType != null) {
                MessageLabel.text = "还没有播放记录，快去观看影片吧";
                this.TitlePanel.UpdateToolbar(OnlineVideoTitleType.History, false);
                TitleMenuPanel.OnUpButtonClick();
            } else {
                MessageLabel.text = "没有找到你想要的视频~";
            }
			MessageLabel.gameObject.SetActive(true);
		} else {
            if (CurrentType == OnlineVideoTitleType.History && CurrentType != null) {
                this.TitlePanel.UpdateToolbar(OnlineVideoTitleType.History, true);
            }
			MessageLabel.gameObject.SetActive(false);
		}

        if (i < 0) i = 0;
        this.ResetVideoTable(false);
		PagePanel.SetTotalCount(i);
		LoadingSprite.SetActive(false);
	}
	
    /// <summary>
    /// Results are ignored unless the voice panel is showing. A null list is logged as a page view
    /// but changes nothing. Otherwise the mode becomes VoiceSearch and the grid is refilled
    /// directly, without using the dedupe map. Selection moves to the grid only when there are
    /// results.
    /// </summary>
    public void GetVoiceSearchVideo(List<OnlineVideo> onlineVideos)
    {
        if (!VoiceSearchPanel.gameObject.activeInHierarchy) {
            return;
        }
        ReportPVLog("D_list_search");
        if (onlineVideos == null) {
            return;
        }
        this.SetSelectMod(OnlineVideoTitleType.VoiceSearch);
        this.ResetVideoTable(false);
		SetOnlineVideoNumberCallback(onlineVideos.Count);
        this.PagePanel.AddData(onlineVideos.Cast<object>().ToList());
        if (onlineVideos.Count == 0) {
			VoiceSearchPanel.SetStatus(OVVoiceSearchPanel.VSearchState.noList);
        } else {
 			VoiceSearchPanel.SetStatus(OVVoiceSearchPanel.VSearchState.showList);
 			VoiceSearchPanel.SetSelected(false);
			this.PagePanel.SetSelected(true);
		    if (PlayerData.HeadControl) {
                PagePanel.ClearFocus();
            }
        }
    }

    void GetOnlineVideoCallback(OnlineVideoListData onlineVideos)
    {
        // Only responses whose index equals TitleType are used, so a late reply for an earlier
        // title is dropped.
        if (TitleType == null || (int)TitleType != onlineVideos.Index) return;

		if (onlineVideos.TotalNumber <= 0 && _datas.Count > 0) {
			// Can not clear the current data list.
			return;
		}
		// The count is applied only for an empty response or while the grid has no count yet.
		// Later pages only append, because SetOnlineVideoNumberCallback would reset the grid. For
		// example, a first page with total 120 sets the count, and the next page adds items to it.
		if (onlineVideos.TotalNumber <= 0 || PagePanel.TotalItemCount == 0) {
			SetOnlineVideoNumberCallback(onlineVideos.TotalNumber);
		}

		// Joint videos fill a separate first page built from FirstPageTf; without them the joint
		// page is removed.
		if (onlineVideos.JointVideos != null && onlineVideos.JointVideos.Count > 0) {
            PagePanel.SetJointPage(FirstPageTf.ToList());
        
        	PagePanel.SetJointPageData(onlineVideos.JointVideos.Cast<object>().ToList());
        } else {
        	PagePanel.SetJointPage(null);
        }
		
		ClickedTitles = false;
        ReportLog();
        // With no videos in the response, selection stays on the title bar.
        if (onlineVideos.Videos == null || onlineVideos.Videos.Count == 0) {
            ResetTitlesNextPanel();
            this.SetSelectedPanel(TitlePanel);
            return;
        }
        if (VoiceSearchPanel.gameObject.activeInHierarchy) {
            StopVoiceSearch();
        }

		// Videos whose id is already in _datas are dropped so repeated pages do not duplicate
		// items; only the new ones are recorded and added.
		List<OnlineVideo> newOnlineVideo = new List<OnlineVideo>();
		foreach (var item in onlineVideos.Videos) {
			if (!_datas.ContainsKey(item.Id)) {
				newOnlineVideo.Add(item);
			}
		}
        if (newOnlineVideo.Count > 0)
		{
			foreach (var item in newOnlineVideo) {
				if (!_datas.ContainsKey(item.Id))
					_datas.Add(item.Id, item);
			}
			PagePanel.AddData(newOnlineVideo.Cast<object>().ToList());
		}
		
		this.ResetTitlesNextPanel();
    }

    /// <summary>
    /// Nexts the page callback.
    /// </summary>
	void NotifyGetData()
	{
		// Requests more data for the current title without resetting the grid.
		if (CurrentType != null)
			OLServices.OnlineVideoService.LoadOnlineVideoData((int)TitleType, false);
	}

	void OnPageChanged()
	{
	}

    /// <summary>
    /// Joint page items go through the same selection path as grid items, and lose focus afterwards
    /// under head control.
    /// </summary>
    void OnJointVideoSelected(JointPageItem item)
    {
        OnVideoSelectData(item.Data);
        if (PlayerData.HeadControl) {
            item.LostFocus();
        }
    }

    void OnVideoSelected(OperatableItem item)
    {
        var tableItem = (OnlineVideoTableItem)item;
        if (tableItem.Data == null && PlayerData.HeadControl) {
            tableItem.LostFocus();
        }
        OnVideoSelectData(tableItem.Data);
        if (PlayerData.HeadControl) {
            tableItem.LostFocus();
        }
    }

 	/// <summary>
 	/// Null data, meaning the item has not loaded, shows a network prompt. History entries play
 	/// directly. Otherwise item type 0 hides this window and opens the detail window, 1 starts live
 	/// play, 2 a partner live stream and 3 a partner video, with the last three hiding the tip bar.
 	/// Other types only log the click.
 	/// </summary>
 	void OnVideoSelectData(object data)
	{
		if (data == null) {
			MessageBox.ShowPromptMessage("网络不给力，请稍后再试~", "确定");
            return;
        }
		OnlineVideo ovInfo = (OnlineVideo)data;
		ReportClickLog(GetPageTypeValue(), ovInfo);
		if (CurrentType == OnlineVideoTitleType.History && CurrentType != null) {
            OnlineVideoManager.Instance.StartPlay(ovInfo.Id, "D_list_history");
		} else {
            
            if (ovInfo.ItemType == 0) {
                Hide();
                OnlineVideoManager.Instance.ShowDetailWindow(ovInfo.Id);
            } else if (ovInfo.ItemType == 1) {
                OnlineVideoManager.Instance.StartLivePlay(ovInfo.Id);
                UITipBar.Instance.gameObject.SetActive(false);
            } else if (ovInfo.ItemType == 2) {
                OnlineVideoManager.Instance.StartPartnerLivePlay(ovInfo.ParseLiveSteam());
                UITipBar.Instance.gameObject.SetActive(false);
            } else if (ovInfo.ItemType == 3) {
                OnlineVideoManager.Instance.StartPartnerVideoPlay(ovInfo.ParseVideoDetail());
                UITipBar.Instance.gameObject.SetActive(false);
            }
            
		}
	}

	void OnItemGotFocus(OperatableItem item)
	{
		// Only History items refresh their history text when focus changes.
		if (CurrentType != OnlineVideoTitleType.History || CurrentType == null) return;
		OnlineVideo ovInfo = (item as OnlineVideoTableItem).Data as OnlineVideo;
		(item as OnlineVideoTableItem).UpdateHistoryInfo();
	}

    public void OnItemLostFocus(OperatableItem item)
    {
		if (CurrentType != OnlineVideoTitleType.History || CurrentType == null) return;
		OnlineVideo ovInfo = (item as OnlineVideoTableItem).Data as OnlineVideo;
		(item as OnlineVideoTableItem).UpdateHistoryInfo();
    }
}
