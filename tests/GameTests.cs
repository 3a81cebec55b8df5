using System;
using System.IO;
using System.Linq;
using ralrarex.game;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

/// <summary>
/// The game scene's jobs, entered from the launcher's 游戏 tile as a user would; the list and details come from
/// the CMS stand-in (stubs/Server/Games) on a free loopback port, "my games" and install states from the Android side.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The CMS path under which the game list pages are requested.
    /// </summary>
    const string List = "/20160412/resource/android/list/gamejingnei/";
    readonly GameServer cms = new GameServer();

    /// <summary>
    /// xUnit makes one instance per test, so each test gets its own server, mapped before its
    /// Session starts.
    /// </summary>
    public GameTests() => Environment.SetEnvironmentVariable("UNITY_HOST_MAP", cms.HostMap);

    public void Dispose()
    {
        // The map is cleared before the server is disposed.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        cms.Dispose();
        PlayerData.HeadControl = true; // as a run starts
    }

    /// <summary>
    /// The extra text starts with ", " and joins the object. For example, ", \"x\": 1" gives
    /// {"getGyroscopeCheckedValue": 1, "getInstallGameInfosForUnity": "[]", "x": 1}.
    /// </summary>
    static string Answers(string extra) => "{\"getGyroscopeCheckedValue\": 1, \"getInstallGameInfosForUnity\": \"[]\"" + extra + "}";

    /// <summary>From the start page with the remote, through the launcher's 游戏 tile, the list loaded.</summary>
    static Session Enter(string extra = "")
    {
        // OK on the start page opens the launcher; two rights reach the 游戏 tile, and the 3 s wait
        // lets the list load.
        var s = new Session(Answers(extra)).Start().Do("remote on", "wait 0.2", "ok", "wait 2", "right", "right", "ok", "wait 3");
        Assert.Contains("scene: Game", s.Output.ToString());
        return s;
    }

    static GameUIManager Ui => GameUIManager.Instance;
    static GameDetailWindow Detail => Ui.DetailWindow;
    static DetailPreview Preview => Ui.PreviewWindow;
    /// <summary>
    /// Cells with no Data are empty places in the page and are left out.
    /// </summary>
    static GameTableItem[] Cells(GameTablePanelBase panel) => panel.PagePanel.Items.Cast<GameTableItem>().Where(c => c.Data != null).ToArray();
    static string Texture(OnlinePicture picture) => picture.Texture.mainTexture?.name;
    static string Message => MessageBox.Current == null ? null : MessageBox.Current.ContentLabel.text;
    /// <summary>
    /// The file named by UNITY_JAVA_ANSWERS is replaced, so later calls to the Android side get the
    /// new answers.
    /// </summary>
    static void Answer(Session s, string extra) => File.WriteAllText(Environment.GetEnvironmentVariable("UNITY_JAVA_ANSWERS"), Answers(extra));
    /// <summary>
    /// The list is locked while it is copied, because the server records requests while the test
    /// runs.
    /// </summary>
    string[] Requests { get { lock (cms.Requests) return cms.Requests.Where(p => p.EndsWith(".js")).ToArray(); } }

    [Fact]
    public void TheRecommendedListLoadsItsPagesByTheVersionAndBackLeaves()
    {
        using var s = Enter(", \"checkGameForUnity\": {\"com.game.galaxy\": 3}");
        // new.js is fetched first, and the later pages are fetched under the v20161020 folder.
        Assert.Equal(new[] { List + "new.js", List + "v20161020/2.js", List + "v20161020/3.js" }, Requests);
        // With no loadJsonDataForUnity answer, no title item has Id 0.
        Assert.DoesNotContain(Ui.TableWindow.TitlePanel.Items, i => i.Id == 0);
        GameTableItem[] cells = Cells(Ui.TableWindow.SuggestedTablePanel);
        Assert.Equal(10, cells.Length);
        // Long titles are cut to 16 characters plus "...": the 17-character title loses its last
        // character.
        Assert.Equal(new[] { "星际穿越之银河守卫者传奇重制豪华...", "极速狂飙" }, cells.Take(2).Select(c => c.TitleLabel.text));
        Assert.Equal(new[] { "大小:312M", "大小:128M" }, cells.Take(2).Select(c => c.SizeLabel.text));
        Assert.Equal(new[] { "魔豆:0", "魔豆:1.5" }, cells.Take(2).Select(c => c.PriceLabel.text));
        Assert.Equal(new[] { true, false }, cells.Take(2).Select(c => c.NewFlag.activeSelf));
        Assert.Equal(new[] { "coner_hz", "coner_san" }, cells.Take(2).Select(c => c.Sprite_Made.spriteName));
        // The first game, which checkGameForUnity reports as 3, shows gamego; the priced second
        // game shows buy; the third shows freedownload.
        Assert.Equal(new[] { "gamego", "buy", "freedownload" }, cells.Take(3).Select(c => c.BottomStatusSprite.spriteName));
        Assert.Equal("http://game-cms.example/20160412/img/1/logo.png", Texture(cells[0].OnlinePicture));

        // Down moves into the grid. The first Back stays in the scene, and only the second leaves
        // for the launcher.
        s.Do("down", "wait 0.4", "back", "wait 0.1");
        Assert.DoesNotContain("scene: launcher\n", s.Output.ToString().Split("scene: Game")[1]);
        s.Do("back", "wait 0.1");
        Assert.Contains("scene: launcher", s.Output.ToString().Split("scene: Game")[1]);
    }

    [Fact]
    public void MyGamesShowsWhenTheAndroidSideHasThemAndEachTabTellsAnEmptyOrFailedList()
    {
        // Points the CMS at port 1 on loopback, replacing the constructor's map, so its requests
        // fail.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "http://game-cms.example=http://127.0.0.1:1");
        using var s = Enter(", \"loadJsonDataForUnity\": true");
        GameTableWindow window = Ui.TableWindow;
        Assert.True(window.MyGameTablePanel.gameObject.activeSelf);
        Assert.Contains("java: loadJsonDataForUnity(2, 5, 1)", s.Output.ToString());
        // The reply adds one game to my games, whose install state is then checked with a null
        // download URL.
        s.Do("send GameAndroidInterface loadJSONObjectData {\"index\":5,\"total_num\":1,\"end\":true,\"data\":[{\"id\":\"7\"," +
             "\"title\":\"密室逃脱\",\"size\":\"98M\",\"packagename\":\"com.other.escape\",\"game_is_self_made\":\"0\"}]}", "wait 1");
        Assert.Equal(new[] { "密室逃脱" }, Cells(window.MyGameTablePanel).Select(c => c.TitleLabel.text));
        Assert.Contains("java: checkGameForUnity(com.other.escape, null, 密室逃脱)", s.Output.ToString());

        // Right and OK switch to the recommended tab, whose failed fetch shows the network
        // message.
        s.Do("right", "ok", "wait 1.5");
        Assert.False(window.MyGameTablePanel.gameObject.activeSelf);
        Assert.Equal("网络不给力，请稍后再试~", window.SuggestedTablePanel.MessageLabel.text);
        // An empty my-games reply shows the "nothing downloaded yet" text.
        s.Do("left", "ok", "wait 1", "send GameAndroidInterface loadJSONObjectData {\"index\":5,\"total_num\":0,\"end\":true,\"data\":[]}");
        Assert.Equal("还没有下载过资源~", window.MyGameTablePanel.MessageLabel.text);
    }

    [Fact]
    public void OkOnAGameShowsItsDetailAndAnEmptyReplyTheError()
    {
        using var s = Enter();
        // OK on the first game opens its detail and checks its install state, passing its download
        // URL and full title.
        s.Do("down", "wait 0.4", "ok", "wait 1");
        Assert.Contains("java: checkGameForUnity(com.game.galaxy, http://game-cms.example/20160412/apk/com.game.galaxy.apk, 星际穿越之银河守卫者传奇重制豪华版)", s.Output.ToString());
        // The detail title is cut to 8 characters plus "...".
        Assert.Equal("星际穿越之银河守...", Detail.game_Title.text);
        Assert.Equal("类型: 射击", Detail.game_Type.text);
        Assert.Equal("大小: 312M", Detail.game_Size.text);
        Assert.Equal("评分: 4.3分/128人", Detail.game_Rate.text);
        Assert.Equal("下载: 3200次", Detail.game_downloadtimes.text);
        Assert.Equal(163, Detail.game_Describe.text.Length);
        // A rating of 4.3 lights four of the five stars.
        Assert.Equal(new[] { true, true, true, true, false }, Detail.Sprite_Score_Star.Select(g => g.activeSelf));
        Assert.Equal("http://game-cms.example/20160412/img/1/logo.png", Texture(Detail.OnlinePicture_bjpic));
        Assert.Equal(Enumerable.Range(1, 4).Select(i => $"http://game-cms.example/20160412/img/1/s{i}.png"), Detail.OnlinePicture_bottomtex.Select(Texture));
        Assert.True(Detail.bottomTex1PayIcon.activeSelf);
        Assert.Equal("支持单手柄操作", Detail.Label_handname.text);
        Assert.True(Detail.playmode_HeadObj.activeSelf);
        Assert.True(Detail.btn_ToDownload.activeSelf);

        // A detail without screenshots or rating, then one whose reply is empty.
        s.Do("back", "wait 0.1", "right", "wait 0.4", "ok", "wait 1");
        Assert.Equal("评分: 0.0分/0人", Detail.game_Rate.text);
        Assert.DoesNotContain(Detail.OnlinePicture_bottomtex, p => p.gameObject.activeSelf);
        Assert.DoesNotContain(Detail.Sprite_Score_Star, g => g.activeSelf);
        s.Do("back", "wait 0.1", "right", "wait 0.4", "ok", "wait 1");
        // For the empty reply, the error label is still hidden after 1 s and shows after 1.5 s
        // more, with the loading sprite gone.
        Assert.False(Detail.MessageLable.activeSelf);
        s.Do("wait 1.5");
        Assert.True(Detail.MessageLable.activeSelf);
        Assert.False(Detail.LoadingSprite.activeSelf);
    }

    [Fact]
    public void AnInstalledGameStartsAfterTheThirdPartyConfirmAndAnotherGoesToTheStore()
    {
        using var s = Enter(", \"checkGameForUnity\": {\"com.other.racing\": 3}");
        // Down and right reach the second game, which this test reports as installed (state 3), so
        // its detail shows the start button.
        s.Do("down", "right", "wait 0.4", "ok", "wait 1");
        Assert.True(Detail.btn_ToStart.activeSelf);
        // The first start shows the third-party warning. Right and OK dismiss it without starting
        // the game.
        s.Do("ok");
        Assert.Equal("该游戏为第三方提供，可能出现以下情况:\n1.游戏崩溃或闪退\n2.无法完美退出\n3.可能不适配手柄", Message);
        s.Do("right", "ok");
        Assert.Null(MessageBox.Current);
        Assert.DoesNotContain("java: startApk(", s.Output.ToString());
        // Confirming the warning (right, then left, then OK) starts the game and stores its id
        // with a trailing comma in "Third". The next start skips the warning and makes the second
        // startApk call.
        s.Do("ok", "right", "left", "ok");
        Assert.Contains("java: startApk(com.other.racing)", s.Output.ToString());
        Assert.Equal("2,", PlayerPrefs.GetString("Third"));
        s.Do("ok");
        Assert.Null(MessageBox.Current);
        Assert.Equal(2, s.Output.ToString().Split("java: startApk(com.other.racing)").Length - 1);

        // The first game is not installed here, so its OK opens the game message panel; OK there
        // starts the 5 s countdown.
        s.Do("back", "wait 0.1", "left", "wait 0.4", "ok", "wait 1", "ok");
        Assert.True(Detail.Panel_GameMessage.gameObject.activeSelf);
        s.Do("ok", "wait 0.1");
        // After 3 s more the label reads 2秒, and the store jump, gotoGameDetail, comes between 3.1
        // s and 4.1 s after the countdown began.
        Assert.Equal("5秒", Detail.Label_ContDown.text);
        s.Do("wait 3");
        Assert.Equal("2秒", Detail.Label_ContDown.text);
        Assert.DoesNotContain("gotoGameDetail", s.Output.ToString());
        s.Do("wait 1");
        Assert.Contains("java: gotoGameDetail(1)", s.Output.ToString());

        Answer(s, ", \"checkGameForUnity\": {\"com.game.galaxy\": 3}");
        // With the new answers the game counts as installed. After a resume the detail shows the
        // start button and hides the countdown, and one OK starts it.
        s.Do("pause", "resume", "wait 0.1");
        Assert.True(Detail.btn_ToStart.activeSelf);
        Assert.False(Detail.ContDown.activeSelf);
        s.Do("ok");
        Assert.Contains("java: startApk(com.game.galaxy)", s.Output.ToString());
    }

    [Fact]
    public void ThePreviewPagesTheScreenshotsAndPlaysTheTrailer()
    {
        using var s = Enter(", \"getNetworkStatus\": 4");
        // Down and OK open the detail, and down and OK open the preview on the first screenshot,
        // s1.
        s.Do("down", "wait 0.4", "ok", "wait 1", "down", "ok", "wait 0.1");
        Assert.Equal("http://game-cms.example/20160412/img/1/s1.png", Texture(Preview.OnlinePicture_bj));
        Assert.True(Preview.btnBJ.gameObject.activeSelf);
        Assert.False(Preview.Obj_Up.activeSelf);
        s.Do("down", "down", "down", "down", "down");
        Assert.Equal("http://game-cms.example/20160412/img/1/s5.png", Texture(Preview.OnlinePicture_bj));
        Assert.True(Preview.Obj_Up.activeSelf);
        Assert.False(Preview.Obj_Down.activeSelf);
        s.Do("up", "up", "up", "up");

        // The trailer plays; OK pauses it and OK resumes it.
        s.Do("ok", "wait 1");
        Assert.Contains("java: reportLog(ClickReport, [pagetype, D_ws_detail, clicktype, play, videoid, 1", s.Output.ToString());
        Assert.True(Preview.softMediaController.gameObject.activeSelf);
        Assert.True(Preview.btnPlayPause.gameObject.activeSelf);
        Assert.Equal("gamepause", Preview.Sprite_playstop.spriteName);
        Assert.Equal("000030", string.Concat(Preview.Sprite_num.Select(n => n.spriteName)));
        s.Do("ok");
        Assert.Equal("gameplay", Preview.Sprite_playstop.spriteName);
        s.Do("ok", "wait 2");
        Assert.Equal("gamepause", Preview.Sprite_playstop.spriteName);
        // About 3 s of play, 1 s before the pause and 2 s after it, puts the progress between 0.05
        // and 0.15. The next 28 s pass the trailer's end, which hides the controller.
        Assert.InRange(Preview.Slider_PlayProgress.value, 0.05f, 0.15f);
        s.Do("wait 28");
        Assert.False(Preview.softMediaController.gameObject.activeSelf);
        Assert.True(Preview.btnBJ.gameObject.activeSelf);

        // The stream stalls: 30 s without progress.
        s.Do("ok", "wait 1");
        // Pausing the movie directly stands for a stalled stream. After 32 s without progress, the
        // network message shows and the button returns to play.
        Preview.softMediaController.GetComponent<BFMovie>().Pause();
        s.Do("wait 32");
        Assert.Equal("网络不给力，请稍后再试~", Message);
        Assert.Equal("gameplay", Preview.Sprite_playstop.spriteName);

        // Two backs close the preview, and focus returns to the detail.
        s.Do("back", "back", "wait 0.1");
        Assert.False(Preview.gameObject.activeSelf);
        Assert.True(Detail.Selected);
    }

    [Fact]
    public void TheTrailerNeedsWifiOrAllowedMobileData()
    {
        using var s = Enter(", \"getNetworkStatus\": 2");
        // For each network status answer, OK on the trailer gives a different result: the "mobile
        // data forbidden" message, then the network message, then, with isAllowGprsDownload,
        // playback.
        s.Do("down", "wait 0.4", "ok", "wait 1", "down", "ok", "wait 0.1", "ok");
        Assert.Equal("您已禁止使用数据流量", Message);
        s.Do("ok");
        Answer(s, ", \"getNetworkStatus\": 0");
        s.Do("ok");
        Assert.Equal("网络不给力，请稍后再试~", Message);
        s.Do("ok");
        Answer(s, ", \"getNetworkStatus\": 2, \"isAllowGprsDownload\": true");
        s.Do("ok", "wait 1");
        Assert.Equal("gamepause", Preview.Sprite_playstop.spriteName);

        // A network change during play asks whether to go on using mobile data. OK keeps playing;
        // right and OK stop it and show the screenshot again.
        s.Do("send GameAndroidInterface NetworkStatusChanged 2");
        Assert.Equal("正在使用移动网络，将消耗流量，是否继续？", Message);
        s.Do("ok", "wait 0.1");
        Assert.Equal("gamepause", Preview.Sprite_playstop.spriteName);
        s.Do("send GameAndroidInterface NetworkStatusChanged 2", "right", "ok", "wait 0.1");
        Assert.True(Preview.btnBJ.gameObject.activeSelf);
        Assert.False(Preview.btnPlayPause.gameObject.activeSelf);
    }

    [Fact]
    public void MenuTogglesTheLockScreen()
    {
        using var s = Enter();
        s.Do("menu");
        Assert.True(Ui.LockScreenWindow.IsShow);
        s.Do("menu");
        Assert.False(Ui.LockScreenWindow.IsShow);
    }

    [Fact]
    public void AReconnectedRemoteAfterAResumeStartsAtTheTitles()
    {
        using var s = Enter();
        // After a pause, a resume and a remote reconnect, focus starts at the title panel even
        // though it was in the grid.
        s.Do("down", "wait 0.4", "pause", "resume", "remote off", "remote on");
        Assert.True(Ui.TableWindow.TitlePanel.Selected);
    }

    [Fact]
    public void PagesAfterTheFirstUseTheVersionItGaveAndOnlyTheRecommendedListIsFetched()
    {
        using var s = new Session().Start("Game");
        s.Do("wait 3");
        int before = Requests.Length;
        // The call whose second argument is 5 fetches nothing. Page 3 reuses the version given by
        // the new.js fetched at start, so only one request is added.
        GameRequestInterface.Instance.LoadJsonDataForUnity(2, 0, 0);
        GameRequestInterface.Instance.LoadJsonDataForUnity(2, 5, 2);
        GameRequestInterface.Instance.LoadJsonDataForUnity(2, 0, 3);
        s.Do("wait 0.5");
        Assert.Equal(new[] { List + "new.js", List + "v20161020/3.js" }, Requests.Skip(before));
    }

    [Fact]
    public void AReplyForAnEarlierDetailIsDropped()
    {
        using var s = new Session().Start("Game");
        var replies = new System.Collections.Generic.List<string>();
        GameAndroidInterface.Instance.OnGameDetailCallBack = replies.Add;
        // Two detail requests in a row give one reply, for game 2 (极速狂飙); the reply for the
        // earlier request is dropped.
        GameRequestInterface.Instance.LoadResourceDetail(1);
        GameRequestInterface.Instance.LoadResourceDetail(2);
        s.Do("wait 0.5");
        Assert.Single(replies);
        Assert.Contains("极速狂飙", replies[0]);
    }

    [Fact]
    public void AGameNotInstalledLosesOnlyItsOwnIdFromTheConfirmedList()
    {
        using var s = Enter();
        // Opening game 2, which is not installed here, removes "2," from "12,2," but leaves the
        // "2," inside "12,", giving "12,".
        PlayerPrefs.SetString("Third", "12,2,");
        s.Do("down", "right", "wait 0.4", "ok", "wait 1");
        Assert.Equal("12,", PlayerPrefs.GetString("Third"));
    }
}
