/*
 * Drives the voice-search panel through record, search, tip, no-result and list states. Show links
 * the panel under PagePanel, checks the network, enters record and starts voice search. After
 * that, stage callbacks from OnlineVideoAndroidInterface and the OK or Restart items move the
 * panel between states through SetStatus. SetStatus hides every widget, shows the set for the new
 * state, rewires the TitlePanel and PagePanel navigation, stores mState and moves focus to the
 * first visible button. Hide stops the search and restores the navigation links.
 */
using UnityEngine;
using System.Collections.Generic;
using ralrarex.onlinevideo;
using ralrarex.onlinevideo.movies;
using OLServices;

public class OVVoiceSearchPanel : HorizontalPanel
{

    public UILabel TipLabel;

    public GameObject OKButton;

    public GameObject RestartButton;

    public GameObject RestartButton2;

    public GameObject BG;

    public GameObject Anim;

    public GameObject Title;

    public OperatablePanel TitlePanel;

    public JointPageControllerPanel PagePanel;

    private OperatablePanel origTitleNext;
    private OperatableItem OkItem;
    private OperatableItem RestartItem;
    private OperatableItem RestartItem2;

    /// <summary>
    /// Last state applied by SetStatus. OnBackButtonClick reads it, and it keeps its old value when
    /// SetStatus returns early on an inactive object.
    /// </summary>
    public VSearchState mState;

    public enum VSearchState
    {
        record,
        search,
        tipInfo,
        noList,
        showList,
    }

    void Start()
    {
        init();
    }

    /// <summary>
    /// Show calls this again, so the item references and callbacks exist before SetSelected and
    /// SetStatus use them, even if Start has not run yet. The callbacks are assigned, not added, so
    /// they replace any earlier handler.
    /// </summary>
    void init()
    {
        OkItem = OKButton.GetComponent<OperatableItem>();
        RestartItem = RestartButton.GetComponent<OperatableItem>();
        RestartItem2 = RestartButton2.GetComponent<OperatableItem>();

        OnlineVideoAndroidInterface.Instance.VoiceSearchStageCallback = OnVoiceSearchStageChanged;
        OnlineVideoAndroidInterface.Instance.VoiceSearchTipsCallback = OnVoiceSearchTipsCallback;
    }

    void Update()
    {
        
    }

    public override void SetSelected(bool selected)
    {
        base.SetSelected(selected);
        UpdateFocus();
    }

    /// <summary>
    /// Focuses the first visible button in the order OK, Restart, Restart2. For example, the search
    /// state shows only RestartButton, so RestartItem gets focus, and showList focuses
    /// RestartItem2. Nothing happens while the panel is not selected.
    /// </summary>
    private void UpdateFocus()
    {
        if (Selected)
        { 
            if (OkItem.gameObject.activeInHierarchy)
            {
                OkItem.GotFocus();
            }
            else if (RestartItem.gameObject.activeInHierarchy)
            {
                RestartItem.GotFocus();
            }
            else if (RestartItem2.gameObject.activeInHierarchy)
            {
                RestartItem2.GotFocus();
            }
        }
    }

    public void Show()
    {
        // The panel is activated before SetStatus runs, because SetStatus ignores calls while the
        // object is inactive in the hierarchy.
        init();
        gameObject.SetActive(true);
        this.PagePanel.DownPanel = this;
        this.SetSelected(true); 

        // Without a network, checkNetWork has already switched to tipInfo, and recording is never
        // started.
        if(!checkNetWork())
        {
            return;
        }

        SetStatus(VSearchState.record); 
        OnlineVideoService.StartVoiceSearch(); 
    }

    /// <summary>
    /// Reverses Show. It also points TitlePanel back at PagePanel, undoing the link SetStatus set
    /// to this panel in the non-list states.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
        OnlineVideoService.StopVoiceSearch();
        
        this.SetSelected(false);

