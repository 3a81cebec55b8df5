/*
 * Routes remote-control input and navigation for the online video scene between a browsing group
 * of windows (ViewWindows) and a playback group (PlayerWindows), which ShowViewsWindows and
 * ShowPlayerWindows switch in opposite directions. Start either launches playback at once from
 * launch data held in OLPlayerData or opens the table window. Most button handlers offer a press
 * first to an open message box, then to the lock screen and the tip panel, and only then to
 * CurrentWindow, which is chosen by which window reports Selected. Leaving a directly launched
 * session clears that launch data and quits instead of returning to browsing.
 */
using UnityEngine;
using System.Collections;
using ralrarex.onlinevideo;

public class OnlineVideoManager : WindowManagerBase
{
	private static OnlineVideoManager _instance;
    public OnlineVideoPlayHistory PlayHistory;

	/// <summary>
	/// Lazily resolves the singleton: the cached instance, else one already in the scene, else a
	/// new GameObject with a fresh component, whose public window references are then unassigned.
	/// </summary>
	public static OnlineVideoManager Instance
	{
		get
		{
			if (_instance == null){
				_instance = FindObjectOfType(typeof(OnlineVideoManager)) as OnlineVideoManager;
				if (_instance == null){
					var go = new GameObject("OnlineVideoManager");
					_instance = go.AddComponent<OnlineVideoManager>();
				}
			}
			return _instance;
		}
	}

    protected override void OnDestroy()
    {
        // Clearing the cache keeps Instance from handing out a destroyed component; the next
        // access searches the scene again.
        _instance = null;
        base.OnDestroy();
    }

    /// <summary>
    /// The private setter limits writes to this class, where only ShowTableWindow assigns it.
    /// </summary>
    public OnlineVideoWindow BackgroundWindow { get; private set; }

    public GameObject ViewWindows;

    public GameObject PlayerWindows;

    public OnlineVideoTableWindow TableWindow;

    public OnlineVideoDetailWindow DetailWindow;

    public OnlineVideoSelectSetWindow SelectSetWindow;

    public OnlineVideoSearchWindow SearchWindow;

    public OnlineVideoPlayerWindow PlayerManager;

    public OnlineVideoPlayerSettingsWindow PlayerSettingsWindow;

    public GameObject NormalSphere;
    public GameObject m_SceneSphere;

	public TipsPanel TipWindow;

    public CenterCross HeadControl;

    public OLBottomToolPanel BottomPanel;

    public BottomToolItem m_ViewAdjustment = null;

    /// <summary>
    /// Cached lazily by IsViewLock rather than assigned in the inspector.
    /// </summary>
    private MojingVRHead m_Head;

    public static bool m_DetailOrder = true;

    /// <summary>
    /// The view is locked.
    /// </summary>
    /// <returns><c>true</c>, if the view is locked, <c>false</c> otherwise.</returns>
    public bool IsViewLock()
    {
        // With no MojingVRHead in the scene the view counts as locked, and the lookup is repeated
        // on every call until one appears; otherwise the lock is the inverse of
        // PlayerData.TrackRotation, so rotation tracking off means locked.
        if (m_Head == null)
        {
            m_Head = MojingVRHead.FindObjectOfType<MojingVRHead>();
            if(m_Head == null)
                return true;
        }

        return !PlayerData.TrackRotation;
    }

    public override OperatableWindow CurrentWindow
    {
        get
        {
            // Priority decides which window gets input. In browsing mode the order is detail, then
            // set selection, then search, with the table as fallback. In playback mode the
            // settings window comes first, then the player window. If two windows report Selected,
            // the one checked first wins.
            if (ViewWindows.activeSelf)
            {
                if (DetailWindow.Selected)
                {
                    return DetailWindow;
                }
                if (SelectSetWindow.Selected)
                {
                    return SelectSetWindow;
                }
                if (SearchWindow.Selected)
                {
                    return SearchWindow;
                }
                return TableWindow;
            }
            else
            {
                if (PlayerSettingsWindow.Selected)
                {
                    return PlayerSettingsWindow;
                }
                return PlayerManager.PlayerWindow;
            }
        }
    }

