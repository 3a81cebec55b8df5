using System;
using System.IO;
using System.Linq;
using ralrarex.onlinevideo;
using UnityEngine;
using Xunit;

/// <summary>
/// The online players' jobs, run through the host against the catalogue server stand-in. The server serves a copy of
/// its data in the run's folder, with the episodes a test writes there, so that a played episode has a length and an end.
/// </summary>
public class OnlineVideoPlayerTests : IDisposable
{
    /// <summary>
    /// Prefix of a step that sends a message to the OnlineVideoAndroidInterface object, standing
    /// for the Android side calling back into the scene, as in Hub + "PlayHistory " + json.
    /// </summary>
    const string Hub = "send OnlineVideoAndroidInterface ";
    /// <summary>
    /// The Java calls' answers without braces, so callers can append more. Volume 7 of 15 is why
    /// one "up" logs setVolume(8) and one "down" logs setVolume(6). Brightness 7 is why one step
    /// right logs setBrightness(8).
    /// </summary>
    const string Answers = "\"getMaxVolume\": 15, \"getVolume\": 7, \"getBrightness\": 7";
    /// <summary>
    /// Each test instance gets its own folder, so tests can write and edit files freely; Dispose
    /// deletes it.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("online-player").FullName;
    readonly CatalogueServer server;

