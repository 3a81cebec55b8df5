/*
 * Registers a builder for the online video scene under the key OnlineVideo in Player.Scenes. It
 * adds the shared roots, then hidden prefabs, then the windows under an inactive view holder with
 * their focus neighbours, and last the manager that receives every window. The setup lambdas reach
 * one another through captured locals, so order matters: prefabs come before the panels that copy
 * them, and the table's setup fills the search local before the manager reads it. The helpers at
 * the end create titled items, detail buttons, order rows, grids, stars, paging buttons and empty
 * holders.
 */
using System.Linq;
using System.Reflection;
using ralrarex.onlinevideo;
using UnityEngine;
using UnityEngine.Host;

public static partial class SceneTable
{
    /// <summary>The online video scene (the launcher's 在线影院 tile): the catalogue, filter, voice search, detail and episode pickers, and the players.</summary>
    static partial void RegisterOnlineVideo()
    {
        Player.Scenes["OnlineVideo"] = () =>
        {
            VrRig();
            // Only this scene switches the tip bar's label object off; the panorama and
            // subscription scenes add the bar as it is.
            Player.AddRoot<UITipBar>("UITipBar").mTipLabel.gameObject.SetActive(false);
            Player.AddRoot<TipsPanel>("TipsPanel");
            Player.AddRoot<OnlineVideoAndroidInterface>("OnlineVideoAndroidInterface");
            Player.AddRoot<OLRequestInterface>("OLRequestInterface");
            Player.AddRoot<AdjustmentView>("AdjustmentView");

            // Prefabs: active objects under a hidden holder, so only their copies wake.
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            // These four copy sources sit under the inactive holder: catalogue cells, filter row
            // items, episode range items and episode items. The range item is shared by the detail
            // set window and the select-set window.
            var tile = Player.Add<OnlineVideoTableItem>("TableItem", prefabs.transform);
            var filterItem = Player.Add<OnlineVideoSearchItem>("FilterItem", prefabs.transform);
            var rangeItem = Player.Add<OnlineVideoSelectSetPageItem>("RangeItem", prefabs.transform);
            var episodeItem = Player.Add<OLDetailSetItem>("EpisodeItem", prefabs.transform);

            // Both holders start inactive. View is switched on only as the last step, once every
            // window under it is wired and the ones not meant to show at first are hidden; the
            // player holder is left off here.
            var view = new GameObject("ViewWindows");
            view.SetActive(false);
            var players = new GameObject("PlayerWindows");
            players.SetActive(false);

            // Stays null until the table's setup lambda assigns it; the manager below receives
            // whatever it holds at that point.
            OnlineVideoSearchWindow search = null;
            var table = Player.Add<OnlineVideoTableWindow>("TableWindow", view.transform, t =>
            {
                t.TitleMenuPanel = Player.Add<HorizontalPanel>("TitleMenuPanel", t.transform);
                // Created before the title panel so its setup can hand these two items over as its
                // filter and delete objects; their Ids 0 and 1 count within the menu panel, apart
                // from the main titles.
                var filter = Title(t.TitleMenuPanel, OnlineVideoTitleType.Filter, 0, "筛选");
                var delete = Title(t.TitleMenuPanel, OnlineVideoTitleType.Delete, 1, "删除");
                t.TitlePanel = Player.Add<OnlineVideoTitlePanel>("TitlePanel", t.transform, p =>
                {
                    // names and types are read by the same index, so both arrays must keep the
                    // same length and stay in step; a missing name would throw an
                    // IndexOutOfRangeException in the loop below.
                    string[] names = { "推荐", "电影", "电视剧", "3D", "综艺", "动漫", "历史", "合作方", "语音搜索", "返回" };
                    var types = new[] { OnlineVideoTitleType.HD, OnlineVideoTitleType.Movie, OnlineVideoTitleType.TV,
                        OnlineVideoTitleType.ThreeD, OnlineVideoTitleType.Show, OnlineVideoTitleType.Cartoon, OnlineVideoTitleType.History,
                        OnlineVideoTitleType.Partner, OnlineVideoTitleType.VoiceSearch, OnlineVideoTitleType.BackScene };
                    var items = new OnlineVideoTitleItem[types.Length];
                    for (int i = 0; i < types.Length; i++) items[i] = Title(p, types[i], i, names[i]);
                    // Index 0 is the HD title, used as the default, and index 8 is the voice
                    // search title; inserting a title earlier in the arrays would shift which
                    // items these two picks get.
                    p.mDefaultItem = items[0];
                    p.VoiceSearchButton = items[8].gameObject;
                    p.m_Filter = filter.gameObject;
                    p.m_Delete = delete.gameObject;
                    p.m_TitleMenu = t.TitleMenuPanel.gameObject;
                });
                t.PagePanel = Player.Add<JointPageControllerPanel>("PagePanel", t.transform, p =>
                {
                    // Four cells per line and eight per page give two rows of four, scrolling
                    // vertically.
                    p.grid = Grid<UIScrollGrid>(p.transform, 4, 8, UIGrid.Arrangement.Horizontal);
                    p.grid.scrollType = UIScrollGrid.ScrollType.Vertical;
                    p.ItemPrefab = tile.gameObject;
                });
                t.FirstPageTf = new JointPagePanel[2];
                for (int i = 0; i < 2; i++)
                {
                    t.FirstPageTf[i] = Player.Add<JointPagePanel>("FirstPage" + i, t.transform);
                    for (int j = 0; j < 2; j++) Player.Add<OLTableJointItem>("Joint" + j, t.FirstPageTf[i].transform);
                    t.FirstPageTf[i].gameObject.SetActive(false);
                }
                t.pageMgr = Player.Add<OLPageManager>("pageMgr", t.transform, m => m.PagePanel = t.PagePanel);
                t.VoiceSearchPanel = Player.Add<OVVoiceSearchPanel>("VoiceSearchPanel", t.transform, v =>
                {
                    v.TitlePanel = t.TitlePanel;
                    v.PagePanel = t.PagePanel;
                    v.OKButton = Player.Add<OVVoiceSearchItem>("OKButton", v.transform, b => b.type = OVVoiceSearchItem.ItemType.OK).gameObject;
                    v.RestartButton = Player.Add<OVVoiceSearchItem>("RestartButton", v.transform, b => b.type = OVVoiceSearchItem.ItemType.Restart).gameObject;
                    v.RestartButton2 = Player.Add<OVVoiceSearchItem>("RestartButton2", v.transform, b => b.type = OVVoiceSearchItem.ItemType.Restart).gameObject;
                });
                t.VoiceSearchPanel.gameObject.SetActive(false);
                // Created inside the table's setup but parented to view, so it is a sibling of the
                // table, not a child. It is stored both as the table's filter window and in the
                // outer local.
                search = t.FilterWindow = Player.Add<OnlineVideoSearchWindow>("SearchWindow", view.transform, s =>
                {
                    s.TabWindow = t;
                    s.Titles = t.TitlePanel;
                    s.OkPanel = Player.Add<HorizontalPanel>("OkPanel", s.transform);
                    Player.Add<OperatableButton>("OkButton", s.OkPanel.transform);
                    // Each row's NextPanel is the panel made just before it, so the chain runs
                    // upwards: QualityPanel to OkPanel, YearPanel to QualityPanel, AreaPanel to
                    // YearPanel, CategoryPanel to AreaPanel.
                    OperatablePanel next = s.OkPanel;
                    foreach (string row in new[] { "QualityPanel", "YearPanel", "AreaPanel", "CategoryPanel" })
                    {
                        var panel = Player.Add<OnlineVideoSearchPanel>(row, s.transform, p =>
                        {
                            p.ItemPrefab = filterItem.gameObject;
                            p.NextPanel = next;
                            (p.PreviousButton, p.NextButton) = PageButtons(s.transform, row);
                        });
                        // Type.GetField(string) finds public fields only, so each row name must
                        // match a public field on the search window's type. A mismatch returns
                        // null, and SetValue then throws a NullReferenceException.
                        s.GetType().GetField(row).SetValue(s, panel);
                        next = panel;
                    }
                });
                search.gameObject.SetActive(false);
            });

            var detail = Player.Add<OnlineVideoDetailWindow>("DetailWindow", view.transform, d =>
            {
                d.MoviePanel = Player.Add<OLDetailMoviePanel>("MoviePanel", d.transform, m =>
                {
                    m.DetailWindow = d;
                    // MovieCD1 holds one play button and MovieCD2 holds two, with Ids 0 and 1; the
                    // panel keeps the label of each of the three.
                    m.MovieCD1 = Holder("MovieCD1", m.transform);
                    m.StartPlay1 = DetailItem(m.MovieCD1.transform, "Play", OnlineVideoDetailItem.OnlineVideoDetailItemType.Play, 0);
                    m.m_MovieCD1ButtonLabel = m.StartPlay1.GetComponent<OnlineVideoDetailItem>().label;
                    m.MovieCD2 = Holder("MovieCD2", m.transform);
                    m.StartPlay2 = DetailItem(m.MovieCD2.transform, "Play1", OnlineVideoDetailItem.OnlineVideoDetailItemType.Play, 0);
                    m.m_MovieCD2ButtonLabel1 = m.StartPlay2.GetComponent<OnlineVideoDetailItem>().label;
                    m.m_MovieCD2ButtonLabel2 = DetailItem(m.MovieCD2.transform, "Play2", OnlineVideoDetailItem.OnlineVideoDetailItemType.Play, 1).label;
                    // The select-set button takes Id 2, after the two play Ids, and is not stored
                    // in any field here.
                    DetailItem(m.transform, "SelectSet", OnlineVideoDetailItem.OnlineVideoDetailItemType.SelectSet, 2);
                    m.StarSprites = Stars(m.transform);
                });
                d.MovieInfoObj = d.MoviePanel.gameObject;
                d.OverrideWindow = d.TVWindow = Player.Add<OLDetailTVWindow>("TVWindow", d.transform, w =>
                {
                    w.InfoPanel = Player.Add<OLDetailTVInfoPanel>("InfoPanel", w.transform, i =>
                    {
                        i.ShowInfoItem = TvItem(i.transform, "ShowInfoItem", OLDetailItem.OnlineVideoDetailItemType.Play, "详情");
                        i.PanelObj = Holder("PanelObj", i.transform);
                        i.CloseInfoItem = TvItem(i.PanelObj.transform, "CloseInfoItem", OLDetailItem.OnlineVideoDetailItemType.Back, "收起");
                        i.AutoHidItem = Player.Add<UIItem>("AutoHidItem", i.PanelObj.transform);
                    });
                    w.PlayPanel = Player.Add<OLDetailTVPlayPanel>("PlayPanel", w.transform, p =>
                    {
                        p.DetailWindow = d;
                        var play = TvItem(p.transform, "Play", OLDetailItem.OnlineVideoDetailItemType.Play, "播放");
                        var select = TvItem(p.transform, "SelectSet", OLDetailItem.OnlineVideoDetailItemType.SelectSet, "选集");
                        var back = TvItem(p.transform, "Back", OLDetailItem.OnlineVideoDetailItemType.Back, "返回");
                        // Horizontal neighbours: Play and SelectSet point to each other, and so do
                        // SelectSet and Back. No left neighbour is set for Play and no right one
                        // for Back.
                        play.RightWin = select; select.LeftWin = play; select.RightWin = back; back.LeftWin = select;
                        p.StarSprites = Stars(p.transform);
                        DefaultFocus(p, play);
                    });
                    w.SetWindow = Player.Add<OLDetailSetWindow>("SetWindow", w.transform, s =>
                    {
                        s.TitlePagePanel = Player.Add<OLPageControllerPanel>("TitlePagePanel", s.transform, p =>
                        {
                            // Both pages of the set window use a single column of five, with range
                            // items on the title page and episode items on the set page; each grid
                            // is also stored on the window.
                            p.grid = s.TitlePageGrid = Grid<OLUIScrollGrid>(p.transform, 1, 5, UIGrid.Arrangement.Vertical);
                            p.ItemPrefab = rangeItem.gameObject;
                        });
                        s.SetPagePanel = Player.Add<OLPageControllerPanel>("SetPagePanel", s.transform, p =>
                        {
                            p.grid = s.SetPageGrid = Grid<OLUIScrollGrid>(p.transform, 1, 5, UIGrid.Arrangement.Vertical);
                            p.ItemPrefab = episodeItem.gameObject;
                        });
                        s.OrderPanel = OrderPanel(s.transform, s.TitlePagePanel);
                        s.PageControlPanel = Player.Add<HorizontalPanel>("PageControlPanel", s.transform, p =>
                        {
                            string[] buttons = { "TitlePvrBtn", "TitleNexBtn", "SetPagePvrBtn", "SetPageNexBtn" };
                            for (int i = 0; i < buttons.Length; i++)
                            {
                                // Copied into a fresh local so each lambda captures its own index,
                                // giving the four buttons Ids 0 to 3 in array order. The names
                                // also serve as public field names on the set window, looked up by
                                // reflection as with the search rows.
                                int id = i;
                                var button = Player.Add<OperatableButton>(buttons[i], p.transform, b => b.Id = id).gameObject;
                                s.GetType().GetField(buttons[i]).SetValue(s, button);
                            }
                        });
                    });
                    // Vertically the TV window runs InfoPanel, PlayPanel, SetWindow, each linked
                    // both ways, with the play panel as its default focus.
                    DefaultFocus(w, w.PlayPanel);
                    w.InfoPanel.BottomWin = w.PlayPanel;
                    w.PlayPanel.TopWin = w.InfoPanel;
                    w.PlayPanel.BottomWin = w.SetWindow;
                    w.SetWindow.TopWin = w.PlayPanel;
                });
                d.TVInofObj = d.TVWindow.gameObject;
            });
            // Hidden like the select-set window below, which leaves the table as the only top
            // window visible when view is switched on.
            detail.gameObject.SetActive(false);

            var selectSet = Player.Add<OnlineVideoSelectSetWindow>("SelectSetWindow", view.transform, w =>
            {
                w.PagePanel = Player.Add<OnlineVideoSelectSetPagePanel>("PagePanel", w.transform, p =>
                {
                    p.ItemPrefab = rangeItem.gameObject;
                    (p.PreviousButton, p.NextButton) = PageButtons(w.transform, "Page");
                });
                // The helper sets the order panel's LeftPanel to the page panel, and the next line
                // sets the page panel's RightPanel to the order panel, so left and right move
                // between them.
                w.OrderPanel = OrderPanel(w.transform, w.PagePanel);
                w.PagePanel.RightPanel = w.OrderPanel;
                w.SelectSetPanel = Player.Add<OnlineVideoSelectSetPanel>("SelectSetPanel", w.transform, p =>
                {
                    p.UPLeftPanel = w.PagePanel;
                    p.UPRightPanel = w.OrderPanel;
                    for (int i = 0; i < OnlineVideoSelectSetWindow.PageSize; i++) Player.Add<OnlineVideoSelectSetItem>("Set" + i, p.transform, c => c.Id = i);
                });
                w.PagePanel.NextPanel = w.SelectSetPanel; // the episodes lie below their ranges
            });
            selectSet.gameObject.SetActive(false);

            var (player, settings) = OnlinePlayers(players.transform);

            // Sits at the scene root and is created last, when every window it is handed already
            // exists.
            Player.Add<OnlineVideoManager>("OnlineVideoManager", null, m =>
            {
                m.LockScreenWindow = LockScreen("LockScreenWindow", m.transform);
                m.ViewWindows = view;
                m.PlayerWindows = players;
                m.TableWindow = table;
                m.SearchWindow = search;
                m.DetailWindow = detail;
                m.SelectSetWindow = selectSet;
                m.PlayerManager = player;
                m.PlayerSettingsWindow = settings;
                m.TipWindow = TipsPanel.Instance;
                m.HeadControl = CenterCross.Instance;
                m.BottomPanel = Player.Add<OLBottomToolPanel>("BottomPanel", m.transform, b =>
                {
                    b.PageButtons = Holder("PageButtons", b.transform);
                    // The three bottom buttons carry FilterType values cast to int as their Ids;
                    // the page buttons sit under their own holder, while Back sits directly under
                    // the panel.
                    Player.Add<OperatableButton>("PageUp", b.PageButtons.transform, i => i.Id = (int)FilterType.PageUp);
                    Player.Add<OperatableButton>("PageDown", b.PageButtons.transform, i => i.Id = (int)FilterType.PageDown);
                    Player.Add<OperatableButton>("Back", b.transform, i => i.Id = (int)FilterType.BackButton);
                });
            });
            view.SetActive(true);
        };
    }

