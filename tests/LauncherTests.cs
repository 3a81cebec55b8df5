/*
 * Drives the launcher home through a scripted Session host, as a user would. Each test builds the
 * Android-side replies as JSON and passes the start page with the remote or with head control. It
 * then feeds key, gaze, wait and send commands and checks three things: scene objects,
 * PlayerPrefs, and the Output log of scene loads and java calls. Scene state is read through
 * static singletons such as LauncherContainer.Instance and mPageIndex, so a test that enters twice
 * reads them again after the second Enter. Tile, Sprite and Name read a tile's parts by child
 * name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

/// <summary>The launcher home's jobs, entered from the start page as a user would.</summary>
public class LauncherTests
{
    /// <summary>
    /// Three games in a JSON array that is itself embedded as a string value inside Answers, so
    /// every quote is escaped twice. The C# text \\\" becomes \" in the outer JSON. Game 12 is the
    /// only one with isSelf "0", and game 13 is the one flagged in checkGameUpgrade. Several tests
    /// depend on this order, because the games follow the fixed right-page tiles as items 2, 3 and
    /// 4.
    /// </summary>
    const string Games = "[{\\\"appName\\\":\\\"自研游戏\\\",\\\"packageName\\\":\\\"com.self\\\",\\\"gameId\\\":\\\"11\\\",\\\"isSelf\\\":\\\"1\\\"}," +
        "{\\\"appName\\\":\\\"第三方游戏\\\",\\\"packageName\\\":\\\"com.third\\\",\\\"gameId\\\":\\\"12\\\",\\\"isSelf\\\":\\\"0\\\"}," +
        "{\\\"appName\\\":\\\"待更新\\\",\\\"packageName\\\":\\\"com.old\\\",\\\"gameId\\\":\\\"13\\\",\\\"isSelf\\\":\\\"1\\\"}]";

    /// <summary>
    /// Canned replies keyed by java method name. Setting subscription to false removes the
    /// subscription tile, which moves the games one slot left. Anything passed in extra is spliced
    /// in before the closing brace, so it must start with a comma.
    /// </summary>
    static string Answers(bool subscription = true, string extra = "") =>
        "{\"getGyroscopeCheckedValue\": 1, \"getIsShowSubscribeAlbum\": " + (subscription ? "true" : "false") +
        ", \"getInstallGameInfosForUnity\": \"" + Games + "\", \"checkGameUpgrade\": {\"13\": true}" + extra + "}";

    /// <summary>Through the start page into the launcher, with the remote or with head control.</summary>
    static Session Enter(bool remote, string answers = null, string prefs = null)
    {
        // Start leaves the session on the start page. Remote mode is switched on there, before OK
        // is pressed, so the launcher opens in that mode. The 2-second wait lets the launcher
        // scene load before the assert checks the log.
        var s = new Session(answers ?? Answers(), prefsFrom: prefs).Start();
        if (remote) s.Do("remote on");
        s.Do("wait 0.2", "ok", "wait 2");
        Assert.Contains("scene: launcher", s.Output.ToString());
        return s;
    }

    /// <summary>
    /// A page's tiles are its children item0, item1 and so on. Find returns null for a missing
    /// child, so .gameObject throws, which means any index read must exist even if hidden.
    /// </summary>
    static GameObject Tile(LauncherPage page, int i) => page.transform.Find("item" + i).gameObject;
    static string Sprite(GameObject tile, string child = "Sprite") => tile.transform.Find(child).GetComponent<UISprite>().spriteName;
    static string Name(GameObject tile) => tile.transform.Find("Name").GetComponent<UILabel>().text;

    [Fact]
    public void TheHomeGridListsTheFeaturesTheSubscriptionAndTheGames()
    {
        using var s = Enter(false);
        LauncherContainer home = LauncherContainer.Instance;
        // The mid page holds the six fixed feature tiles in this order.
        Assert.Equal(new[] { "在线影院", "全景视频", "本地视频", "全景漫游", "游   戏", "全景图片" }, Enumerable.Range(0, 6).Select(i => Name(Tile(home.MidPage, i))));
        // An unfocused tile's sprite name ends in 1 and a focused one ends in 2, as the later
        // arrow tests show.
        Assert.Equal("全景视频1", Sprite(Tile(home.MidPage, 1)));
        // The right page holds peep, then subscription, then the three games in Games order.
        Assert.Equal(new[] { "偷   窥", "订   阅", "自研游戏", "第三方游戏", "待更新" }, Enumerable.Range(0, 5).Select(i => Name(Tile(home.RightPage, i))));
        // The corner badge is jiao0 for a game with isSelf "1" and jiao1 for "0".
        Assert.Equal("jiao0", Sprite(Tile(home.RightPage, 2), "Sprite_SelfMade"));
        Assert.Equal("jiao1", Sprite(Tile(home.RightPage, 3), "Sprite_SelfMade"));
        // With five right-page tiles, the sixth slot item5 stays hidden.
        Assert.False(Tile(home.RightPage, 5).activeSelf);
        // The scroll bar grid holds one child per page: here the mid and right pages.
        Assert.Equal(2, home.scrollBar.mGrid.transform.childCount);
        Assert.Contains("[UISprite sprite=page_on]", s.Show());

        using var without = Enter(false, Answers(subscription: false));
        // Without the subscription tile, the first game moves up to item1.
        Assert.Equal("自研游戏", Name(Tile(LauncherContainer.Instance.RightPage, 1)));
    }

    [Fact]
    public void RemoteArrowsMoveTheSelectionAndTurnPagesAtTheEdges()
    {
        using var s = Enter(true);
        LauncherContainer home = LauncherContainer.Instance;
        // Down from the start focus lights item1.
        s.Do("down", "wait 0.1");
        Assert.Equal("全景视频2", Sprite(Tile(home.MidPage, 1)));
        // Two rights move from item1 to item5 and unlight item1, so each right step adds two to
        // the index. This fits a layout of two rows filled column by column.
        s.Do("right", "right", "wait 0.1");
        Assert.Equal("全景图片2", Sprite(Tile(home.MidPage, 5)));
        Assert.Equal("全景视频1", Sprite(Tile(home.MidPage, 1)));
        // Right from the last column turns to page 1 after the 1-second slide, and focus lands on
        // item1 in the same row.
        s.Do("right", "wait 1");
        Assert.Equal(1, LauncherContainer.mPageIndex);
        Assert.Equal("订   阅", Name(Tile(home.RightPage, 1)));
        Assert.Equal("Subscription2", Sprite(Tile(home.RightPage, 1)));
        // Left from the first column turns back, and focus returns to item5.
        s.Do("left", "wait 1");
        Assert.Equal(0, LauncherContainer.mPageIndex);
        Assert.Equal("全景图片2", Sprite(Tile(home.MidPage, 5)));
    }

    [Fact]
    public void ThreePagesTurnForwardAndBackAndOkOpensTheFocusedTile()
    {
        // Splicing the games list in twice gives 2 fixed tiles plus 6 games on the right side.
        // That is more than one page of six, so a third page exists.
        using var s = Enter(true, Answers().Replace(Games, Games.TrimEnd(']') + "," + Games.TrimStart('[')));
        var pages = new System.Collections.Generic.List<int>();
        // Each key is pressed three times, and only page changes are recorded. LastOrDefault on
        // the empty list is 0, so the starting page 0 is not recorded, and the expected sequence
        // is 1, 2, 1, 0.
        foreach (string key in new[] { "right", "right", "left", "left" })
            for (int i = 0; i < 3; i++)
            {
                s.Do(key, "wait 1");
                if (pages.LastOrDefault() != LauncherContainer.mPageIndex) pages.Add(LauncherContainer.mPageIndex);
            }
        Assert.Equal(new[] { 1, 2, 1, 0 }, pages);
        // After all the turns, Show holds exactly one select highlight.
        Assert.Single(s.Show().Split('\n'), l => l.Trim().StartsWith("select  [UISprite"));
        // Back on page 0, right then OK opens the local-video tile, so the focus has returned to
        // the mid page's first column.
        s.Do("right", "ok", "wait 0.1");
        Assert.Contains("scene: local_video", s.Output.ToString());
    }

    [Fact]
    public void GazeOnASidePagesEdgeTileTurnsThePage()
    {
        using var s = Enter(false);
        // A 1.2-second dwell on the other page's edge tile turns the page. The bare "gaze" then
        // looks away, so the same tile does not also open.
        s.Do("gaze LauncherContainer/RightPage/item1", "wait 1.2", "gaze", "wait 1");
        Assert.Equal(1, LauncherContainer.mPageIndex);
        s.Do("gaze LauncherContainer/MidPage/item5", "wait 1.2", "gaze", "wait 1");
        Assert.Equal(0, LauncherContainer.mPageIndex);
    }

    [Fact]
    public void OpeningAFeatureTileLoadsItsScene()
    {
        using var s = Enter(true);
        s.Do("right", "ok", "wait 0.1");
        Assert.Contains("scene: local_video", s.Output.ToString());

        using var gaze = Enter(false);
        // A longer 1.6-second dwell on a tile of the current page opens its scene instead of
        // turning.
        gaze.Do("gaze LauncherContainer/MidPage/item3", "wait 1.6");
        Assert.Contains("scene: PanoramaRoaming", gaze.Output.ToString());
    }

    [Fact]
    public void StartingAGameChecksForAnUpgradeAndConfirmsAThirdPartyGameOnce()
    {
        using var s = Enter(true);
        // From item0, two rights reach item4 and the third turns the page. The next right lands on
        // item2, the self-made game, which starts with no prompt.
        s.Do("right", "right", "right", "wait 1", "right", "wait 0.1", "ok");
        Assert.Contains("java: startApk(com.self)", s.Output.ToString());

        // Down reaches item3, the third-party game, whose first start shows the warning box.
        s.Do("down", "wait 0.1", "ok");
        Assert.Equal("该游戏为第三方提供，可能出现以下情况:\n1.游戏崩溃或闪退\n2.无法完美退出\n3.可能不适配手柄", MessageBox.Current.ContentLabel.text);
        // Confirming the box starts the game and appends "12," to the Third list in PlayerPrefs.
        s.Do("ok");
        Assert.Contains("java: startApk(com.third)", s.Output.ToString());
        Assert.Equal("12,", PlayerPrefs.GetString("Third"));
        // Now that 12 is on the list, OK starts the game at once with no box, so startApk for it
        // appears twice in total.
        s.Do("ok");
        Assert.Null(MessageBox.Current);
        Assert.Equal(2, s.Output.ToString().Split("java: startApk(com.third)").Length - 1);

        // Item4 is game 13, which checkGameUpgrade flags. OK asks about updating instead of
        // starting the game, and confirming opens that game's detail page.
        s.Do("up", "right", "wait 0.1", "ok");
        Assert.True(TipsPanel.Instance.IsShow);
        Assert.Equal("现在就去VR市场更新吗?", TipsPanel.Instance.TipLabel.text);
        s.Do("ok");
        Assert.Contains("java: gotoGameDetail(13)", s.Output.ToString());
        Assert.False(TipsPanel.Instance.IsShow);
        Assert.DoesNotContain("startApk(com.old)", s.Output.ToString());

        // Back from the game, the launcher lists the games installed meanwhile.
        s.Do("pause");
        // The host reads its replies from the file named by UNITY_JAVA_ANSWERS. Rewriting that
        // file while paused gives the resume a changed installed-games list.
        System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("UNITY_JAVA_ANSWERS"), Answers().Replace("待更新", "新游戏"));
        s.Do("resume", "wait 0.5");
        Assert.Equal("新游戏", Name(Tile(LauncherContainer.Instance.RightPage, 4)));
    }

    [Fact]
    public void TheThirdPartyListDropsUninstalledGamesOnly()
    {
        using var first = Enter(true);
        // Third holds comma-terminated game ids. The second Enter loads first.PrefsFile and should
        // find 99, which is not installed, dropped. 13 stays even though it is self-made, so only
        // whether a game is installed decides.
        PlayerPrefs.SetString("Third", "12,99,13,");
        using var second = Enter(true, prefs: first.PrefsFile);
        Assert.Equal("12,13,", PlayerPrefs.GetString("Third"));
    }

    [Fact]
    public void FirstUseTipsShowOncePerMode()
    {
        using var head = Enter(false);
        // The first entry in head-control mode shows the gaze tip.
        Assert.Equal("瞄准色块停留两秒,即可进入相应功能", UITipBar.Instance.mTipLabel.text);
        using var again = Enter(false, prefs: head.PrefsFile);
        // With the same prefs, the tip is either hidden or empty.
        Assert.False(UITipBar.Instance.mTipLabel.gameObject.activeSelf && UITipBar.Instance.mTipLabel.text != "");
        using var remote = Enter(true, prefs: head.PrefsFile);
        // Remote mode has its own first-use flag, so its tip still shows once with those prefs.
        Assert.Equal("按下手柄菜单键，可解锁或锁定视角", UITipBar.Instance.mTipLabel.text);
    }

    [Fact]
    public void BackOpensTheQuitDialogWhichBackClosesAndOkQuits()
    {
        using var s = Enter(true);
        QuitWindow quit = launcherMgr.Instance.mQuitWindow;
        // Back opens the quit dialog and a second back closes it.
        s.Do("back");
        Assert.True(quit.gameObject.activeSelf);
        s.Do("back");
        Assert.False(quit.gameObject.activeSelf);
        // With a tile focused, back then OK answers the dialog and quits, without opening that
        // tile.
        s.Do("right", "wait 0.1", "back", "wait 0.1", "ok");
        Assert.Contains("java: quit()", s.Output.ToString());
        Assert.DoesNotContain("scene: local_video", s.Output.ToString());
    }

    [Fact]
    public void MenuOpensTheViewLockWindowWhoseButtonsLockAndUnlock()
    {
        using var s = Enter(true);
        Assert.False(LockScreenWin.Instance.mLockUI.activeSelf);
        // Menu toggles the lock window. Once it is closed, arrows move the tile focus again.
        s.Do("menu");
        Assert.True(LockScreenWin.Instance.IsShow);
        s.Do("menu");
        Assert.False(LockScreenWin.Instance.IsShow);
        s.Do("right", "wait 0.1");
        Assert.Equal("本地视频2", Sprite(Tile(LauncherContainer.Instance.MidPage, 2)));

        // OK in the window turns the view lock on, stops head rotation tracking and closes the
        // window.
        s.Do("menu", "ok");
        Assert.True(PlayerData.GetViewLock());
        Assert.False(Object.FindObjectOfType<MojingVRHead>().trackRotation);
        Assert.False(LockScreenWin.Instance.IsShow);
        // In the reopened window, a 1.6-second gaze on the unlock control turns the lock off.
        s.Do("menu", "gaze LockScreenWin/mLockUI/mUnLockControl", "wait 1.6");
        Assert.False(PlayerData.GetViewLock());
    }

    [Fact]
    public void ThePeepCameraShowsTheRearCameraAndReturns()
    {
        using var s = Enter(true);
        // The third right turns to the right page with focus on item0, the peep tile, which OK
        // opens.
        s.Do("right", "right", "right", "wait 1", "ok", "wait 0.2");
        Assert.Contains("scene: PeepCamera", s.Output.ToString());
        Assert.Contains("texture=rear camera", s.Show());
        s.Do("back", "wait 0.1");
        // The last scene line in the log must be the launcher again.
        Assert.EndsWith("scene: launcher", s.Output.ToString().Split('\n').Last(l => l.StartsWith("scene")).Trim());

        using var gaze = Enter(false);
        // In head control the page is turned by gazing at the edge tile, and then the peep tile is
        // held for 1.6 seconds.
        gaze.Do("gaze LauncherContainer/RightPage/item1", "wait 1.2", "gaze", "wait 1", "gaze LauncherContainer/RightPage/item0", "wait 1.6", "gaze", "wait 0.2");
        Assert.Contains("scene: PeepCamera", gaze.Output.ToString());
        gaze.Do("gaze MojingMain/PeepManager/mBackPanel", "wait 1.6");
        // The launcher appears twice: once on first entry and once after returning from the back
        // panel.
        Assert.Equal(2, gaze.Output.ToString().Split("scene: launcher").Length - 1);
    }

    [Fact]
    public void TheWeatherIsAskedForAndParsed()
    {
        // The session stays on the start page, which asks for the weather within 1.2 seconds.
        using var s = new Session(Answers()).Start();
        s.Do("wait 1.2");
        Assert.Contains("java: getCityWeath()", s.Output.ToString());
        // Send calls the named handler's method with the JSON. This weather text maps to
        // Weather_Rain, while the rain effect object stays off.
        s.Do("send WeatherHandler SetWeather {\"state\":0,\"city\":\"北京\",\"weather\":\"小雨转中雨\",\"temp\":\"12\"}");
        Assert.Equal(WeatherHandler.WeatherType.Weather_Rain, WeatherHandler.Instance.curWeather);
        Assert.Equal("北京", WeatherHandler.Instance.mWeatherInfo.mCity);
        Assert.False(WeatherHandler.Instance.RainObj.activeSelf);
        // A reply with state 3 leaves the current weather unchanged.
        s.Do("send WeatherHandler SetWeather {\"state\":3}");
        Assert.Equal(WeatherHandler.WeatherType.Weather_Rain, WeatherHandler.Instance.curWeather);
    }

    [Fact]
    public void RecenteringCountsDownThenMovesTheView()
    {
        using var s = Enter(false);
        AdjustmentView view = AdjustmentView.Instance;
        // The object is moved off-centre first so that the recentre is visible as x returning to
        // 0.
        view.m_AdjustObject.transform.position = new Vector3(3, 4, 5);
        s.Do("gaze AdjustmentView/m_AdjustObject/AdjustItem", "wait 1.6", "gaze", "wait 0.2");
        // Gazing at the adjust item starts a countdown from 5. Four seconds later it reads 1, and
        // after a further 1.5 seconds the view has moved.
        Assert.Equal("5", view.m_LebelTime.text);
        s.Do("wait 4");
        Assert.Equal("1", view.m_LebelTime.text);
        s.Do("wait 1.5");
        Assert.Equal(0f, view.m_AdjustObject.transform.position.x, 3);
    }

    [Fact]
    public void LaunchIntentsStartInTheirScene()
    {
        // The getIntentData reply chooses the first scene. A local-list origin opens local_video
        // with Type "0" and skips the gyroscope check.
        using var local = new Session("{\"getIntentData\": {\"localfrom\": \"u_locallist\"}}").Start();
        local.Do("wait 0.1");
        Assert.Contains("scene: local_video", local.Output.ToString());
        Assert.Equal("0", LocalVideoJumpLogic.Type);
        Assert.DoesNotContain("getGyroscopeCheckedValue", local.Output.ToString());

        using var pano = new Session("{\"getIntentData\": {\"Type\": \"SingleImage\", \"dimension\": \"2d\", \"isOnline\": \"1\", \"res_type\": \"3\", \"image_online_play_url\": \"http://pictures.example/a.jpg\"}}").Start();
        pano.Do("wait 0.1");
        // A single-image intent opens the PanoImage scene.
        Assert.Contains("scene: PanoImage", pano.Output.ToString());

        using var subscription = new Session("{\"getIntentData\": {\"video_type\": \"1\", \"name\": \"a.mp4\", \"Path\": \"/sdcard/a.mp4\"}}").Start();
        subscription.Do("wait 0.1");
        Assert.Contains("scene: Subscription", subscription.Output.ToString());
        Assert.DoesNotContain("scene: local_video", subscription.Output.ToString());
        // A video_type "1" intent opens Subscription and sets a static flag, which is reset so
        // later sessions do not inherit it.
        Assert.True(DYManager.BeLaunchVideo);
        DYManager.BeLaunchVideo = false;

        // With no intent, the start page stays and runs its gyroscope check.
        using var none = new Session("{}").Start();
        none.Do("wait 0.1");
        Assert.DoesNotContain("scene: local_video", none.Output.ToString());
        Assert.Contains("java: getGyroscopeCheckedValue()", none.Output.ToString());
    }
}