    protected override void Start()
    {
        PlayerData.InitGuideFlags();
        // The on-screen back item goes through the same routing as the remote's back button.
        BottomPanel.OnBack = OnBackButtonClick;

        // A direct launch picks the first mode that matches, in this order: partner live, partner
        // video, scan, then a nonzero movie id. If none matches, or there is no direct launch, the
        // table window opens instead.
        if (OLPlayerData.PlayerMovieDirectly)
        {
            if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerLive)
            {
                // The live stream description is parsed from the JSON play info that came with the
                // launch.
                LiveSteamInfo steam = new LiveSteamInfo();
                steam.ReadSongbarAndroid(OLPlayerData.JsonMoviePlayInfo);
                StartPartnerLivePlay(steam);
                // ShowPlayerWindows only hides the normal sphere a frame later; here it is hidden
                // at once.
                m_SceneSphere.SetActive(true);
                NormalSphere.SetActive(false);
            }
            else if (OLPlayerData.CurPlayMode == PLAY_MODE.partnerVideo)
            {
                OnlineVideoDetail detail = new OnlineVideoDetail();
                detail.ReadSongbarAndroid(OLPlayerData.JsonMoviePlayInfo);
                StartPartnerVideoPlay(detail);
                m_SceneSphere.SetActive(true);
                NormalSphere.SetActive(false);
            }
            else if (OLPlayerData.ScanPlayMode)
            {
                OnlineVideoDetail detail = new OnlineVideoDetail();
                detail.ReadScanDetail(OLPlayerData.JsonMoviePlayInfo);
                // A scanned item always starts at set index 0 and reports "scanPage" as its source
                // page.
                StartPlay(detail, 0, "scanPage");
                m_SceneSphere.SetActive(true);
                NormalSphere.SetActive(false);
            }
            else if (OLPlayerData.CurrentOVMovieId != 0)
            {
                int? index = null;
                // A negative sequence number leaves index null. For example, seq 2 passes setIndex
                // 2, while seq -1 passes null.
                if (OLPlayerData.CurrentOVMovieSeq >= 0)
                {
                    index = OLPlayerData.CurrentOVMovieSeq;
                }

                StartPlay(OLPlayerData.CurrentOVMovieId, OLPlayerData.VideoName, index);
                m_SceneSphere.SetActive(true);
                NormalSphere.SetActive(false);
            }
            else
            {
                ShowTableWindow(false);
            }           
        }
        else
        {
            ShowTableWindow(false);
        }

        // Detail results from the Android interface are registered here, so
        // OnlineVideoDetailCallback can route them to whichever window group is active.
        OnlineVideoAndroidInterface.Instance.GetOnlineVideoDetailCallback = OnlineVideoDetailCallback;