    /// <summary>
    /// The item's GameObject is named after the title type (Filter, for example), id sets its Id
    /// and text its label.
    /// </summary>
    static OnlineVideoTitleItem Title(OperatablePanel panel, OnlineVideoTitleType type, int id, string text)
    {
        var item = Player.Add<OnlineVideoTitleItem>(type.ToString(), panel.transform, i => { i.TitleType = type; i.Id = id; });
        item.Label.text = text;
        return item;
    }

    /// <summary>The designer's default child of a WinBase node.</summary>
    static void DefaultFocus(WinBase node, WinBase child) =>
        typeof(WinBase).GetField("defaultFocus", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(node, child);

    /// <summary>
    /// Sets type and Id but no label text; callers that need the label read it from the returned
    /// item.
    /// </summary>
    static OnlineVideoDetailItem DetailItem(Transform parent, string name, OnlineVideoDetailItem.OnlineVideoDetailItemType type, int id) =>
        Player.Add<OnlineVideoDetailItem>(name, parent, i => { i.Type = type; i.Id = id; });

    static OLDetailItem TvItem(Transform parent, string name, OLDetailItem.OnlineVideoDetailItemType type, string text)
    {
        var item = Player.Add<OLDetailItem>(name, parent, i => i.Type = type);
        item.label.text = text;
        return item;
    }

    /// <summary>
    /// Builds the order items Ascend, Descend and Back with Ids 0, 1 and 2, each named after its
    /// enum value, and makes left the panel's LeftPanel.
    /// </summary>
    static OnlineVideoSelectSetOrderPanel OrderPanel(Transform parent, OperatablePanel left) =>
        Player.Add<OnlineVideoSelectSetOrderPanel>("OrderPanel", parent, p =>
        {
            p.LeftPanel = left;
            var orders = new[] { OnlineVideoSelectSetOrder.Ascend, OnlineVideoSelectSetOrder.Descend, OnlineVideoSelectSetOrder.Back };
            string[] names = { "正序", "倒序", "返回" };
            for (int i = 0; i < orders.Length; i++)
            {
                // Copied into locals so each item's lambda captures its own order and Id rather
                // than the shared loop variable.
                var order = orders[i];
                int id = i;
                Player.Add<OnlineVideoSelectSetOrderItem>(order.ToString(), p.transform, o => { o.Order = order; o.Id = id; }).mLabel.text = names[i];
            }
        });

    /// <summary>
    /// The constraint admits OLUIScrollGrid only because it derives from UIScrollGrid. A perLine of
    /// 4 with a pageShow of 8, for example, yields two lines per page.
    /// </summary>
    static T Grid<T>(Transform parent, int perLine, int pageShow, UIGrid.Arrangement arrangement) where T : UIScrollGrid =>
        Player.Add<T>("grid", parent, g => { g.maxPerLine = perLine; g.PageShowNum = pageShow; g.arrangement = arrangement; });

    static UISprite[] Stars(Transform parent) =>
        Enumerable.Range(0, 5).Select(i => Player.Add<UISprite>("Star" + i, parent)).ToArray();

    /// <summary>A paged row's turn buttons, beside the row rather than among its items.</summary>
    static (OperatableButton, OperatableButton) PageButtons(Transform parent, string row) =>
        (Player.Add<OperatableButton>(row + "Previous", parent), Player.Add<OperatableButton>(row + "Next", parent));

    /// <summary>
    /// Passing false to SetParent keeps the new object's local position, rotation and scale, so it
    /// sits at the parent's origin.
    /// </summary>
    static GameObject Holder(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }
}