        this.PagePanel.DownPanel = null;
        TitlePanel.NextPanel = this.PagePanel;
    }  

    public override void OnBackButtonClick()
    {
        if (!Selected)
        {
            return;
        }

        // Back is ignored in showList. Every other state closes the panel.
        if (mState != VSearchState.showList)
        {
            Hide();
        }
    }

    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        base.OnItemSelected(operatableItem);

        // This direct cast requires every item of this panel to be an OVVoiceSearchItem; any other
        // item type throws InvalidCastException.
        OVVoiceSearchItem item = (OVVoiceSearchItem)operatableItem;

        switch (item.type)
        {
            case OVVoiceSearchItem.ItemType.OK:
                OnlineVideoService.StopVoiceSearch(); 
                SetStatus(VSearchState.search);
                break;
            case OVVoiceSearchItem.ItemType.Restart:
                // Restart clears the page panel before recording again, so an earlier result list
                // does not stay behind the new search.
                this.PagePanel.Reset();
                SetStatus(VSearchState.record);
                OnlineVideoService.StartVoiceSearch();
                break;

        }
    }

    /// <summary>
    /// Shows a fixed tip text and reports false when PlayerData finds no network.
    /// </summary>
    private bool checkNetWork()
    {
        if (!PlayerData.HaveNetWork())
        {
            SetStatus(VSearchState.tipInfo);
            TipLabel.text = "网络不给力，请稍后再试~";
            return false;
        }

        return true;
    }

    /// <summary>
    /// Stage names arrive as strings from the Android interface. "NONE" and any unknown value leave
    /// the state unchanged, and the code "105" shows tipInfo with a fixed message.
    /// </summary>
    private void OnVoiceSearchStageChanged(string stage)
    { 
        switch (stage)
        {
            case "NONE":
                break;
            case "LISTENING":
                SetStatus(VSearchState.record);
                break;
            case "RECOGNITION":
                SetStatus(VSearchState.search);
                break;
            case "105":
                SetStatus(VSearchState.tipInfo);
                TipLabel.text = "网络不佳，请检查网络设置~";
                break;
        }
    }

    /// <summary>
    /// Returns early while the object is inactive, so no widget changes and mState is not updated.
    /// </summary>
    public void SetStatus(VSearchState state)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        Anim.SetActive(false);
        OKButton.SetActive(false);
        Title.SetActive(false);
        TipLabel.gameObject.SetActive(false);
        RestartButton.SetActive(false);
        RestartButton2.SetActive(false);
        BG.SetActive(false);

        switch (state)
        {
            case VSearchState.record:
                {
                    BG.SetActive(true);
                    Anim.SetActive(true);
                    OKButton.SetActive(true);
                }
                break;
            case VSearchState.search:
                {
                    // The search state clears old text; OnVoiceSearchTipsCallback can fill the
                    // label later. tipInfo leaves the text as it is, so its callers write their
                    // message themselves.
                    TipLabel.text = string.Empty;
                    TipLabel.gameObject.SetActive(true);
                    BG.SetActive(true);
                    RestartButton.SetActive(true);
                }
                break;
            case VSearchState.tipInfo:
                {
                    TipLabel.gameObject.SetActive(true);
                    BG.SetActive(true);
                    RestartButton.SetActive(true);
                }
                break;
            case VSearchState.noList:
                {
                    TipLabel.text = "没有找到你想要的视频~";
                    TipLabel.gameObject.SetActive(true);
                    BG.SetActive(true);
                    RestartButton.SetActive(true);
                }
                break;
            case VSearchState.showList:
                {
                    RestartButton2.SetActive(true);
                    Title.SetActive(true);
                }
                break;

        }

        // In showList the title panel leads to the result list and back goes to PagePanel. In
        // every other state navigation passes through this panel, with TitlePanel as its previous
        // panel.
        if (state == VSearchState.showList)
        {
            TitlePanel.NextPanel = this.PagePanel;
            this.PreviousPanel = this.PagePanel;
        }
        else
        {
            TitlePanel.NextPanel = this;
            this.PreviousPanel = TitlePanel;
        }

        mState = state;
        UpdateFocus();
    }

    private void OnVoiceSearchTipsCallback(string tips)
    {
        // Overwrites the label in any state, even while the label is hidden.
        TipLabel.text = tips;
    }

    private void OnVoiceSearchResultCallback(List<OnlineVideo> onlineVideoVoiceMovieDatas)
    {

    }

    /// <summary>
    /// Sends a Type_F log for the search page. busy selects clicktype "mic", otherwise "rec_over",
    /// and movieid and title are sent as empty strings.
    /// </summary>
    private void ReportLog(bool busy)
    {
        List<KeyValuePair<string, string>> paramList = new List<KeyValuePair<string, string>>();
        paramList.Add(new KeyValuePair<string, string>("pagetype", "D_list_search"));
        if (busy)
        {
            paramList.Add(new KeyValuePair<string, string>("clicktype", "mic"));
        }
        else
        {
            paramList.Add(new KeyValuePair<string, string>("clicktype", "rec_over"));
        }
        paramList.Add(new KeyValuePair<string, string>("movieid", string.Empty));
        paramList.Add(new KeyValuePair<string, string>("title", string.Empty));

        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.Type_F, paramList);
    }

}
