/*
 * Drives the panorama list scenes through a Session, typing the Android side's replies in as
 * PanoramaAndroidInterface messages and rewriting its answer file mid-test. Helpers build the
 * list, detail and item JSON those replies carry; Open clears the static list caches and tab index
 * before starting a scene, so each test begins empty. Each instance serves a fresh temporary
 * folder for the v.example and cdn.example hosts and removes it on Dispose. Asserts read the table
 * and detail windows, the current message box, and the java: and scene: lines in the session
 * output.
 */
using System.IO;
using System.Linq;
using ralrarex.Panorama.List.Scripts;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.List.Scripts.Panels;
using ralrarex.Panorama.List.Scripts.Windows;
using Xunit;

/// <summary>The panorama lists' jobs, run through the host: the Android side's replies are typed in as its messages.</summary>
public partial class PanoramaTests : System.IDisposable
{
    /// <summary>
    /// Joined into a session's answer JSON, it makes the Android side's loadJsonDataForUnity call
    /// answer true; the list data itself comes later as a reply.
    /// </summary>
    const string Lists = "\"loadJsonDataForUnity\": true";

    /// <summary>
    /// The more text is appended raw inside the object, so it must begin with a comma; the download
    /// URL always points at cdn.example under the item's id.
    /// </summary>
    static string Item(string id, string title, int type, string more = "") =>
        $"{{\"id\":\"{id}\",\"title\":\"{title}\",\"type\":{type},\"downloadurl\":\"http://cdn.example/{id}.jpg\"{more}}}";

    static string Reply(string method, string json) => "send PanoramaAndroidInterface " + method + " " + json;

    /// <summary>
    /// Builds a listDataCallBack page: the list type, the tab index, the total, whether this is the
    /// last page, and the items.
    /// </summary>
    static string List(int type, int index, int total, bool end, params string[] items) =>
        Reply("listDataCallBack", $"{{\"total_num\":{total},\"res_type\":{type},\"index\":{index},\"end\":{(end ? "true" : "false")},\"data\":[{string.Join(",", items)}]}}");

    /// <summary>
    /// Every detail carries a 3.9 score from 120 ratings, shown as three stars; more adds the
    /// resource type's own fields.
    /// </summary>
    static string Detail(string id, int type, string more) =>
        Reply("detailCallBack", $"{{\"res_id\":\"{id}\",\"res_type\":{type},\"res_title\":\"太空\",\"res_thumb\":\"\",\"res_describe\":\"星空\",\"res_is_payment\":\"0\"," +
              $"\"res_payment\":0,\"res_new_flag\":0,\"res_score\":3.9,\"res_score_count\":120{more}}}");

    /// <summary>
    /// Video detail fields: a download count of 15000 is shown as 1.5 in units of ten thousand.
    /// </summary>
    const string Vod = ",\"res_video_is_live\":\"0\",\"res_downloadSD_url\":\"u.mp4\",\"res_downloadHD_url\":\"\",\"res_video_dimension\":\"2D\",\"res_video_play_mode\":\"1\"," +
                       "\"res_video_duration\":\"60\",\"res_download_count\":15000,\"res_general_playurl\":\"g\",\"res_standard_playurl\":\"s\",\"res_high_playurl\":\"h\"";

    /// <summary>Starts a list scene afresh (the lists' caches are static); with the remote, as the start page leaves it.</summary>
    static void Open(Session s, string scene)
    {
        // The list caches are static and outlive a scene, so without this a test would see the
        // previous test's items.
        PanoramaTablePanelBase.ClearData();
        PanoramaWindowManager.CurrentTabIndex = null;
        PlayerData.HeadControl = false;
        s.Start(scene).Do("remote on", "wait 1");
    }

    /// <summary>The online sources' hosts (v.example, cdn.example): a folder served on loopback, where a missing file answers 404.</summary>
    readonly string served = Directory.CreateTempSubdirectory("sources").FullName;
    readonly GameServer sources;