    public OnlineVideoPlayerTests()
    {
        // The source data sits beside the test binaries; "data" under the run's folder is what the
        // server serves.
        string from = Path.Combine(AppContext.BaseDirectory, "OnlineVideoData"), data = Path.Combine(dir, "data");
        // Copies every file and keeps its relative path, so a served URL such as
        // video/2101/1_720.mp4 resolves the same way in the copy.
        foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(data, Path.GetRelativePath(from, file));
            // File.Copy does not create folders, so each file's folder is made first.
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(file, to);
        }
        server = new CatalogueServer(data);
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "http://vod.example=" + server.Url + ",http://images.example=" + server.Url + ",http://v.example=" + server.Url);
    }

    public void Dispose()
    {
        // Stopping the server first means no later request from this test reaches it.
        server.Dispose();
        // Clearing the map makes WWW use URLs unchanged for whatever runs next in the process.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        Directory.Delete(dir, true);
        (PlayerData.HeadControl, PlayerData.TrackRotation) = (true, false);
        OLPlayerData.TheaterMode = OLTheaterModeType.Theater;
        OLPlayerData.PlayerMovieDirectly = false;
    }

    /// <summary>A video the catalogue server serves at that path, whose header gives its length; returns its URL.</summary>
    string Served(string path, int ms)
    {
        // Session.Video writes a file whose header gives its length in ms, so the player has a
        // duration to show and an end to reach.
        Session.Video(Path.Combine(dir, "data", path), ms);
        // The caller gets the unmapped URL, the form the app stores and logs; the host map turns
        // it into the server's address on request.
        return "http://vod.example/" + path;
    }

    /// <summary>An episode file of the catalogue (video/{id}/{episode}_{quality}.mp4).</summary>
    string Episode(int id, int episode, string quality, int ms) => Served("video/" + id + "/" + episode + "_" + quality + ".mp4", ms);

    /// <summary>The address the Android side's P2P proxy answers for a room: a stream the catalogue server serves.</summary>
    string Proxy(int room)
    {
        // A minimal playlist at the data root, which the server serves as /{room}.m3u8.
        File.WriteAllText(Path.Combine(dir, "data", room + ".m3u8"), "#EXTM3U");
        // Unlike Served, this is the server's real address, because the test hands it straight to
        // the scene in a P2PState message, as the proxy would.
        return server.Url + "/" + room + ".m3u8";
    }

    /// <summary>The scene with the remote connected, or under head control.</summary>
    static Session Open(bool remote = true, string answers = "")
    {
        // Extra answers go inside the same braces, so they must begin with ", ", as in ",
        // \"getNetworkStatus\": 2".
        var s = new Session("{" + Answers + answers + "}");
        // With the remote, head control is off and a Bluetooth connection is reported; without it,
        // gaze clicks drive the UI.
        PlayerData.HeadControl = !remote;
        PTInputManager.isConnectBlueTooth = remote;
        PlayerData.TrackRotation = true;
        // The half-second lets the scene load before the first input.
        return s.Start("OnlineVideo").Do("wait 0.5");
    }

    /// <summary>Changes what the catalogue server serves from now on.</summary>
    void Serve(string file, string from, string to)
    {
        string path = Path.Combine(dir, "data", file);
        // A plain text replace on the served copy; the next request sees it. If the from text is
        // absent, the file stays the same.
        File.WriteAllText(path, File.ReadAllText(path).Replace(from, to));
    }

    /// <summary>
    /// The JSON the Android side returns for PlayHistory. index is the zero-based episode (6 means
    /// episode 7), progress is in ms (600000 shows as 0:10:00), and seconds is the video's length
    /// (the default 5400 shows as 1:30:00).
    /// </summary>
    static string History(int id, int index, int progress, int seconds = 5400) =>
        "{\"movie_id\":" + id + ",\"movie_title\":\"\",\"total\":1,\"movie_img\":\"\",\"play_url\":\"\",\"duration\":0,\"video_duration\":" + seconds +
        ",\"typeid\":1,\"is_3d\":0,\"lastPlayDate\":0,\"lastIndex\":" + index + ",\"lastPlaytime\":" + progress +
        ",\"finish\":0,\"seq_str\":\"\",\"score\":0,\"play_time\":\"\",\"cate\":\"\",\"actors\":\"\",\"video_title\":\"\"}";

    /// <summary>With the remote: opens the tab's first tile and plays it; the Android side answers the history both times.</summary>
    static Session Play(int tab, string history = "", string answers = "")
    {
        // tab counts steps right along the title bar from the first tab.
        Session s = Open(true, answers);
        for (int i = 0; i < tab; i++) s.Do("right");
        // The first PlayHistory answers the detail window's query; the second ok presses play, and
        // the player queries again.
        s.Do("ok", "wait 0.2", "down", "wait 0.4", "down", "wait 0.4", "ok", "wait 0.5", Hub + "PlayHistory " + history);
        return s.Do("ok", "wait 0.2", Hub + "PlayHistory " + history, "wait 0.5");
    }

    /// <summary>Head control: the gaze rests on the object until it is clicked, then looks away.</summary>
    static void Gaze(Session s, string path) => s.Do("gaze " + path, "wait 1.6", "gaze", "wait 0.1");

    static OnlineVideoPlayerWindow Manager => OnlineVideoManager.Instance.PlayerManager;
    static OLVideoPlayerWindow Window => Manager.PlayerWindow;
    static OnlineVideoPlayerSettingsWindow Settings => Manager.SettingsWindow;
    static OLPlayerInfoPanelBase Info => Window.ControlPanel.InfoPanel;
    static IMediaController Media => Window._MediaController;
    /// <summary>
    /// Null when no message box is open, so tests can assert that none is shown.
    /// </summary>
    static string Message => MessageBox.Current != null ? MessageBox.Current.ContentLabel.text : null;
    /// <summary>
    /// The last save in the log, so a later save wins. Last throws if no save happened, which fails
    /// the test.
    /// </summary>
    static string Saved(Session s) => s.Output.ToString().Split('\n').Last(l => l.StartsWith("java: savePlayHistory("));
    static bool Playing => OnlineVideoPlayerWindow.Status == OLVideoPlayStatus.Playing;

    [Fact]
    public void PlayInAMovieDetailResumesTheHistoryPositionAndQuitSavesTheHistory()
    {
        // 5400000 ms is the 1:30:00 the total-time label must show.
        string url = Episode(1101, 1, "720", 5400000);
        // History at index 0 and 600000 ms, so playback resumes at 0:10:00.
        using var s = Play(1, History(1101, 0, 600000));
        Assert.True(Window.TelvafenControlPanel.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("MojingMain/CameraObj/VR Camera Left"));
        Assert.Equal(("电影01", "高清", "0:10:00"), (Info.NameLabel.text, Info.QualityLabel.text, Info.CurrentTimeLabel.text));
        // ok pauses; the position taken right after must not move during the 2 s wait.
        s.Do("ok");
        int paused = Media.GetSeekPosition();
        s.Do("wait 2");
        Assert.True(Info.PauseTip.activeSelf);
        Assert.Equal("1:30:00", Info.TotalTimeLabel.text);
        Assert.Equal(paused, Media.GetSeekPosition());
        // ok resumes, and after 2 s of play the volume keys are tried.
        s.Do("ok", "wait 2", "up", "down");
        Assert.False(Info.PauseTip.activeSelf);
        // 2 s of playback gives about 2000 ms; 1900 leaves room for timing slack.
        Assert.True(Media.GetSeekPosition() > paused + 1900);
        Assert.Contains("java: setVolume(8)\n", s.Output.ToString());
        Assert.Contains("java: setVolume(6)\n", s.Output.ToString());

        // The first back only shows the quit prompt; the second one quits.
        s.Do("back");
        Assert.True(Info.QuitMessage.activeSelf);
        s.Do("back", "wait 0.5");
        // 60\d{4} accepts 600000 to 609999 ms: the resumed position plus the few seconds played.
        Assert.Matches("\"lastIndex\":0, \"lastPlaytime\":60\\d{4}, .*\"play_url\":\"" + url + "\"", Saved(s));
        Assert.True(OnlineVideoManager.Instance.ViewWindows.activeSelf);
        Assert.True(OnlineVideoManager.Instance.DetailWindow.Selected);
    }

    [Fact]
    public void HoldingRightSeeksFasterTheLongerItIsHeld()
    {
        // Only the file's length matters here; the history is left empty.
        Episode(1101, 1, "720", 5400000);
        using var s = Play(1);
        int from = Media.GetSeekPosition();
        // Holding RIGHT for 4.2 s reaches the x3 speed shown in the tip.
        s.Do("send PTInputManager TelvafenDownBtn RIGHT_BUTTON", "wait 4.2");
        var tip = (OLTelvafenControlInfoPanel)Info;
        Assert.True(tip.GoForwardTip.activeSelf);
        Assert.Equal("快进  X 3", tip.GoForwardTipLabel.text);
        // While the key is held, the position only moves by normal playback (about 4.2 s).
        Assert.InRange(Media.GetSeekPosition() - from, 4000, 5000);
        s.Do("send PTInputManager TelvafenUpBtn RIGHT_BUTTON", "wait 2.5");
        // The accumulated seek lands after release, 100 to 120 s past the start.
        Assert.InRange(Media.GetSeekPosition() - from, 100000, 120000);
    }

    [Fact]
    public void AnEpisodeThatEndsSavesItsHistoryAndTheNextOnePlaysUntilTheLastEnds()
    {
        // Two 3 s episodes keep the test short; the run starts at episode 7 (index 6) from 1000
        // ms.
        Episode(2101, 7, "720", 3000);
        Episode(2101, 8, "720", 3000);
        using var s = Play(2, History(2101, 6, 1000));
        Assert.Equal("剧集01  第 7 集", Info.NameLabel.text);
        // 2 s remain in episode 7, so after 2.5 s it has ended and been saved at its full 3000 ms.
        s.Do("wait 2.5");
        Assert.Contains("\"lastIndex\":6, \"lastPlaytime\":3000,", Saved(s));
        Assert.Equal("剧集01  第 8 集", Info.NameLabel.text);
        Assert.True(Playing);
        // Episode 8 runs 3 s; after it ends and is saved as index 7, the detail window is selected
        // again.
        s.Do("wait 3.5");
        Assert.Contains("\"lastIndex\":7, \"lastPlaytime\":3000,", Saved(s));
        Assert.True(OnlineVideoManager.Instance.DetailWindow.Selected);
    }

    [Fact]
    public void ALiveTilePlaysTheRoomsStreamPollsItAndEndsWithTheRoom()
    {
        using var s = Open();
        // down then ok opens the first live tile.
        s.Do("down", "ok", "wait 0.5");
        Assert.True(Window.LiveMode && Window.LiveTelvafenControlPanel.gameObject.activeSelf && Playing);
        Assert.Equal("直播间1", Info.TitleTips.text);
        s.Do("wait 3", "menu");
        // Live mode has no previous or next episode, so both buttons are hidden.
        Assert.False(Settings.PreviousButton.gameObject.activeSelf || Settings.NextButton.gameObject.activeSelf);
        s.Do("down", "ok", "wait 0.3");
        Assert.True(Settings.RefreshButton.Focused);
        // Refresh restarts the stream, so the position is back near 0.
        Assert.InRange(Media.GetSeekPosition(), 0, 1000);
        s.Do("back");
        // The room's status changes on the server; the player only learns of it by polling.
        Serve("live.json", "\"room_status\":1,\"online_count\":1,", "\"room_status\":3,\"online_count\":1,");
        s.Do("wait 13");
        // Up to 13 s after the change there is no message yet; by 17 s the poll has seen it.
        Assert.Null(Message);
        s.Do("wait 4");
        Assert.Equal("获取资源失败，请退出后再试", Message);
        s.Do("ok", "wait 0.5");
        Assert.True(OnlineVideoManager.Instance.ViewWindows.activeSelf);

        // A stream other than rtmp:// goes through the P2P proxy, which answers the address to play.
        Serve("live.json", "rtmp://vod.example/live/502", "http://vod.example/live/502.m3u8");
        s.Do("right", "ok", "wait 0.5");
        // getIProxy's last argument is the stream address as the catalogue gives it, not the
        // mapped one.
        Assert.Contains(", http://vod.example/live/502.m3u8)", s.Output.ToString().Split('\n').Last(l => l.StartsWith("java: getIProxy(")));
        Assert.False(Playing);
        // Playback starts only once the P2PState message brings the proxy's address.
        s.Do(Hub + "P2PState 2," + Proxy(502), "wait 0.2");
        Assert.True(Playing);
    }

    [Fact]
    public void PartnerTilesPlayThroughTheP2PProxyWithTheTipForAMissing3DSource()
    {
        Served("partner/2.mp4", 60000);
        using var s = Open();
        // Seven steps right reach the partner tab.
        for (int i = 0; i < 7; i++) s.Do("right");
        // The partner tab opens first; down, right and ok then open a tile.
        s.Do("ok", "wait 0.5", "down", "right", "ok", "wait 0.2");
        // Partner tiles set up P2P before asking the proxy for the stream.
        Assert.Contains("java: p2pInit()", s.Output.ToString());
        Assert.EndsWith(", http://vod.example/plive/2.m3u8)", s.Output.ToString().Split('\n').Last(l => l.StartsWith("java: getIProxy(")));
        // The tile asks for 3D, and the tip for a missing 3D source shows.
        Assert.Equal("3D片源获取失败，你可以在2D状态下继续观看", Info.TitleTips.text);
        s.Do(Hub + "P2PState 2," + Proxy(602), "wait 0.2");
        Assert.True(Playing);
        // The room's live_status goes from 1 to 0 on the server.
        Serve("partner/live.json", "\"room_id\":602,\"room_name\":\"合作直播2\",\"live_status\":1", "\"room_id\":602,\"room_name\":\"合作直播2\",\"live_status\":0");
        // Within 21 s the poll has seen the end of the show and opens the message.
        s.Do("wait 21");
        Assert.Equal("主播已表演结束，还有更多主播等着你哦~", Message);
        // After the message is closed, a partner video (the 60000 ms file written above) plays
        // with the same 3D tip.
        s.Do("ok", "wait 0.5", "down", "right", "ok", "wait 0.5");
        Assert.Equal("合作视频02", Info.NameLabel.text);
        Assert.Equal("3D片源获取失败，你可以在2D状态下继续观看", Info.TitleTips.text);
        Assert.True(Playing);
    }

    [Fact]
    public void TheGazeToolbarChangesEpisodesPausesSeeksSetsTheVolumeAndLocksTheView()
    {
        Episode(2101, 1, "720", 600000);
        Episode(2101, 2, "720", 600000);
        using var s = Open(false);
        // Each Gaze rests on the object long enough to click it, then looks away.
        Gaze(s, "ViewWindows/TableWindow/TitlePanel/TV");
        Gaze(s, "ViewWindows/TableWindow/PagePanel/grid/item0");
        // Empty PlayHistory answers tell the scene there is no history to resume.
        s.Do(Hub + "PlayHistory");
        Gaze(s, "ViewWindows/DetailWindow/TVWindow/PlayPanel/Play");
        s.Do(Hub + "PlayHistory", "wait 0.5");
        const string Bar = "PlayerWindows/PlayerWindow/HeadControlPanel/";
        var panel = (OLPlayerHeadControlPanel)Window.HeadControlPanel;
        Assert.True(panel.gameObject.activeSelf && Playing);
        Gaze(s, Bar + "Forward");
        // Forward goes to episode 2 and Backward back to episode 1; each needs its file.
        Assert.Equal("剧集01  第2集", Info.NameLabel.text);
        Gaze(s, Bar + "Backward");
        Assert.Equal("剧集01  第1集", Info.NameLabel.text);
        Gaze(s, Bar + "Pause");
        Assert.Equal((OLVideoPlayStatus.Paused, "btn_play"), (OnlineVideoPlayerWindow.Status, panel.PauseButtonSprite.spriteName));
        // x = -200 from the centre of the 800-wide bar is a quarter of the way along it; a quarter
        // of 600000 ms is 150000.
        Gaze(s, Bar + "ProgressBar -200 0"); // a quarter of the 800 wide bar
        Assert.InRange(Media.GetSeekPosition(), 150000, 151000);
        // From the answered volume of 7, AddVolume asks for 8.
        Gaze(s, Bar + "AddVolume");
        Assert.Contains("java: setVolume(8)", s.Output.ToString());
        Gaze(s, Bar + "Mute");
        Assert.Equal(("java: setVolume(0)", "btn_nosound"), (s.Output.ToString().Split('\n').Last(l => l.StartsWith("java: setVolume")), panel.MuteButtonSprite.spriteName));
        // Rewrites the answers file the session reads, so getVolume now answers 0, as it would
        // after mute.
        File.WriteAllText(Environment.GetEnvironmentVariable("UNITY_JAVA_ANSWERS"), "{" + Answers.Replace("\"getVolume\": 7", "\"getVolume\": 0") + "}");
        Gaze(s, Bar + "Pause");
        Gaze(s, Bar + "Mute");
        // Unmute asks for 8, the level before mute, not the 0 that was just answered.
        Assert.Equal((OLVideoPlayStatus.Paused, "java: setVolume(8)"), (OnlineVideoPlayerWindow.Status, s.Output.ToString().Split('\n').Last(l => l.StartsWith("java: setVolume"))));
        Gaze(s, Bar + "AdjustView");
        // The view-adjust countdown starts at 5.
        Assert.Equal("5", AdjustmentView.Instance.m_LebelTime.text);
        Gaze(s, Bar + "LockView");
        Assert.True(PlayerData.GetViewLock());
        // Turning the head this far releases the view lock.
        s.Do("head 0 0 45", "wait 0.6");
        Assert.False(PlayerData.GetViewLock());
        Gaze(s, Bar + "Settings");
        Assert.True(Settings.Selected && Settings.CloseButton.gameObject.activeSelf);
        Gaze(s, "PlayerWindows/PlayerSettingsWindow/TheatrePanel/Forest");
        Assert.Equal(OLTheaterModeType.Forest, OLPlayerData.TheaterMode);
        // Settings opened by gaze close by themselves within 3 s.
        s.Do("wait 3");
        Assert.False(Settings.Selected);
        // Cancel leaves the player for the detail window it came from.
        Gaze(s, Bar + "Cancel");
        Assert.True(OnlineVideoManager.Instance.DetailWindow.Selected);
    }

    [Fact]
    public void UnderHeadControlALiveRoomRefreshesAndItsGuideHidesOnQuit()
    {
        using var s = Open(false);
        // Joint0 on the first page is a live tile; gazing at it starts the room.
        Gaze(s, "ViewWindows/TableWindow/FirstPage0/Joint0");
        var panel = (OLLiveHeadControlPanel)Window.LiveHeadControlPanel;
        Assert.True(panel.gameObject.activeSelf && Playing);

        // Refresh asks the server again and plays the stream it now names from its start.
        Serve("live.json", "rtmp://vod.example/live/501", "rtmp://vod.example/live/501b");
        s.Do("wait 3");
        // 3 s of playback give a position past 3000, so the drop to 0 to 1000 ms after refresh is
        // a real restart.
        Assert.True(Media.GetSeekPosition() > 3000);
        Gaze(s, "PlayerWindows/PlayerWindow/LiveHeadControlPanel/RefreshPlay");
        s.Do("wait 0.3");
        Assert.True(Playing);
        Assert.InRange(Media.GetSeekPosition(), 0, 1000);

        // The first time the toolbar's info hides, the guide shows for 3 s; leaving hides it.
        s.Do("wait 4.8");
        Assert.True(panel.m_GuideObject.activeSelf);
        Gaze(s, "PlayerWindows/PlayerWindow/LiveHeadControlPanel/Cancel");
        Assert.False(panel.m_GuideObject.activeSelf);
    }

    [Fact]
    public void TheSettingsOverlayChangesTheTheatreTheEpisodeTheBrightnessAndTheViewLock()
    {
        Episode(2101, 1, "720", 600000);
        Episode(2101, 2, "720", 600000);
        using var s = Play(2);
        s.Do("menu");
        // The menu key opens the overlay with the mode button focused.
        Assert.True(Settings.Selected && Settings.ModeButton.Focused);
        Assert.True(GameObject.Find("PlayerWindows/PlayerSettingsWindow/Layouts/RemoteVideo") != null);
        // The mode waits for the background's fade: the one the overlay starts, then the change's own.
        s.Do("ok", "wait 1.3", "ok", "wait 3", "ok", "wait 1.6");
        Assert.Equal(OLTheaterModeType.Forest, OLPlayerData.TheaterMode);
        // The third theatre entry is the one shown for Forest.
        Assert.True(Settings.m_ThreatreModes[2].activeSelf);
        Assert.Equal("Forest", OnlineVideoUIVideoPlayerManager.Instance.VideoScreen.parent.parent.name);
        // The screen moves under the Forest object, and the background takes that mode's texture.
        Assert.Equal("Forest", Window.BackgroundRenderer.material.mainTexture.name);

        // right then ok picks the next episode and closes the overlay.
        s.Do("right", "ok", "wait 0.5");
        Assert.False(Settings.Selected);
        Assert.Equal("剧集01  第 2 集", Info.NameLabel.text);
        // From the answered brightness of 7, one step right asks for 8.
        s.Do("menu", "down", "down", "right", "ok");
        Assert.Contains("java: setBrightness(8)", s.Output.ToString());
        // The expected label is formatted the same way as 0.8 under the current culture, so the
        // check holds whatever the culture's percent format.
        Assert.Equal(string.Format("{0:p0}", 0.8f), Settings.BrightnessLabel.text);
        // The next row down holds the view lock.
        s.Do("down", "ok");
        Assert.True(PlayerData.GetViewLock());
        s.Do("back");
        Assert.False(Settings.Selected);
    }

    [Fact]
    public void MobileDataAsksFirstAFailedPlayOffersARetryAndAStalledLoadEndsInTheError()
    {
        Episode(1101, 1, "720", 5400000);
        // The network status answer makes the player ask before playing; nothing plays until the
        // user answers.
        using (var s = Play(1, answers: ", \"getNetworkStatus\": 2"))
        {
            Assert.Equal("正在使用移动网络，将消耗流量，是否继续？", Message);
            Assert.Equal(("继续", "退出"), (MessageBox.Current.OkButton.GetComponent<UILabel>().text, MessageBox.Current.NoButton.GetComponent<UILabel>().text));
            Assert.False(Playing);
            // left then ok confirms the prompt, and playback starts.
            s.Do("left", "ok", "wait 0.5");
            Assert.True(Playing);
        }

        // With the file deleted, the request fails and the player offers quit or retry.
        File.Delete(Path.Combine(dir, "data", "video", "1101", "1_720.mp4"));
        using (var s = Play(1))
        {
            Assert.Equal("网络不给力，请稍后再试~", Message);
            Assert.Equal(("退出", "重试"), (MessageBox.Current.OkButton.GetComponent<UILabel>().text, MessageBox.Current.NoButton.GetComponent<UILabel>().text));
            // The file is restored before retrying, so the second attempt succeeds and the message
            // closes.
            Episode(1101, 1, "720", 5400000);
            s.Do("right", "ok", "wait 0.5");
            Assert.Null(Message);
            Assert.True(Playing);
        }

        Serve("detail.json", "http://vod.example/video/1101/1_720.mp4", "yun://vod.example/1101");
        using (var s = Play(1))
        {
            Assert.Contains("java: getIProxy(", s.Output.ToString());
            Assert.True(Info.LoadingTip.activeSelf);
            // The stalled load gives up between 89 and 90.5 s and shows the network error.
            s.Do("wait 89");
            Assert.Null(Message);
            s.Do("wait 1.5");
            Assert.Equal("网络不给力，请稍后再试~", Message);
        }
    }

    [Fact]
    public void ALaunchWithPlayExtrasPlaysAtOnceAndQuitsWhenThePlayerCloses()
    {
        Episode(1101, 1, "720", 5400000);
        // Launch extras name the movie and page type. Start() is given no scene name, and the log
        // shows the OnlineVideo scene loading.
        using var s = new Session("{" + Answers + ", \"getIntentData\": {\"ov_play_mode\": \"0\", \"ov_video_name\": \"电影01\", \"ov_page_type\": \"D_push\"}," +
            " \"getIntIntentData\": {\"ov_movie_id\": 1101, \"ov_movie_seq\": -1, \"ov_movie_typeid\": 1}}").Start();
        s.Do("wait 0.5", Hub + "PlayHistory", "wait 0.5");
        Assert.Contains("scene: OnlineVideo\n", s.Output.ToString());
        Assert.True(Playing);
        Assert.False(OnlineVideoManager.Instance.ViewWindows.activeSelf);
        // The launch is reported with the page type, the movie's type and id, and the video name
        // as the source page.
        Assert.Contains("java: reportLog(Info, [pagetype, D_push, movietype_id, 1, frompage, 电影01, type, 2, movieid, 1101", s.Output.ToString());
        s.Do("back", "back", "wait 0.5");
        // Closing the player quits the app: first the Java quit, then the application itself.
        Assert.Contains("java: quit()\napplication: quit", s.Output.ToString());
    }

    /// <summary>
    /// One album per quality given, each one set with a URL on v.example, which the map also sends
    /// to the server.
    /// </summary>
    static OnlineVideoDetail Detail(params string[] qualities) => new OnlineVideoDetail
    {
        Id = 9, TypeId = 1, Total = 1, Name = "a",
        Albums = qualities.Select(q => new AlbumData { HdType = q, SetCount = 1, VideoDatas = new() { new VideosData { PlayUrl = "http://v.example/" + q } } }).ToList(),
    };

    [Fact]
    public void ThePlayerTakesThe720AlbumElse480Else1080ElseTheFirst()
    {
        using var s = Open();
        // Preference traced: "1080 720" takes 720; "240 1080 480" takes 480; "240 1080" takes
        // 1080; "240" falls back to the first album. Each case checks the label for the chosen
        // album's quality.
        foreach (var (albums, quality) in new[] { ("1080 720", "高清"), ("240 1080 480", "标清"), ("240 1080", "超清"), ("240", "流畅") })
        {
            // StartPlay with a detail object skips the catalogue request for the movie; only
            // PlayHistory is still answered.
            OnlineVideoManager.Instance.StartPlay(Detail(albums.Split(' ')), null, "test");
            s.Do(Hub + "PlayHistory", "wait 0.2");
            Assert.Equal(quality, Info.QualityLabel.text);
            // Two backs leave the player so the next case starts fresh.
            s.Do("back", "back", "wait 0.2");
        }
    }

    [Fact]
    public void AnotherQualityPlaysItsAlbumFromTheSamePosition()
    {
        Episode(1101, 1, "720", 5400000);
        string url = Episode(1101, 1, "1080", 5400000);
        using var s = Play(1, History(1101, 0, 600000));
        // In the overlay, down reaches quality, and right then ok chooses 1080; the overlay
        // closes.
        s.Do("menu", "down", "right", "ok", "wait 0.2");
        Assert.False(Settings.Selected);
        Assert.Equal("超清", Info.QualityLabel.text);
        // The new album starts from where the old one was, 600000 ms from the history plus a
        // moment of play.
        Assert.InRange(Media.GetSeekPosition(), 600000, 602000);
        s.Do("back", "back", "wait 0.5");
        // The saved play_url is the 1080 file, the one that was last playing.
        Assert.Contains("\"play_url\":\"" + url + "\"", Saved(s));
    }

    [Fact]
    public void TheHistoryChoosesTheEpisodeAndThePositionAndQuitSavesWhatWasPlayed()
    {
        // Only episodes 1, 3, 4 and 6 exist, so each case below reaches a file (zero-based sets 0,
        // 2, 3 and 5).
        foreach (int e in new[] { 1, 3, 4, 6 }) Episode(2101, e, "720", 1800000);
        using var s = Open();
        // Cases traced: set 2 watched to its end (1800 of 1800 s) moves on to set 3; set 7 watched
        // to its end starts over at set 0; a chosen set 5 that differs from the history starts at
        // 0; a chosen set 2 that matches it resumes at 60000 ms.
        foreach (var (history, chosen, set, start) in new (string, int?, int, int)[]
        {
            (History(2101, 2, 1800000, 1800), null, 3, 0), (History(2101, 7, 1800000, 1800), null, 0, 0),
            (History(2101, 2, 60000), 5, 5, 0), (History(2101, 2, 60000), 2, 2, 60000),
        })
        {
            OnlineVideoManager.Instance.StartPlay(2101, "test", chosen);
            s.Do(Hub + "PlayHistory " + history, "wait 0.5");
            // CurrentSet is zero-based, matching the history's lastIndex.
            Assert.Equal(set, OnlineVideoPlayerWindow.CurrentSet);
            Assert.InRange(Media.GetSeekPosition() - start, 0, 1000);
            s.Do("back", "back", "wait 0.5");
        }
        // Only the play that went on for a second was saved.
        Assert.Equal(1, s.Output.ToString().Split('\n').Count(l => l.StartsWith("java: savePlayHistory(")));
        // video_duration is 1800, the played file's length, not the 5400 the last history gave;
        // typeid, duration and the other fields come from the catalogue's data, not the history.
        Assert.Matches("^java: savePlayHistory\\(\\{\"movie_id\":2101, \"movie_title\":\"\", \"movie_img\":\"\", \"duration\":2700, \"video_duration\":1800,\"typeid\":2, \"is_3d\":0, " +
            "\"lastPlayDate\":\\d+, \"lastIndex\":2, \"lastPlaytime\":60\\d{3}, \"finish\":0, \"seq_str\":\"8\", \"score\":8.1, \"play_time\":\"2015\", \"play_url\":\"" +
            "http://vod.example/video/2101/3_720.mp4\", \"cate\":\"", Saved(s));
    }
}