        StartCoroutine(DoNextFrame());
    }

    IEnumerator DoNextFrame()
    {
        yield return null;
    }

    protected override void OnTelvafenInputConnectionChanged(bool connected)
    {
        base.OnTelvafenInputConnectionChanged(connected);
        // When playback is showing but another window, such as settings, holds input, the player
        // window is still told about the connection change.
        if (PlayerWindows.activeSelf && CurrentWindow != PlayerManager.PlayerWindow)
        {
            PlayerManager.PlayerWindow.OnTelvafenInputConnectionChanged(connected);
        }
    }

    protected override void OnOkButtonClick()
    {
        // Open overlays consume the press in this order: message box, lock screen, tips. Only when
        // none is open does the current window get it.
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnOkButtonClick();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            LockScreenWindow.OnOkButtonClick();
            return;
        }

        if (TipWindow.IsShow)
        {
            TipWindow.OnOkButtonClick();
            return;
        }
        CurrentWindow.OnOkButtonClick();
    }

    protected override void OnBackButtonClick()
    {
        // The toolbar is cleared to null before handling and restored to the table's current type
        // afterwards. On the early returns below, it stays cleared.
        TableWindow.TitlePanel.UpdateToolbar(null, true);
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnBackButtonClick();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            // Back closes the lock screen by toggling it instead of forwarding the press to it.
            ToggleLockScreenWindow();
            return;
        }

        if (TipWindow.IsShow)
        {
            TipWindow.Hide();
            return;
        }
        CurrentWindow.OnBackButtonClick();
        TableWindow.TitlePanel.UpdateToolbar(TableWindow.CurrentType, true);
    }

    protected override void OnMenuButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnMenuButtonClick();
            return;
        }
        // Unlike the other handlers, menu skips the lock screen and tip checks. In browsing mode
        // with no table category set, the press is dropped.
        if (ViewWindows.activeSelf)
        {
            if (!TableWindow.CurrentType.HasValue)
                return;

            switch (TableWindow.CurrentType)
            {
                // In these four categories, menu only toggles the lock screen, and only when head
                // control is off. It never reaches the window.
                case OnlineVideoTitleType.HD:
                case OnlineVideoTitleType.ThreeD:
                case OnlineVideoTitleType.History:
                case OnlineVideoTitleType.Partner:
                    
                    if (!PlayerData.HeadControl)
                        ToggleLockScreenWindow();
                    return;
            }
        }

        // Other categories, and every press during playback, go to the current window.
        CurrentWindow.OnMenuButtonClick();
    }

    protected override void OnLeftButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnLeftButtonClick();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            LockScreenWindow.OnLeftButtonClick();
            return;
        }

        if (TipWindow.IsShow)
        {
            TipWindow.OnLeftButtonClick();
            return;
        }
        CurrentWindow.OnLeftButtonClick();
    }

    protected override void OnRightButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnRightButtonClick();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            LockScreenWindow.OnRightButtonClick();
            return;
        }

        if (TipWindow.IsShow)
        {
            TipWindow.OnRightButtonClick();
            return;
        }
        CurrentWindow.OnRightButtonClick();
    }

    protected override void OnUpButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnUpButtonClick();
            return;
        }
        // The lock screen and tips swallow vertical presses instead of forwarding them.
        if (LockScreenWindow.IsShow)
        {
            return;
        }

        if (TipWindow.IsShow)
        {
            return;
        }
        CurrentWindow.OnUpButtonClick();
    }

    protected override void OnDownButtonClick()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnDownButtonClick();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            return;
        }

        if (TipWindow.IsShow)
        {
            return;
        }
        CurrentWindow.OnDownButtonClick();
    }

    protected override void OnRightButtonUp()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnRightButtonUp();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            return;
        }
        if (TipWindow.IsShow)
        {
            return;
        }

        // If another window holds input over a still-active player window, the player gets the
        // release first and the current window after it. When the player itself is current, it
        // receives the release once.
        if (CurrentWindow != PlayerManager.PlayerWindow && PlayerManager.PlayerWindow.gameObject.activeSelf)
        {
            PlayerManager.PlayerWindow.OnRightButtonUp();
        }

        CurrentWindow.OnRightButtonUp();
    }

    protected override void OnLeftButtonUp()
    {
        if (MessageBox.Current != null)
        {
            MessageBox.Current.OnLeftButtonUp();
            return;
        }
        if (LockScreenWindow.IsShow)
        {
            return;
        }
        if (TipWindow.IsShow)
        {
            return;
        }

        // Mirrors the right-button release: the active player hears it as well when it is not the
        // current window.
        if (CurrentWindow != PlayerManager.PlayerWindow && PlayerManager.PlayerWindow.gameObject.activeSelf)
        {
            PlayerManager.PlayerWindow.OnLeftButtonUp();
        }

        CurrentWindow.OnLeftButtonUp();
    }

    public void ShowTableWindow(bool withAnimation)
    {
        TableWindow.Show(withAnimation);
        // Records the table as the window behind any overlays.
        BackgroundWindow = TableWindow;
    }

    public void BottomPanelHavePage(bool havepage)
    {
        BottomPanel.SetShowMod(havepage);
    }

    public void ShowSearchWindow()
    {
        // Search is shown on top of a visible but deselected table. It takes the table's title
        // type, so TitleType must hold a value, or .Value throws.
        if (!TableWindow.gameObject.activeSelf)
        {
            TableWindow.Show(false);
        }
        TableWindow.SetSelect(false);
        SearchWindow.Show(TableWindow.TitleType.Value);
    }

    public void ShowDetailWindow()
    {
        DetailWindow.Show(false);
    }

    public void ShowDetailWindow(int movieId)
    {
        DetailWindow.Show(movieId);
    }
    public void StartLivePlay(int roomId)
    {
        ShowPlayerWindows();
        PlayerManager.ShowLive(roomId);
    }
    public void StartPartnerLivePlay(LiveSteamInfo steam)
    {
        ShowPlayerWindows();
        PlayerManager.ShowPartnerLive(steam);
    }

    public void StartPartnerVideoPlay(OnlineVideoDetail detail)
    {
        ShowPlayerWindows();
        PlayerManager.ShowPartnerVideo(detail);
    }

    public void SelectSet(OnlineVideoDetail videoDetail)
    {
        // The detail window is hidden before the set selection opens over it.
        DetailWindow.Hide(false);
        SelectSetWindow.Show(videoDetail);
    }

    public void ResetVideoTable()
    {
        TableWindow.ResetVideoTable(true);
    }

    public void ShowViewsWindows()
    {
        SceneInitializer.Instance.EnableBatteryAndTempWarn = false;
        // A session started straight into playback resets all four launch fields and quits through
        // GlobalService rather than showing the browsing windows.
        if (OLPlayerData.PlayerMovieDirectly)
        {
            OLPlayerData.PlayerMovieDirectly = false;
            OLPlayerData.CurrentOVMovieId = 0;
            OLPlayerData.JsonMoviePlayInfo = null;
            OLPlayerData.ScanPlayMode = false;
            Services.GlobalService.Quit();
            return;
        }

        Services.GlobalService.InitSceneBrightness();

        NormalSphere.SetActive(true);
        m_SceneSphere.SetActive(false);
        ViewWindows.SetActive(true);
        PlayerWindows.SetActive(false);

        // Only windows still marked Selected are asked to refresh on return.
        if (DetailWindow.Selected)
        {
            DetailWindow.UpdateShowBack();
        }
        if (SelectSetWindow.Selected)
        {
            SelectSetWindow.UpdateShowBack();
        }
     
        // The table receives any play history left by playback. The history is cleared right
        // after, so each history record is handed over once.
        TableWindow.UpdateShowBack(PlayHistory);


        if (PlayHistory != null)
        {
            PlayHistory = null;
        }
    }

    /// <summary>
    /// Both overloads switch to playback before handing the movie to PlayerManager. Note that the
    /// set index and source page come in a different order in each overload.
    /// </summary>
    public void StartPlay(int movieId, string fromPage, int? setIndex = null)
    {
        ShowPlayerWindows();
        PlayerManager.Show(movieId, fromPage, setIndex);
    }

    public void StartPlay(OnlineVideoDetail detail, int? setIndex, string fromPage)
    {
        ShowPlayerWindows();
        PlayerManager.Show(detail, setIndex, fromPage);
    }

    void ShowPlayerWindows()
    {
        SceneInitializer.Instance.EnableBatteryAndTempWarn = false;
        // Input depth is reset for the player view before brightness and windows switch.
        HeadControl.SetDepthScale(17.9f, 5.4f, false);
        // Player brightness is initialized, then read back and applied.
        Services.GlobalService.InitPlayerBrightness();
        int brightness = Services.GlobalService.GetBrightness();
        Services.GlobalService.SetBrightness(brightness);

        ViewWindows.SetActive(false);
        PlayerWindows.SetActive(true);
        // The video player is parented according to whether theater mode is on.
        OnlineVideoUIVideoPlayerManager.Instance.AssignParent(OLPlayerData.TheaterMode);
        m_SceneSphere.SetActive(true);

        // The scene sphere is turned on now and the normal sphere is hidden a frame later, so both
        // are active for one frame.
        StartCoroutine(DelayHidSphere(NormalSphere));
    }

    private IEnumerator DelayHidSphere(GameObject HidObj)
    {
        // Waits exactly one frame before disabling the given object.
        yield return null;
        HidObj.SetActive(false);
    }

    /// <summary>
    /// Gets the page type value from TableWindow.
    /// </summary>
    public string GetPageTypeValue()
    {
        return TableWindow.GetPageTypeValue();
    }
    #region Button
    public void OnBackToolItemClick()
    {
        CurrentWindow.OnBackButtonClick();
    }

    /// <summary>
    /// The previous, next, voice-search and delete toolbar actions require CurrentWindow to be an
    /// OnlineVideoWindow, or the cast throws.
    /// </summary>
    public void OnPreviousToolItemClick()
    {
        ((OnlineVideoWindow)CurrentWindow).GotoPrevious();
    }

    public void OnNextToolItemClick()
    {
        ((OnlineVideoWindow)CurrentWindow).GotoNext();
    }

    public void OnVoiceSearchToolItemClick()
    {
        ((OnlineVideoWindow)CurrentWindow).StartVoiceSearch();
    }

    public void OnShowMenuToolItemClick()
    {
        CurrentWindow.OnMenuButtonClick();
    }

    public void OnDeleteToolItemClick(bool flag)
    {
        // Deletion runs only when the toolbar passes true.
        if (flag == true)
            ((OnlineVideoWindow)CurrentWindow).Delete();
    }
    #endregion
    #region  Callback
    private void OnlineVideoDetailCallback(OnlineVideoDetail onlineVideoDetail)
    {
        // Detail results go to the detail window while browsing and to PlayerManager during
        // playback. If neither group is active, they are dropped.
        if (ViewWindows.activeSelf)
        {
            DetailWindow.OnlineVideoDetailCallback(onlineVideoDetail);
        }
        else if (PlayerWindows.activeSelf)
        {
            PlayerManager.OnDetailReady(onlineVideoDetail);
        }
    }
    #endregion
}