    public PanoramaTests()
    {
        sources = new GameServer(served);
        // Both hosts map to the one folder server, so a URL resolves only if the test writes that
        // file into served.
        System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "http://v.example=" + sources.Url + ",http://cdn.example=" + sources.Url);
    }

    public void Dispose()
    {
        // The next test then starts in head control until its Open turns it off.
        PlayerData.HeadControl = true; // as a run starts
        sources.Dispose();
        Directory.Delete(served, true);
        System.Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
    }

    static PanoramaTableWindow Window => PanoramaWindowManager.Instance.TableWindow;
    static PanoramaDetailWindow DetailWin => PanoramaWindowManager.Instance.DetailWindow;
    static PanoramaTableItem[] Cells(PanoramaTablePanelBase panel) => panel.PagePanel.Items.Cast<PanoramaTableItem>().Where(c => c.Data != null).ToArray();
    /// <summary>
    /// Rewrites java.json beside the prefs file; the Android side's calls made after it, such as
    /// the list's periodic file checks, get these answers.
    /// </summary>
    static void Answer(Session s, string json) => File.WriteAllText(Path.Combine(Path.GetDirectoryName(s.PrefsFile), "java.json"), json);
    /// <summary>
    /// Null when no message box is open, so Assert.Null(Message) means nothing was shown.
    /// </summary>
    static string Message => MessageBox.Current == null ? null : MessageBox.Current.ContentLabel.text;

    [Fact]
    public void TheListAsksForPagesAndShowsTheItems()
    {
        using var s = new Session("{" + Lists + "}");
        Open(s, "PanoramaVideo");
        // The first request asks for page 1 of tab 0 of list type 1.
        Assert.Contains("java: loadJsonDataForUnity(1, 0, 1)", s.Output.ToString());
        s.Do(List(1, 0, 3, false,
                  Item("1", "海底世界海底世界海底世界海底世界海底", 1, ",\"hd_download_url\":\"h.mp4\",\"play_mode\":\"1\",\"new_flag\":\"1\""),
                  Item("2", "太空", 1, ",\"video_dimension\":\"3D\",\"hd_download_url\":\"h.mp4\",\"is_payment\":\"3\",\"payment\":8,\"isBuy\":false")),
             "wait 1");
        // A reply with end false makes the list ask for page 2; the final reply with end true
        // stops it, so page 3 is never asked for.
        Assert.Contains("java: loadJsonDataForUnity(1, 0, 2)", s.Output.ToString());
        s.Do(List(1, 0, 3, true, Item("3", "冰川", 1, ",\"is_payment\":\"4\",\"payment\":2,\"isBuy\":true")), "wait 1");

        PanoramaTableItem[] cells = Cells(Window.NormalTablePanel);
        // The 18-character title is cut to its first 16 characters plus an ellipsis.
        Assert.Equal(new[] { "海底世界海底世界海底世界海底世界...", "太空", "冰川" }, cells.Select(c => c.TitleLabel.text));
        Assert.Equal(new[] { true, false, false }, cells.Select(c => c.HdFlag.activeSelf));
        Assert.Equal(new[] { false, true, false }, cells.Select(c => c._3DFlag.activeSelf));
        Assert.Equal(new[] { true, false, false }, cells.Select(c => c.NewFlag.activeSelf));
        // Payment type 3 prices in one currency and 4 in the other; the unbought paid item shows
        // buy, the bought one play, and the free one download.
        Assert.Equal(new[] { "魔豆:0", "魔豆:8", "魔币:2" }, cells.Select(c => c.PriceLabel.text));
        Assert.Equal(new[] { "freedownload", "buy", "freeplay" }, cells.Select(c => c.BottomStatusSprite.spriteName));
        Assert.DoesNotContain("loadJsonDataForUnity(1, 0, 3)", s.Output.ToString());
    }

    [Fact]
    public void APageWithoutAnIndexShowsItsItemsThoughATitleHoldsTheWord()
    {
        using var s = new Session("{" + Lists + "}");
        Open(s, "PanoramaVideo");
        // The page has no index field, and the title holding the word index must not be taken for
        // one.
        s.Do(Reply("listDataCallBack", "{\"total_num\":1,\"res_type\":1,\"end\":true,\"data\":[" + Item("1", "index", 1) + "]}"), "wait 1");
        Assert.Equal(new[] { "index" }, Cells(Window.NormalTablePanel).Select(c => c.TitleLabel.text));
    }

    [Fact]
    public void EachTabLoadsItsOwnListAndTellsAnEmptyOrFailedOne()
    {
        using var s = new Session("{}");
        Open(s, "PanoramaPicture");
        // The picture tab with no list answer shows the empty-download message.
        Assert.Equal("还没有下载过资源~", Window.NormalTablePanel.MessageLabel.text);
        s.Do("right", "ok", "wait 1");
        Assert.False(Window.NormalTablePanel.gameObject.activeSelf);
        Assert.True(Window.DownloadedTablePanel.gameObject.activeSelf);
        // Switching to the downloaded tab hides the normal panel and asks for list type 3, tab 1,
        // page 1.
        Assert.Contains("java: loadJsonDataForUnity(3, 1, 1)", s.Output.ToString());
        // A reply cut off mid-JSON is treated as a failure and shows the network message on that
        // tab's panel.
        s.Do(Reply("listDataCallBack", "{\"res_type\":"));
        Assert.Equal("网络不给力，请稍后再试~", Window.DownloadedTablePanel.MessageLabel.text);
        Assert.True(Window.DownloadedTablePanel.MessageLabel.gameObject.activeSelf);
    }

    [Fact]
    public void TheListAndItsPlaceComeBackAfterAViewer()
    {
        using var s = new Session("{" + Lists + ", \"getNetworkStatus\": 4}");
        Open(s, "PanoramaPicture");
        s.Do(List(3, 0, 12, true, Enumerable.Range(0, 12).Select(i => Item("" + i, "图" + i, 3)).ToArray()), "wait 2");
        // The last ok opens the focused picture in the viewer scene.
        s.Do("down", "wait 0.4", "down", "wait 0.4", "down", "wait 0.4", "right", "wait 0.4", "ok", "wait 0.2");
        Assert.Contains("scene: PanoImage", s.Output.ToString());

        s.Do("back", "wait 2");
        // Only output after the return to the list scene is checked, so the first load's request
        // does not count.
        string afterReturn = s.Output.ToString().Split("scene: PanoramaPicture").Last();
        Assert.DoesNotContain("loadJsonDataForUnity", afterReturn);
        Assert.Equal(12, Cells(Window.NormalTablePanel).Length);
        Assert.Equal(9, Window.NormalTablePanel.PagePanel.FocusedItemIndex);
        Assert.Equal(1, Window.NormalTablePanel.PagePanel.grid.CurrentLineIndex);
    }

    [Fact]
    public void DownloadRepliesMoveTheCellsAndAFinishedFileTurnsThemToPlay()
    {
        using var s = new Session("{" + Lists + ", \"getDownloadPath\": \"/sdcard/vr\", \"isFileExist\": \"1\"}");
        Open(s, "PanoramaVideo");
        const string Mp4 = ",\"play_mode\":\"1\",\"sd_download_url\":\"http://cdn.example/v.mp4\"";
        s.Do(List(1, 0, 2, true, Item("7", "极光", 1, Mp4), Item("8", "雪山", 1, Mp4)), "wait 1");
        // Each item's file is checked by download path, title, extension and id when the list
        // loads.
        Assert.Contains("java: isFileExist(/sdcard/vr, 极光, .mp4, 7, 1)", s.Output.ToString());
        // Progress 45 shows as 0.45 on the first cell's bar; downloadstate 1 marks the second cell
        // paused.
        s.Do(Reply("downloadingCallBack", "{\"id\":\"7\",\"progress\":45}"), Reply("downloadingCallBack", "{\"id\":\"8\",\"progress\":10,\"downloadstate\":\"1\"}"));
        PanoramaTableItem[] cells = Cells(Window.NormalTablePanel);
        Assert.Equal(0.45f, cells[0].DownloadProgess.value, 3);
        Assert.Equal(1f, cells[0].DownloadProgressForeground.color.a);
        Assert.True(cells[0].DownloadingFlag.activeSelf);
        Assert.True(cells[1].PauseFlag.activeSelf);

        // An isFileExist answer of 0 means the file is there; within a second the list's poll
        // turns the downloading cell to play and fades its bar, while the paused cell stays
        // paused.
        Answer(s, "{\"isFileExist\": \"0\"}");
        s.Do("wait 1");
        Assert.Equal("freeplay", cells[0].BottomStatusSprite.spriteName);
        Assert.Equal(0f, cells[0].DownloadProgressForeground.color.a);
        Assert.True(cells[1].PauseFlag.activeSelf);
    }

    [Fact]
    public void TheDownloadedTabDeletesTheCheckedItemsAfterAConfirm()
    {
        using var s = new Session("{" + Lists + ", \"isFileExist\": \"0\"}");
        Open(s, "PanoramaPicture");
        s.Do("right", "ok", "wait 1", List(3, 1, 2, true, Item("5", "甲", 3), Item("6", "乙", 3)), "wait 1");
        PanoramaDownloadedTablePanel tab = Window.DownloadedTablePanel;
        // Down then ok on the first control enters edit mode; an ok with nothing checked asks for
        // at least one item.
        s.Do("down", "ok");
        Assert.True(tab.IsEditMode);
        s.Do("ok");
        Assert.Equal("请至少选择一个资源", Message);
        // Only the first item ends up checked before the delete confirmation, so only id 5 is
        // deleted and 6 stays.
        s.Do("ok", "down", "wait 0.4", "ok", "wait 0.4", "up", "ok");
        Assert.Equal("确认删除这些资源吗？", Message);
        s.Do("ok", "wait 0.5");
        Assert.Contains("java: deleteDownloadItemForUnity(5)", s.Output.ToString());
        Assert.DoesNotContain("deleteDownloadItemForUnity(6)", s.Output.ToString());
        Assert.Equal(new[] { "乙" }, Cells(tab).Select(c => c.TitleLabel.text));
        // Finishing the delete leaves edit mode.
        Assert.False(tab.IsEditMode);
    }

    [Theory]
    [InlineData(true, 2, null)]
    [InlineData(false, 4, null)]
    [InlineData(false, 2, "当前为3/4G网络\n是否继续观看在线图片")]
    [InlineData(false, -1, "没有网络！")]
    public void APictureShowsFromItsFileOrOnlineAsTheNetworkAllows(bool saved, int network, string message)
    {
        using var s = new Session();
        string folder = Path.GetDirectoryName(s.PrefsFile);
        // A file named after the item title in the download folder counts as a saved copy, so the
        // viewer opens it offline.
        if (saved) File.WriteAllText(Path.Combine(folder, "西湖.jpg"), "");
        Answer(s, $"{{{Lists}, \"getDownloadPath\": \"{folder}\", \"getNetworkStatus\": {network}}}");
        Open(s, "PanoramaPicture");
        s.Do(List(3, 0, 1, true, Item("3", "西湖", 3)), "wait 1", "down", "wait 0.4", "ok");
        // Network status 4 and a saved file open without a prompt; status 2 asks about mobile data
        // first; -1 reports no network and opens nothing.
        Assert.Equal(message, Message);
        s.Do("ok");
        Assert.Equal(network >= 0, s.Output.ToString().Contains("scene: PanoImage"));
        // IsOnline is true only when no saved file was found.
        if (network >= 0) Assert.Equal(!saved, ((PanoramaPictureParameter)PanoramaJumpLogic.PanoramaParameter).IsOnline);
    }

    /// <summary>Opens the first item's detail in the video list and gives the detail reply.</summary>
    static void OpenDetail(Session s, string item, string detail)
    {
        Open(s, "PanoramaVideo");
        // Down then ok opens the first item's detail, and the detail reply arrives after it.
        s.Do(List(1, 0, 1, true, item), "wait 1", "down", "wait 0.4", "ok", "wait 0.2", detail, "wait 0.2");
    }

    /// <summary>
    /// A free 3D panorama video in play mode 1 with an HD download URL.
    /// </summary>
    const string Free3D = ",\"play_mode\":\"1\",\"video_dimension\":\"3D\",\"is_panorama\":\"1\",\"hd_download_url\":\"http://cdn.example/2.mp4\"";

    [Fact]
    public void TheDetailShowsTheReply()
    {
        using var s = new Session("{" + Lists + "}");
        OpenDetail(s, Item("2", "太空", 1, Free3D), Detail("2", 2, Vod));
        // Opening the detail asks the Android side for it by id.
        Assert.Contains("java: getResourceDetail(2)", s.Output.ToString());
        PanoramaDetailWindow d = DetailWin;
        Assert.Equal(("太空", "视频", "3D", "星空"), (d.TitleLabel.text, d.TypeLabel.text, d.Dimension.text, d.DescriptionLabel.text));
        // The rating reads score/count, and the 15000 downloads show as 1.5 ten-thousands.
        Assert.Equal(("3.9分/120人", "下载：", "1.5万次"), (d.RateLabel.text, d.DownloadTitleLabel.text, d.DownloadLabel.text));
        Assert.Equal(3, d.Stars.Count(star => star.activeSelf));
        Assert.True(d.HdFlag.activeSelf);
        // The time row is only for live items and stays hidden here.
        Assert.False(d.TimeObject.activeSelf);
        Assert.Equal("下 载", d.DetailButton.Label.text);
        s.Do("back");
        Assert.True(Window.NormalTablePanel.gameObject.activeInHierarchy);
    }

    [Theory]
    [InlineData(2, ",\"res_video_is_live\":\"1\",\"res_general_playurl\":\"g\",\"res_standard_playurl\":\"s\",\"res_high_playurl\":\"h\",\"res_onlineview_count\":9," +
                   "\"res_video_live_stime\":\" 2026-05-01 11:00 \",\"res_video_live_etime\":\"2026-05-01 13:00\",\"res_expire_time\":\"\"", "直播")]
    [InlineData(4, ",\"res_download_url\":\"r.zip\",\"res_download_count\":3", "漫游")]
    [InlineData(6, ",\"res_download_url\":\"r.jpg\",\"res_download_count\":3", "图片")]
    public void TheDetailsResourceTypeNamesItsKind(int type, string more, string kind)
    {
        using var s = new Session("{" + Lists + "}");
        OpenDetail(s, Item("2", "太空", 1), Detail("2", type, more));
        // Type 2 with the live flag names it live, type 4 roaming and type 6 picture; only live
        // shows the start time, with the padding spaces trimmed.
        Assert.Equal(kind, DetailWin.TypeLabel.text);
        Assert.Equal(kind == "直播", DetailWin.TimeObject.activeSelf);
        if (kind == "直播") Assert.Equal("2026-05-01 11:00", DetailWin.StartTimeLabel.text);
    }

    [Theory]
    [InlineData("0", "false", true, false)]
    [InlineData("0", "true", false, true)]
    [InlineData("1", "true", true, false)]
    [InlineData("2", "true", true, true)]
    public void ThePlayModeLaysOutTheButtons(string mode, string bought, bool main, bool online)
    {
        using var s = new Session("{" + Lists + "}");
        OpenDetail(s, Item("2", "太空", 1, $",\"play_mode\":\"{mode}\",\"is_payment\":\"3\",\"isBuy\":{bought}"), Detail("2", 2, Vod));
        // Mode 0 unbought shows only the main button and bought only online play; mode 1 shows
        // only the main button; mode 2 shows both.
        Assert.Equal((main, online), (DetailWin.DetailButton.gameObject.activeSelf, DetailWin.DetailButton_OnlinePlay.gameObject.activeSelf));
        // Focus goes to online play whenever it is shown, otherwise to the main button.
        Assert.True((online ? DetailWin.DetailButton_OnlinePlay : DetailWin.DetailButton).Focused);
    }

    [Fact]
    public void BuyingNeedsALoginAConfirmAndThePaymentReply()
    {
        using var s = new Session("{" + Lists + "}");
        OpenDetail(s, Item("2", "太空", 1, ",\"play_mode\":\"1\",\"is_payment\":\"3\",\"payment\":8,\"isBuy\":false"), Detail("2", 2, Vod));
        Assert.Equal("购 买", DetailWin.DetailButton.Label.text);
        s.Do("ok");
        // Buying when not logged in only asks for a login.
        Assert.Equal("请先登录再购买哦~", Message);
        Answer(s, "{\"isLogin\": true}");
        // After the login answer, one ok closes the prompt and the next opens the confirmation
        // with the title and the price.
        s.Do("ok", "ok");
        Assert.Equal(("太空", "8魔豆"), (MessageBox.Current.TitleLabel.text, Message));
        // The payment call sends the item id and payment type; status 3 reports a low balance and
        // leaves the button on buy.
        s.Do("ok", Reply("payCallBack", "{\"statusCode\":\"3\"}"));
        Assert.Contains("java: PayForUnity(2, 3)", s.Output.ToString());
        Assert.Equal("余额不足，快去充值吧~", Message);
        Assert.Equal("购 买", DetailWin.DetailButton.Label.text);

        // Status 0 reports success and turns the button to download, and back shows the list cell
        // as downloadable too.
        s.Do("ok", "ok", "ok", Reply("payCallBack", "{\"statusCode\":\"0\"}"));
        Assert.Equal("购买成功", Message);
        Assert.Equal("下 载", DetailWin.DetailButton.Label.text);
        s.Do("ok", "back", "wait 0.5");
        Assert.Equal("freedownload", Cells(Window.NormalTablePanel)[0].BottomStatusSprite.spriteName);
    }

    [Theory]
    [InlineData("\"getHdTestResult\": 1, \"isDownloadOverFiveTimes\": false", null, "登录后下载更多精彩内容")]
    [InlineData("\"getHdTestResult\": 1, \"isLogin\": true", "carrier", "您已禁止使用数据流量下载")]
    [InlineData("\"isLogin\": true, \"getHdTestResult\": 0", null, "请退出魔镜，返回至设置中进行高清能力测试")]
    [InlineData("\"isLogin\": true, \"getHdTestResult\": 2", null, "很抱歉，您的手机不支持播放高清视频")]
    [InlineData("\"getHdTestResult\": 1, \"isDownloadOverFiveTimes\": true, \"isAllowGprsDownload\": true", "carrier", null)]
    public void DownloadingPassesTheGuestTheMobileDataAndTheHdGates(string answers, string network, string message)
    {
        using var s = new Session();
        // UNITY_NETWORK set to carrier stands for mobile data; it is cleared in finally so a
        // failed step cannot leak it into other tests.
        System.Environment.SetEnvironmentVariable("UNITY_NETWORK", network);
        try
        {
            OpenDetail(s, Item("2", "太空", 1, Free3D), Detail("2", 2, Vod));
            Answer(s, "{" + answers + "}");
            s.Do("ok");
        }
        finally { System.Environment.SetEnvironmentVariable("UNITY_NETWORK", null); }
        // Each message case stops the download; only the last answers, with mobile-data downloads
        // allowed, start it and count it.
        Assert.Equal(message, Message);
        Assert.Equal(message == null, s.Output.ToString().Contains("java: startDownloadForPanorama({\"type\":\"1\",\"title\":\"太空\""));
        Assert.Equal(message == null, s.Output.ToString().Contains("java: addDownloadNum()"));
    }

    [Fact]
    public void TheMainButtonPausesAndResumesTheDownload()
    {
        using var s = new Session("{" + Lists + ", \"isLogin\": true, \"getHdTestResult\": 1}");
        OpenDetail(s, Item("2", "太空", 1, Free3D), Detail("2", 2, Vod));
        // A progress of 30 switches the main button to pause with its slider at 0.3.
        s.Do("ok", Reply("downloadingCallBack", "{\"id\":\"2\",\"progress\":30}"));
        Assert.Equal(("暂 停", 0.3f), (DetailWin.DetailButton.Label.text, DetailWin.DetailButton.DownloadSlider.value));
        s.Do("ok");
        Assert.Contains("java: pauseDownload(2)", s.Output.ToString());
        Assert.Equal("继 续", DetailWin.DetailButton.Label.text);
        // Resuming calls startDownloadForPanorama again, so it appears twice in the output.
        s.Do("ok");
        Assert.Equal(2, s.Output.ToString().Split("java: startDownloadForPanorama(").Length - 1);
        Assert.Equal("暂 停", DetailWin.DetailButton.Label.text);

        // The download ends while the detail stays open: the hidden list's poll notices the file.
        Answer(s, "{" + Lists + ", \"isLogin\": true, \"getHdTestResult\": 1, \"isFileExist\": \"0\", \"getNetworkStatus\": 4}");
        // Progress 100 alone does not change the button; the play label comes once the poll finds
        // the file, within the two-second wait.
        s.Do(Reply("downloadingCallBack", "{\"id\":\"2\",\"progress\":100}"), "wait 2");
        Assert.Equal("播 放", DetailWin.DetailButton.Label.text);
        s.Do("ok");
        // Playing a 3D panorama video opens the 3D 360 viewer scene.
        Assert.Contains("scene: Pano3DVideo_360", s.Output.ToString());
    }

    [Theory]
    [InlineData("PanoramaVideo", 1, ",\"play_mode\":\"0\",\"sd_play_url\":\"http://cdn.example/s.m3u8\"", "1", "Pano2DVideo_Online", null)]
    [InlineData("PanoramaVideo", 1, ",\"play_mode\":\"1\",\"sd_download_url\":\"http://cdn.example/v.mp4\"", "0", "Pano2DVideo", "file:///sdcard/vr/太空.mp4")]
    [InlineData("PanoramaRoaming", 6, "", "0", "PanoRoaming", "/sdcard/vr/2/")]
    public void PlayingLaunchesTheViewerWithItsParameters(string scene, int type, string more, string file, string viewer, string path)
    {
        // isFileExist 0 marks the file present, so the mode 1 video plays from its local file; 1
        // marks it absent.
        using var s = new Session("{" + Lists + $", \"getNetworkStatus\": 4, \"getDownloadPath\": \"/sdcard/vr\", \"isFileExist\": \"{file}\"}}");
        Open(s, scene);
        s.Do(List(type, 0, 1, true, Item("2", "太空", type, more)), "wait 1", "down", "wait 0.4", "ok", "wait 0.2",
             Detail("2", type == 1 ? 2 : 4, type == 1 ? Vod : ",\"res_download_url\":\"r.zip\",\"res_download_count\":3"), "ok");
        // The newline after the scene name makes the match exact, so Pano2DVideo is not found
        // inside Pano2DVideo_Online.
        Assert.Contains("scene: " + viewer + "\n", s.Output.ToString().Replace("\r", ""));
        var p = PanoramaJumpLogic.PanoramaParameter;
        Assert.Equal(("2", "太空"), (p.Id, p.Title));
        // Local videos get a file URL built from the download path and title; roaming gets the
        // download path and id as a folder; online play has no local path.
        Assert.Equal(path, (p as PanoramaVideoParameter)?.LocalPath ?? (p as PanoramaWalkParameter)?.LocalPath);
        if (path == null) Assert.Equal("http://cdn.example/s.m3u8", ((PanoramaVideoParameter)p).SdPlayUrl);
    }

    [Fact]
    public void BackFromTheTabsGoesHome()
    {
        using var s = new Session("{" + Lists + "}");
        Open(s, "PanoramaRoaming");
        s.Do(List(6, 0, 1, true, Item("2", "太空", 6)), "wait 1", "back");
        Assert.Contains("scene: launcher", s.Output.ToString());
        // Leaving for the launcher also clears the remembered tab.
        Assert.Null(PanoramaWindowManager.CurrentTabIndex);
    }

    [Fact]
    public void TheLiveTabWaitsForTheServerTimeThenShowsEachItemsState()
    {
        using var s = new Session("{" + Lists + "}");
        Open(s, "PanoramaVideo");
        // The live tab first asks for the server time and requests its list only after the time
        // reply.
        s.Do("right", "ok", "wait 1");
        Assert.Contains("java: getServerTime()", s.Output.ToString());
        Assert.DoesNotContain("loadJsonDataForUnity(1, 1, 1)", s.Output.ToString());
        s.Do(Reply("serverTimeCallBack", "2026-05-01 12:00:00"), "wait 1");
        Assert.Contains("java: loadJsonDataForUnity(1, 1, 1)", s.Output.ToString());
        string Live(string id, string start, string end, string more = "") =>
            Item(id, "直播" + id, 1, $",\"video_is_live\":\"1\",\"video_live_stime\":\"2026-05-01 {start}\",\"video_live_etime\":\"2026-05-01 {end}\"{more}");
        // At 12:00 the items are upcoming, live, replayable through playback id 9, and ended;
        // playback id 0 counts as having no replay.
        s.Do(List(1, 1, 5, true, Live("1", "08:00", "09:00", ",\"res_playback_id\":\"9\""), Live("2", "12:00", "13:00"), Live("3", "13:00", "14:00"),
                  Live("4", "07:00", "08:00", ",\"res_playback_id\":\"0\""), Live("5", "06:00", "07:00")), "wait 2");
        PanoramaLiveTablePanel live = ((PanoramaVideoTableWindow)Window).LiveTablePanel;
        var cells = live.PagePanel.Items.Cast<PanoramaLiveTableItem>().ToArray();
        // Upcoming comes first, then live, then replay, then ended, whatever the order of the
        // reply.
        Assert.Equal(new[] { "直播3", "直播2", "直播1", "直播4", "直播5" }, cells.Select(c => c.TitleLabel.text));
        Assert.Equal(new[] { "即将开始", "正在直播", "正在回放", "已结束", "已结束" }, cells.Select(c => c.StatusLabel.text));
        Assert.Equal(new[] { false, true, false, false, false }, cells.Select(c => c.StartedSprite.activeSelf));
        // Only upcoming items show their start, with slashes in the date.
        Assert.Equal("2026/05/01 13:00", cells[0].DateLabel.text);
        Assert.Equal("1/1", live.PageLabel.text);

        // Down then right reaches the second cell, the live item; its detail's standard URL
        // becomes the player's SD play URL.
        s.Do("down", "wait 0.4", "right", "wait 0.4", "ok", "wait 0.2", Detail("2", 2, ",\"res_video_is_live\":\"1\",\"res_general_playurl\":\"g\"," +
             "\"res_standard_playurl\":\"rtmp://live.example/2\",\"res_high_playurl\":\"h\",\"res_onlineview_count\":9,\"res_video_live_stime\":\"\",\"res_video_live_etime\":\"\",\"res_expire_time\":\"\""), "ok");
        Assert.Contains("scene: Pano2DVideo_Online", s.Output.ToString());
        var p = (PanoramaVideoParameter)PanoramaJumpLogic.PanoramaParameter;
        // Live play passes IsLive along with that URL.
        Assert.Equal(("2", true, "rtmp://live.example/2"), (p.Id, p.IsLive, p.SdPlayUrl));
    }

    [Theory]
    [InlineData(0, "3", "false", "0", PanoramaItemStatus.NotBuy)]
    [InlineData(0, "4", "true", "0", PanoramaItemStatus.Downloaded)]
    [InlineData(0, "0", "false", "1", PanoramaItemStatus.NotDownloaded)]
    [InlineData(1, "3", "false", "1", PanoramaItemStatus.Downloading)]
    public void AnItemsStatusComesFromItsPaymentAndItsFile(int tab, string payment, string bought, string file, PanoramaItemStatus status)
    {
        using var s = new Session("{" + Lists + $", \"isFileExist\": \"{file}\"}}");
        Open(s, "PanoramaPicture");
        if (tab == 1) s.Do("right", "ok", "wait 1");
        s.Do(List(3, tab, 1, true, Item("4", "黄山", 3, $",\"is_payment\":\"{payment}\",\"isBuy\":{bought}")), "wait 1");
        // Unbought paid items are not bought; a bought item whose file exists is downloaded; a
        // free item without its file is not downloaded; the downloaded tab shows an item without
        // its file as downloading.
        Assert.Equal(status, Cells(tab == 0 ? Window.NormalTablePanel : Window.DownloadedTablePanel)[0].CurrentData.Status);
    }
}
