/*
 * Drives the online video scene end to end through a Session: tests open the scene, move with
 * remote keys or gaze commands, play the Android side by sending messages to
 * OnlineVideoAndroidInterface, and assert on the UI objects and on the java: and scene: lines in
 * the session output. For each test instance, UNITY_HOST_MAP points the catalogue and image hosts
 * at a local CatalogueServer, and Dispose clears the mapping and restores head control. The
 * helpers read tiles, live-room rows, tips and messages straight from OnlineVideoManager's
 * windows, so each assert must follow the waits that let the UI settle.
 */
using System;
using System.IO;
using System.Linq;
using ralrarex.onlinevideo;
using UnityEngine;
using Xunit;

/// <summary>The online video catalogue's jobs, run through the host against the catalogue server stand-in.</summary>
public class OnlineVideoTests : IDisposable
{
    /// <summary>
    /// Prefix of a session command that delivers a message to the scene's Android interface object,
    /// the way the Android side answers; the method name and its payload follow it.
    /// </summary>
    const string Hub = "send OnlineVideoAndroidInterface ";
    /// <summary>
    /// Serves the OnlineVideoData folder beside the test binaries; tests that dispose it early do
    /// so to make every later request fail.
    /// </summary>
    readonly CatalogueServer server = new CatalogueServer(Path.Combine(AppContext.BaseDirectory, "OnlineVideoData"));

    /// <summary>
    /// Both example hosts map to the same server, so catalogue JSON and tile images come from one
    /// folder; image URLs still show the example host, as the launcher test's texture assert
    /// expects.
    /// </summary>
    public OnlineVideoTests() => Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "http://vod.example=" + server.Url + ",http://images.example=" + server.Url);

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        // Open flips HeadControl for its session, so it is reset here to keep the next test from
        // starting with this one's input mode.
        PlayerData.HeadControl = true;
    }

    /// <summary>The scene with the remote connected, as the start page leaves it, or under head control.</summary>
    static Session Open(bool remote = true, string answers = "{}", string prefs = null)
    {
        var s = new Session(answers, prefsFrom: prefs);
        // With remote true, HeadControl becomes false and the Bluetooth flag true, as the start
        // page leaves them; false gives the gaze-driven mode used by the head-scrolling test.
        PlayerData.HeadControl = !remote;
        PTInputManager.isConnectBlueTooth = remote;
        return s.Start("OnlineVideo").Do("wait 0.5");
    }

    /// <summary>
    /// Read fresh on every use, because the manager's windows belong to the scene the current
    /// session loaded.
    /// </summary>
    static OnlineVideoTableWindow Table => OnlineVideoManager.Instance.TableWindow;
    /// <summary>
    /// Only tiles of the grid's visible page are returned, in child order, which is why page
    /// asserts hold eight titles or fewer.
    /// </summary>
    static string[] Tiles() => Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>().Select(t => t.TitleLabel.text).ToArray();
    static string[] Joints() => Table.GetComponentsInChildren<OLTableJointItem>().Select(t => t.TitleLabel.text).ToArray();
    /// <summary>
    /// Returns null when the label is hidden, so Assert.Null(Tip) means no tip is showing, not an
    /// empty text.
    /// </summary>
    static string Tip => UITipBar.Instance.mTipLabel.gameObject.activeSelf ? UITipBar.Instance.mTipLabel.text : null;
    static string Message => Table.MessageLabel.gameObject.activeSelf ? Table.MessageLabel.text : null;

    /// <summary>Moves along the title bar to a tab and opens it.</summary>
    static void Tab(Session s, OnlineVideoTitleType tab)
    {
        // With no focused item the walk starts from the first tab; each step moves one title, and
        // the final ok opens the tab reached.
        int at = Table.TitlePanel.FocusedItemIndex ?? 0;
        int to = Table.TitlePanel.Items.FindIndex(i => ((OnlineVideoTitleItem)i).TitleType == tab);
        for (int i = at; i < to; i++) s.Do("right");
        for (int i = at; i > to; i--) s.Do("left");
        s.Do("ok", "wait 0.2");
    }

    /// <summary>Head control: the gaze rests on the object until it is clicked, then looks away.</summary>
    static void Gaze(Session s, string path) => s.Do("gaze " + path, "wait 1.6", "gaze", "wait 0.1");

    /// <summary>Grid keys closer than the panel's 330 ms are dropped, so a user's presses are spaced.</summary>
    static void Press(Session s, string key, int times = 1)
    {
        for (int i = 0; i < times; i++) s.Do(key, "wait 0.4");
    }

    /// <summary>
    /// The launcher tile to the left of the one focused after the first ok opens the online video
    /// scene on its HD tab.
    /// </summary>
    [Fact]
    public void TheLauncherTileOpensTheHdTabWithItsLiveRoomsFirst()
    {
        using var s = new Session("{\"getGyroscopeCheckedValue\": 1, \"getInstallGameInfosForUnity\": \"[]\"}").Start();
        PlayerData.HeadControl = true;
        // HeadControl is set after Start so the launcher's remote on is the only thing that
        // switches to remote input.
        s.Do("remote on", "wait 0.2", "ok", "wait 2", "left", "ok", "wait 0.5");
        Assert.Contains("scene: OnlineVideo", s.Output.ToString());
        // 22 titles in total, of which the first page shows eight, while the three live rooms sit
        // in a separate row above the grid.
        Assert.Equal(22, Table.PagePanel.TotalItemCount);
        Assert.Equal(new[] { "剧集01", "剧集02", "剧集03", "剧集04", "剧集05", "剧集06", "3D电影01", "电影01" }, Tiles());
        Assert.Equal(new[] { "直播间1", "直播间2", "直播间3" }, Joints());
        Assert.Contains("[UITexture texture=http://vod.example/img/p1.png]", s.Show());
        var tiles = Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>();
        // Only the seventh tile, the 3D movie, shows the 3D badge; the episode tile before it does
        // not.
        Assert.True(tiles[6].m_3DIcon.gameObject.activeSelf);
        Assert.False(tiles[5].m_3DIcon.gameObject.activeSelf);

        // Down from the title bar lands on the live-room row, and right moves to its second room.
        s.Do("down", "right");
        Assert.True(Table.GetComponentsInChildren<OLTableJointItem>()[1].Focused);
        // Leaving the live-room row downward hides it and focuses the first tile; up from there
        // brings all three rooms back.
        s.Do("down");
        Assert.Empty(Joints());
        Assert.True(Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>()[0].Focused);
        s.Do("up");
        Assert.Equal(3, Joints().Length);
    }

    [Fact]
    public void EachTabListsItsOwnPagesFromTheServer()
    {
        using var s = Open();
        // Each pair is the first tile title and the server's total for one tab; the loop reaches
        // the tabs by adding i to Movie, so the five tab values must follow Movie in this order.
        var firsts = new[] { ("电影01", 30), ("剧集01", 14), ("3D电影01", 12), ("综艺01", 12), ("动漫01", 12) };
        for (int i = 0; i < firsts.Length; i++)
        {
            Tab(s, OnlineVideoTitleType.Movie + i);
            Assert.Equal(firsts[i], (Tiles()[0], Table.PagePanel.TotalItemCount));
            Assert.Equal(8, Tiles().Length);
            Assert.Empty(Joints());
        }
        // The 3D tab shows no 3D badges: every title there is 3D.
        Tab(s, OnlineVideoTitleType.ThreeD);
        Assert.DoesNotContain(Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>(), t => t.m_3DIcon.gameObject.activeSelf);
    }

    [Fact]
    public void ThePartnerTabShowsPartnerLiveRoomsThenPartnerVideos()
    {
        using var s = Open();
        // The partner tab's new-badge shows before the tab is ever opened; opening it clears the
        // badge, keeps the plain partner icon and records the partner-area guide as done.
        Assert.True(Table.PartnerNewIcon.activeSelf);
        Tab(s, OnlineVideoTitleType.Partner);
        Assert.Equal(new[] { "合作直播1", "合作直播2", "合作直播3" }, Joints());
        Assert.Equal("合作视频01", Tiles()[0]);
        var room = (OnlineVideo)Table.GetComponentsInChildren<OLTableJointItem>()[2].Data;
        // The third partner room keeps its item type, status and play URL from the list reply.
        Assert.Equal((2, 3, "http://vod.example/plive/3.m3u8"), (room.ItemType, room.ItemStatus, room.PlayURL));
        var video = (OnlineVideo)Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>()[0].Data;
        // Partner videos carry item type 3; this one's play URL is its 3D file.
        Assert.Equal((3, 7101, "http://vod.example/partner/1_3d.mp4"), (video.ItemType, video.Id, video.PlayURL));
        Assert.True(Table.PartnerIcon.activeSelf);
        Assert.False(Table.PartnerNewIcon.activeSelf);
        Assert.True(PlayerData.IsGuideFinished(GuideType.OLPartnerArea));
    }

    [Fact]
    public void PagingFetchesTheNextServerPageAheadAndTipsAtTheEnds()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.Movie);
        // The grid starts with 20 items loaded, fewer than the tab's 30, so later pages must come
        // from a second server request.
        Assert.Equal(20, Table.PagePanel.grid.DataCount);
        Press(s, "down", 3);
        Assert.True(Table.PagePanel.Selected);
        Assert.Null(Tip);
        // The fourth down is the first one inside the grid past its top row, and it shows the tip
        // about the back key returning to the title bar.
        Press(s, "down");
        Assert.Equal("按遥控器返回键，可快速回到导航栏", Tip);
        Assert.Equal(20, Table.PagePanel.grid.DataCount);
        // Moving to the second page (titles 09 to 16) fetches the remaining ten items, taking the
        // grid to all 30.
        Press(s, "down");
        Assert.Equal(30, Table.PagePanel.grid.DataCount);
        Assert.Equal(new[] { "电影09", "电影10", "电影11", "电影12", "电影13", "电影14", "电影15", "电影16" }, Tiles());
        // 30 titles at eight per page make four pages, 1-8, 9-16, 17-24 and 25-30; pressing past
        // the fourth page keeps its six tiles and shows the last-page tip.
        Press(s, "down", 5);
        Assert.Equal("已经是最后一页啦~", Tip);
        Assert.Equal(new[] { "电影25", "电影26", "电影27", "电影28", "电影29", "电影30" }, Tiles());

        // The guide shows once; the first-page tip comes from the gaze tool bar.
        using var again = Open(prefs: s.PrefsFile);
        Tab(again, OnlineVideoTitleType.Movie);
        Gaze(again, "OnlineVideoManager/BottomPanel/PageButtons/PageUp");
        Assert.Equal("已经是第一页啦~", Tip);
        // Waiting lets the first-page tip clear before the grid is paged again, so the final
        // Null(Tip) checks only for the guide tip.
        again.Do("wait 2");
        Press(again, "down", 5);
        Assert.Equal("电影09", Tiles()[0]);
        Assert.Null(Tip);
    }

    /// <summary>
    /// lastPlaytime is in milliseconds and video_duration in seconds, as the expected labels show:
    /// 2700 s less 900000 ms leaves 30 minutes; 5400000 ms equals 5400 s, so the second entry is
    /// finished; 7200 s less 1000 ms is 7199 s, shown as 1 hour 59 minutes, so seconds are dropped.
    /// </summary>
    const string History = "{\"total\":3,\"data\":[" +
        "{\"movie_id\":2105,\"movie_title\":\"剧集05\",\"movie_img\":\"\",\"typeid\":2,\"total\":45,\"lastIndex\":2,\"lastPlaytime\":900000,\"video_duration\":2700}," +
        "{\"movie_id\":1103,\"movie_title\":\"电影03\",\"movie_img\":\"\",\"typeid\":1,\"total\":1,\"lastIndex\":0,\"lastPlaytime\":5400000,\"video_duration\":5400}," +
        "{\"movie_id\":1104,\"movie_title\":\"电影04\",\"movie_img\":\"\",\"typeid\":1,\"total\":1,\"lastIndex\":0,\"lastPlaytime\":1000,\"video_duration\":7200}]}";

    /// <summary>
    /// The history labels live under each tile's SelectedHistory child and are read here only after
    /// that tile has been focused.
    /// </summary>
    static string HistoryInfo(int tile, string label) =>
        Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>()[tile].transform.Find("SelectedHistory/" + label).GetComponent<UILabel>().text;

    [Fact]
    public void TheHistoryTabListsTheAndroidSidesHistoryAndDeletesItAfterTheConfirm()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.History);
        // Opening the history tab asks the Android side for the list; nothing shows until the
        // PlayHistoryList message below answers it.
        Assert.Contains("java: getPlayHistoryList()", s.Output.ToString());
        s.Do(Hub + "PlayHistoryList " + History, "wait 0.2");
        Assert.Equal(new[] { "剧集05", "电影03", "电影04" }, Tiles());
        Press(s, "down", 2);
        // lastIndex is zero-based: index 2 is shown as episode 3, and a single-part movie shows no
        // episode label.
        Assert.Equal(("剩余30分", "第3集"), (HistoryInfo(0, "TimeLabel"), HistoryInfo(0, "IndexLabel")));
        Press(s, "right");
        Assert.Equal(("已看完", ""), (HistoryInfo(1, "TimeLabel"), HistoryInfo(1, "IndexLabel")));
        Press(s, "right");
        Assert.Equal("剩余1小时59分", HistoryInfo(2, "TimeLabel"));

        // Up from the grid reaches the title bar's menu item, whose ok asks for a confirmation
        // before anything is deleted.
        Press(s, "up");
        s.Do("ok");
        Assert.Equal("是否删除历史记录", TipsPanel.Instance.TipLabel.text);
        // The first ok only shows the confirmation; the delete call to the Android side goes out
        // on the second.
        Assert.DoesNotContain("deleteAllPlayHistories", s.Output.ToString());
        s.Do("ok");
        Assert.Contains("java: deleteAllPlayHistories()", s.Output.ToString());
        Assert.Empty(Tiles());
        Assert.Equal("还没有播放记录，快去观看影片吧", Message);
    }

    /// <summary>
    /// Returns a filter row's option texts in item order, the first being the all option.
    /// </summary>
    static string[] Row(OnlineVideoSearchPanel row) => row.Items.Select(i => ((OnlineVideoSearchItem)i).TextLabel.text).ToArray();

    [Fact]
    public void TheFilterWindowReloadsTheTabThroughTheFilterRequest()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.Movie);
        // The menu key on a tab opens the filter window and gives it focus.
        s.Do("menu", "wait 0.2");
        OnlineVideoSearchWindow filter = OnlineVideoManager.Instance.SearchWindow;
        Assert.True(filter.Selected);
        Assert.Equal(new[] { "全部", "动作", "喜剧", "爱情", "科幻" }, Row(filter.CategoryPanel));
        Assert.Equal(new[] { "全部", "内地", "美国", "韩国" }, Row(filter.AreaPanel));
        Assert.Equal(new[] { "全部", "2016", "2015", "2014" }, Row(filter.YearPanel));
        Assert.Equal(new[] { "全部", "高清", "超清" }, Row(filter.QualityPanel));

        // Choosing the second category reloads the tab with that filter, leaving every fourth
        // movie, seven titles.
        s.Do("right", "ok", "wait 0.2");
        Assert.Equal(new[] { "电影04", "电影08", "电影12", "电影16", "电影20", "电影24", "电影28" }, Tiles());
        // A combination with no matches leaves the grid empty and shows the not-found message
        // instead.
        s.Do("down", "down", "down", "right", "right", "ok", "wait 0.2");
        Assert.Empty(Tiles());
        Assert.Equal("没有找到你想要的视频~", Message);
        s.Do("left", "ok", "wait 0.2");
        Assert.Equal(7, Tiles().Length);

        // Back hands focus to the table and logs the click, as the reportLog line shows.
        s.Do("back");
        Assert.False(filter.Selected);
        Assert.True(Table.Selected);
        Assert.Contains("java: reportLog(Click, [pagetype, D_list_select])", s.Output.ToString());

        // The title menu's 筛选 opens it too.
        s.Do("up", "down", "ok");
        Assert.True(filter.Selected);
    }

    [Fact]
    public void VoiceSearchFollowsTheAndroidSidesStagesAndListsTheResult()
    {
        using var s = Open();
        // Opening the voice search tab starts recording on the Android side, leaving the panel in
        // its record state.
        Tab(s, OnlineVideoTitleType.VoiceSearch);
        OVVoiceSearchPanel voice = Table.VoiceSearchPanel;
        Assert.Contains("java: startVoiceSearch()", s.Output.ToString());
        Assert.Equal(OVVoiceSearchPanel.VSearchState.record, voice.mState);
        Assert.True(voice.OKButton.activeSelf);
        // The RECOGNITION stage moves the panel to its search state, and the tips message replaces
        // the tip text.
        s.Do(Hub + "VoiceSearchStage RECOGNITION", Hub + "VoiceSearchTips 正在识别：电影");
        Assert.Equal(OVVoiceSearchPanel.VSearchState.search, voice.mState);
        Assert.Equal("正在识别：电影", voice.TipLabel.text);
        // The result is a JSON array; its titles fill the grid in order and the search page view
        // is logged.
        s.Do(Hub + "VoiceSearchResult [{\"movieid\":1102,\"title\":\"电影02\",\"hpic\":\"\",\"3d\":0},{\"movieid\":1301,\"title\":\"3D电影01\",\"hpic\":\"\",\"3d\":1}]", "wait 0.2");
        Assert.Equal(OVVoiceSearchPanel.VSearchState.showList, voice.mState);
        Assert.Equal(new[] { "电影02", "3D电影01" }, Tiles());
        Assert.Contains("java: reportLog(PV, [pagetype, D_list_search])", s.Output.ToString());

        // Back stops the Android voice search, hides the panel and reloads the HD tab.
        s.Do("back", "wait 0.2");
        Assert.Contains("java: stopVoiceSearch()", s.Output.ToString());
        Assert.False(voice.gameObject.activeSelf);
        Assert.Equal(OnlineVideoTitleType.HD, Table.CurrentType);
        Assert.Equal("剧集01", Tiles()[0]);

        // A network status of -1 keeps the panel in its tip state with the network text, and no
        // search is started.
        using var offline = Open(answers: "{\"getNetworkStatus\": -1}");
        Tab(offline, OnlineVideoTitleType.VoiceSearch);
        Assert.Equal(OVVoiceSearchPanel.VSearchState.tipInfo, Table.VoiceSearchPanel.mState);
        Assert.Equal("网络不给力，请稍后再试~", Table.VoiceSearchPanel.TipLabel.text);
        Assert.DoesNotContain("startVoiceSearch", offline.Output.ToString());
    }

    /// <summary>Opens a tab and the detail of the tile the remote reaches with that many downs (the first goes to the title menu).</summary>
    static Session OpenDetail(OnlineVideoTitleType tab, int downs)
    {
        Session s = Open();
        Tab(s, tab);
        Press(s, "down", downs);
        s.Do("ok", "wait 0.2");
        return s;
    }

    /// <summary>
    /// Builds one PlayHistory reply with every field present; index is the zero-based episode,
    /// progress is in milliseconds and duration in seconds, as in the History entries.
    /// </summary>
    static string PlayHistory(int id, int index, int progress, int duration) =>
        "{\"movie_id\":" + id + ",\"movie_title\":\"\",\"total\":45,\"movie_img\":\"\",\"play_url\":\"\",\"duration\":0,\"video_duration\":" + duration +
        ",\"typeid\":1,\"is_3d\":0,\"lastPlayDate\":0,\"lastIndex\":" + index + ",\"lastPlaytime\":" + progress +
        ",\"finish\":0,\"seq_str\":\"\",\"score\":0,\"play_time\":\"\",\"cate\":\"\",\"actors\":\"\",\"video_title\":\"\"}";

    [Fact]
    public void OkOnAMovieTileOpensItsDetailAndTheHistoryOffersToContinue()
    {
        // Two downs: the first goes to the title menu, the second to the first movie tile.
        using var s = OpenDetail(OnlineVideoTitleType.Movie, 2);
        OnlineVideoDetailWindow detail = OnlineVideoManager.Instance.DetailWindow;
        OLDetailMoviePanel movie = detail.MoviePanel;
        Assert.True(detail.Selected && detail.MovieMode && movie.gameObject.activeInHierarchy);
        Assert.Equal(new[] { "电影01", "年代：2015", "导演：导演B", "主演：演员B、演员C", "类型：喜剧", "简介：电影01的简介。" },
            new[] { movie.NameLabel, movie.InfoLabel, movie.DirectorLabel, movie.StarLabel, movie.TypeLabel, movie.DescriptionLabel }.Select(l => l.text));
        Assert.Equal("icon_1080p", movie.QualityMark.spriteName);
        // The score is split into its integer part and its decimal part with the point.
        Assert.Equal(("8", ".1"), (movie.ScoreMain.text, movie.ScorePoint.text));
        Assert.Equal(4, movie.StarSprites.Count(star => star.gameObject.activeSelf));
        Assert.Contains("java: reportLog(PageView, [pagetype, D_ol_detail, movieid, 1101, title, 电影01, movietypeid, 1])", s.Output.ToString());
        Assert.Contains("java: getPlayHistory(1101)", s.Output.ToString());
        // A history with progress labels the play button as continue; an empty PlayHistory message
        // turns it back to plain play.
        s.Do(Hub + "PlayHistory " + PlayHistory(1101, 0, 600000, 5400));
        Assert.Equal("继续播放", movie.m_MovieCD1ButtonLabel.text);
        s.Do(Hub + "PlayHistory");
        Assert.Equal("播放", movie.m_MovieCD1ButtonLabel.text);

        s.Do("back");
        Assert.False(detail.Selected);
        Assert.True(Table.Selected);

        // A detail that doesn't come shows the message instead of the loading panel.
        server.Dispose();
        Press(s, "right");
        s.Do("ok", "wait 0.2");
        Assert.False(detail.LoadingPanel.activeSelf);
        Assert.True(detail.MessagePanel.activeSelf);
    }

    /// <summary>
    /// Reads the range labels of a picker's range row in child order.
    /// </summary>
    static string[] Ranges(Component panel) => panel.GetComponentsInChildren<OnlineVideoSelectSetPageItem>().Select(r => r.TextLabel.text).ToArray();

    [Fact]
    public void ATvDetailShowsItsInfoTheEpisodeCountAndThePickerInRangesOf20()
    {
        // The third down reaches the first TV tile, a 45-episode series, which opens in TV mode
        // rather than movie mode.
        using var s = OpenDetail(OnlineVideoTitleType.TV, 3);
        Assert.False(OnlineVideoManager.Instance.DetailWindow.MovieMode);
        OLDetailTVWindow tv = OnlineVideoManager.Instance.DetailWindow.TVWindow;
        OLDetailTVInfoPanel info = tv.InfoPanel;
        Assert.Equal(new[] { "上映年代：2014", "导演：导演C", "主演：演员B、演员C", "地区：韩国", "类型：喜剧" },
            new[] { info.InfoLabel, info.DirectorLabel, info.StarLabel, info.AreaLabel, info.TypeLabel }.Select(l => l.text));
        Assert.Equal(("剧集05", "更新至第45集"), (tv.PlayPanel.NameLabel.text, tv.PlayPanel.UpdateSet.text));
        OLDetailSetWindow picker = tv.SetWindow;
        // The embedded picker splits 45 episodes into ranges of 20: 1-20, 21-40 and 41-45.
        Assert.Equal(new[] { "1-20", "21-40", "41-45" }, Ranges(picker.TitlePagePanel));
        Assert.Equal("第1集", picker.SetPagePanel.GetComponentsInChildren<OLDetailSetItem>()[0].TitleLabel.text);

        // A history at zero-based index 30 is episode 31, in the second range, so the picker jumps
        // there and marks that range selected.
        s.Do(Hub + "PlayHistory " + PlayHistory(2105, 30, 1000, 2700), "wait 0.6");
        Assert.Equal("继续播放", tv.PlayPanel.GetComponentsInChildren<OLDetailItem>()[0].label.text);
        Assert.Equal("第31集", picker.SetPagePanel.GetComponentsInChildren<OLDetailSetItem>()[0].TitleLabel.text);
        Assert.Equal(new[] { false, true, false }, picker.TitlePagePanel.GetComponentsInChildren<OnlineVideoSelectSetPageItem>().Select(r => r.Selected));

        // These keys end on the order control, whose ok reverses the ranges to 45-26, 25-6 and
        // 5-1, starting from the last episode.
        s.Do("down");
        Press(s, "right", 3);
        s.Do("right", "ok");
        Assert.Equal(new[] { "45-26", "25-6", "5-1" }, Ranges(picker.TitlePagePanel));
        Assert.Equal("第45集", picker.SetPagePanel.GetComponentsInChildren<OLDetailSetItem>()[0].TitleLabel.text);
    }

    [Fact]
    public void TheSelectSetWindowListsRangesOf21InSevenColumnsAndBackReturnsToTheDetail()
    {
        using var s = OpenDetail(OnlineVideoTitleType.TV, 3);
        // Right from the play button reaches the control that opens the full select-set window,
        // which hides the detail while it is shown.
        s.Do("right", "ok", "wait 0.2");
        OnlineVideoSelectSetWindow window = OnlineVideoManager.Instance.SelectSetWindow;
        Assert.True(window.Selected);
        Assert.False(OnlineVideoManager.Instance.DetailWindow.gameObject.activeSelf);
        // This window groups episodes by 21, seven columns of three rows: 1-21, 22-42 and 43-45.
        Assert.Equal(new[] { "1-21", "22-42", "43-45" }, Ranges(window.PagePanel));
        // Cells without a SetIndex are blank padding on a short range and are left out.
        string[] Cells() => window.SelectSetPanel.GetComponentsInChildren<OnlineVideoSelectSetItem>().Where(c => c.SetIndex != null).Select(c => c.TextLabel.text).ToArray();
        Assert.Equal(Enumerable.Range(1, 21).Select(i => i.ToString()), Cells());
        Assert.Equal(7, window.SelectSetPanel.ColumnLimit);
        // Down from the first cell lands on index 7, one full row of seven further on.
        s.Do("down");
        Assert.Equal(7, window.SelectSetPanel.FocusedItemIndex);

        // The keys pick the third range, which shows only 43 to 45.
        s.Do("up", "up", "right", "right", "ok");
        Assert.Equal(new[] { "43", "44", "45" }, Cells());
        s.Do("back", "wait 0.2");
        Assert.False(window.Selected);
        Assert.True(OnlineVideoManager.Instance.DetailWindow.Selected);
    }

    [Fact]
    public void TheLastEpisodeOfARangeAndABitKeepsARangeOfItsOwnAndPlays()
    {
        // The fourth down reaches a series of 21 episodes: one more than a range of 20, so episode
        // 21 gets a range of its own.
        using var s = OpenDetail(OnlineVideoTitleType.TV, 4);
        Assert.Equal("剧集09", OnlineVideoManager.Instance.DetailWindow.TVWindow.PlayPanel.NameLabel.text);
        Assert.Equal(new[] { "1-20", "21-21" }, Ranges(OnlineVideoManager.Instance.DetailWindow.TVWindow.SetWindow.TitlePagePanel));

        s.Do("back", "wait 0.2");
        Press(s, "right");
        // The next tile has 22 episodes, one more than this window's range of 21, giving 1-21 and
        // 22-22.
        s.Do("ok", "wait 0.2", "right", "ok", "wait 0.2");
        OnlineVideoSelectSetWindow window = OnlineVideoManager.Instance.SelectSetWindow;
        Assert.Equal(new[] { "1-21", "22-22" }, Ranges(window.PagePanel));
        s.Do("up", "right", "ok");
        Assert.Equal(new[] { "22" }, window.SelectSetPanel.GetComponentsInChildren<OnlineVideoSelectSetItem>().Where(c => c.SetIndex != null).Select(c => c.TextLabel.text));
        // An empty PlayHistory reply lets playback start from the chosen episode with no progress.
        s.Do("down", "ok", "wait 0.5", Hub + "PlayHistory", "wait 0.5");
        // CurrentSet is zero-based: episode 22 is index 21, while the player's name label shows
        // 22.
        Assert.Equal(21, OnlineVideoPlayerWindow.CurrentSet);
        Assert.Equal("剧集10  第 22 集", OnlineVideoManager.Instance.PlayerManager.PlayerWindow.ControlPanel.InfoPanel.NameLabel.text);
    }

    [Fact]
    public void MenuTogglesTheLockScreenAndBackFromTheTitlesLeavesForTheLauncher()
    {
        // Gives the same empty installed-games answer the launcher test uses, since the last back
        // here loads the launcher.
        using var s = Open(answers: "{\"getInstallGameInfosForUnity\": \"[]\"}");
        LockScreenWin lockScreen = OnlineVideoManager.Instance.LockScreenWindow;
        Assert.False(lockScreen.mLockUI.activeSelf);
        s.Do("menu");
        Assert.True(lockScreen.IsShow);
        s.Do("menu");
        Assert.False(lockScreen.IsShow);
        // Back while the lock screen is shown closes it instead of leaving the scene.
        s.Do("menu", "back");
        Assert.False(lockScreen.IsShow);

        // From the grid, back first returns focus to the title bar; only a back from the title bar
        // leaves for the launcher.
        Press(s, "down");
        s.Do("back");
        Assert.True(Table.TitlePanel.Selected);
        Assert.DoesNotContain("scene: launcher", s.Output.ToString());
        s.Do("back", "wait 0.1");
        Assert.Contains("scene: launcher", s.Output.ToString());
    }

    [Fact]
    public void TheEmptyHistoryAndTheNetworkErrorHaveTheirTexts()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.History);
        s.Do(Hub + "PlayHistoryList {\"total\":0,\"data\":[]}");
        Assert.Equal("还没有播放记录，快去观看影片吧", Message);
        // An empty history also hides the title menu, so there is nothing to delete.
        Assert.False(Table.TitlePanel.m_TitleMenu.activeSelf);

        // With the server gone, a freshly opened scene shows the network-error message and no
        // tiles.
        server.Dispose();
        using var offline = Open();
        Assert.Equal("网络异常", Message);
        Assert.Empty(Tiles());
    }

    /// <summary>
    /// A detail holding only an episode count and an empty album list, enough for the pickers to
    /// build their ranges.
    /// </summary>
    static OnlineVideoDetail Episodes(int total) =>
        new OnlineVideoDetail { Id = 2105, TypeId = 2, Total = total, Name = "", Score = "0", Albums = new System.Collections.Generic.List<AlbumData>() };

    [Fact]
    public void BothEpisodePickersSplitTheEpisodesIntoRangesEitherWay()
    {
        using var s = Open();
        OnlineVideoDetailWindow detail = OnlineVideoManager.Instance.DetailWindow;
        // Showing the detail first sets up the TV window; each callback below then replaces its
        // detail.
        detail.Show(2105);
        OLDetailSetWindow embedded = detail.TVWindow.SetWindow;
        // Each case gives the ascending ranges, then the ranges after the second order option is
        // picked; 22 episodes in 20s give 1-20 and 21-22 ascending, and 22-3 and 2-1 descending.
        foreach (var (total, up, down) in new[] { (1, "1-1", "1-1"), (20, "1-20", "20-1"), (22, "1-20 21-22", "22-3 2-1") })
        {
            // Every new detail starts ascending again, even though the previous case left the
            // picker descending.
            detail.OnlineVideoDetailCallback(Episodes(total));
            Assert.Equal(up, string.Join(" ", Ranges(embedded.TitlePagePanel)));
            embedded.OrderPanel.Items[1].Select();
            Assert.Equal(down, string.Join(" ", Ranges(embedded.TitlePagePanel)));
        }

        OnlineVideoSelectSetWindow window = OnlineVideoManager.Instance.SelectSetWindow;
        // The window uses 21 per range, so 42 episodes give 1-21 and 22-42, reversed as 42-22 and
        // 21-1.
        foreach (var (total, up, down) in new[] { (2, "1-2", "2-1"), (21, "1-21", "21-1"), (42, "1-21 22-42", "42-22 21-1") })
        {
            OnlineVideoManager.Instance.SelectSet(Episodes(total));
            Assert.Equal(up, string.Join(" ", Ranges(window.PagePanel)));
            window.OrderPanel.Items[1].Select();
            Assert.Equal(down, string.Join(" ", Ranges(window.PagePanel)));
        }
    }

    [Fact]
    public void HeadScrollingTheDescendingEpisodesMarksTheRangeOfTheTopEpisode()
    {
        using var s = Open(false);
        const string Picker = "ViewWindows/DetailWindow/TVWindow/SetWindow/";
        Gaze(s, "ViewWindows/TableWindow/TitlePanel/TV");
        Gaze(s, "ViewWindows/TableWindow/PagePanel/grid/item4");
        // Gazing the Descend option orders the episodes from the last one down before the picker
        // is scrolled.
        Gaze(s, Picker + "OrderPanel/Descend");
        // The gaze stays on the next-page button for 11.1 seconds, scrolling line by line until
        // the gaze is removed.
        s.Do("gaze " + Picker + "PageControlPanel/SetPageNexBtn", "wait 11.1", "gaze");
        OLDetailSetWindow picker = OnlineVideoManager.Instance.DetailWindow.TVWindow.SetWindow;
        // Line 20 of 45 descending starts with episode index 24, in the second range (25-6).
        Assert.Equal(20, picker.SetPageGrid.CurrentLineIndex);
        Assert.Equal(1, picker.TitlePagePanel.SelectedItemGlobalIndex);
    }

    [Fact]
    public void ListRepliesGoToTheListAskedForAndWaitForTheLiveRooms()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.Movie);
        // A history list reply arriving while the Movie tab shows does not replace its tiles.
        s.Do(Hub + "PlayHistoryList " + History);
        Assert.Equal("电影01", Tiles()[0]);

        var hub = OnlineVideoAndroidInterface.Instance;
        OnlineVideoListData got = null;
        // Replacing the callback lets the test catch each list the interface builds, without any
        // UI.
        hub.GetOnlineVideoCallback = list => got = list;
        // While waiting for live info, a list reply is held back until the live-room list arrives,
        // and both are then joined into one result.
        hub.SetWaitLiveInfo(true);
        hub.LoadListData("{\"total\":1,\"data\":[{\"movie_id\":7,\"movie_title\":\"a\"}]}", 0);
        Assert.Null(got);
        hub.LoadLiveListData("[{\"room_id\":5,\"room_name\":\"r\",\"room_horizontal_pic\":\"\",\"room_status\":1}]");
        // The joined result keeps the list's index and total, and each live room becomes a joint
        // video of item type 1.
        Assert.Equal((0, 1, 7, 5, 1), (got.Index, got.TotalNumber, got.Videos[0].Id, got.JointVideos[0].Id, got.JointVideos[0].ItemType));
        // A null list still reaches the callback with total -1 and no joint videos.
        hub.LoadListData(null, 6);
        Assert.Equal((6, -1, null), (got.Index, got.TotalNumber, got.JointVideos));
        hub.SetWaitLiveInfo(false);
        // Without the wait, entries shaped with video_id become item type 3, take normal_video_url
        // as their play URL and are not 3D when their 3D URL is empty.
        hub.LoadListData("{\"total\":2,\"data\":[{\"video_id\":3,\"video_title\":\"b\",\"video_image\":\"\",\"3d_video_url\":\"\",\"normal_video_url\":\"u\"}]}", 7);
        Assert.Equal((7, 3, 3, "u", 0), (got.Index, got.Videos[0].ItemType, got.Videos[0].Id, got.Videos[0].PlayURL, got.Videos[0].m_Is3D));
    }
}
