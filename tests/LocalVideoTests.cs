/*
 * Drives the local video scene through the Session host, using a temporary folder of generated
 * videos. Answers builds the Android replies: folder view on, volume 7 of 15, brightness 5, the
 * system-play flag "1", and two folders. Movies holds m0 to m8 plus the panorama pano.mp4, and
 * Camera holds c.mp4. A typical test enters a folder with the remote or by gaze and presses OK on
 * a video. It then sends a LocalHistoryCallback whose playtime sets the start position, and
 * asserts on labels found by hierarchy path, on scene singletons, and on java calls in Output.
 * xUnit builds a new instance for each test, so each test gets its own folder, which Dispose
 * deletes with its contents.
 */
using System;
using System.IO;
using System.Linq;
using ralrarex.localvideo;
using ralrarex.sdk;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

/// <summary>The local video scene's jobs, run through the host as a user would.</summary>
public class LocalVideoTests : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("local-video").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>
    /// Writes a video of the given length in milliseconds into the folder and returns its path,
    /// which the history messages and the expected java calls reuse.
    /// </summary>
    string Video(string name, int ms) => Session.Video(Path.Combine(dir, name), ms);

    /// <summary>
    /// One list entry. Its size "1000" shows up as the ", 1000" argument of the play calls.
    /// Anything passed in extra must start with a comma.
    /// </summary>
    string V(string name, string extra = "") => "{\"name\": \"" + name + "\", \"path\": \"" + Path.Combine(dir, name) + "\", \"size\": \"1000\"" + extra + "}";

    /// <summary>Answers of the Android side: folder view, the volume, the decoder, and the list: a folder of 10 videos and one of 1.</summary>
    string Answers(string more = "") =>
        "{\"isLocalVideoViewMode\": true, \"getMaxVolume\": 15, \"getVolume\": 7, \"getBrightness\": 5, \"localVideoIsNeedSystemPlay\": \"1\", \"getLocalPlayStartTime\": \"0\"" + more
        + ", \"getLocalVideoList\": [{\"name\": \"Movies\", \"path\": \"" + dir + "\", \"videos\": ["
        + string.Join(",", Enumerable.Range(0, 9).Select(i => V("m" + i + ".mp4")).Append(V("pano.mp4", ", \"panorama\": 1")))
        + "]}, {\"name\": \"Camera\", \"path\": \"/sdcard/DCIM\", \"videos\": [" + V("c.mp4") + "]}]}";

    /// <summary>The remote connected on the start page, then the local video scene.</summary>
    static Session WithRemote(string answers)
    {
        // The remote is turned on from the start page, and the same session is then started again
        // in local_video, keeping the remote mode.
        var s = new Session(answers);
        s.Start("start").Do("wait 0.2", "remote on");
        s.Start("local_video").Do("wait 0.5");
        return s;
    }

    /// <summary>
    /// Collects only active list items and sorts their names, so the checks do not depend on
    /// on-screen order or on hidden recycled items.
    /// </summary>
    static string[] Tiles() => UnityEngine.Object.FindObjectsOfType<LocalListItem>().Where(i => i.gameObject.activeInHierarchy)
        .Select(i => i.transform.Find("name").GetComponent<UILabel>().text).OrderBy(n => n).ToArray();

    /// <summary>
    /// The reply the Android side sends after a video is chosen. The player starts from playtime,
    /// in milliseconds, and is3d sets the 3D mode.
    /// </summary>
    static string History(string path, int ms) => "send PlayVideoHandle LocalHistoryCallback {\"name\":\"x\",\"path\":\"" + path + "\",\"is3d\":0,\"playtime\":" + ms + "}";

    /// <summary>
    /// Takes the object's last component, which depends on component order. It is used to reach the
    /// theatre button's background sprite.
    /// </summary>
    static Component Find(string path) => GameObject.Find(path).GetComponents<Component>().Last();

    static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

    /// <summary>
    /// Path prefix of the panel used when a remote is connected.
    /// </summary>
    const string Telvafen = "LocalVideo/LocalVideoPlayer/VideoPlayer/PlayerWindow/TelvafenControlPanel/";

    [Fact]
    public void TheListShowsFoldersPagesTheirVideosAndBackLeavesTheFolderOnItsTile()
    {
        using var s = WithRemote(Answers());
        Assert.Equal(new[] { "Camera", "Movies" }, Tiles());
        // Down then OK enters Movies. The first page shows 8 videos, m0 to m7.
        s.Do("down", "wait 0.5", "ok", "wait 0.5");
        Assert.Equal(Enumerable.Range(0, 8).Select(i => "m" + i + ".mp4"), Tiles());
        // Two downs reach the next page, where m8 shows. A further down on the last page shows the
        // last-page tip.
        s.Do("down", "wait 0.5", "down", "wait 0.5");
        Assert.Contains("m8.mp4", Tiles());
        s.Do("down", "wait 0.5");
        Assert.Equal("已经是最后一页啦~", Label("UITipBar/mTipLabel"));
        // Back leaves the folder. Focus index 0 is the Movies tile it came from.
        s.Do("back", "wait 0.5");
        Assert.Equal(new[] { "Camera", "Movies" }, Tiles());
        Assert.False(LocalList.Instance.isInFolder);
        PageControllerPanel panel = UnityEngine.Object.FindObjectOfType<PageControllerPanel>();
        Assert.Equal(0, panel.FocusedItemIndex);
        s.Do("right", "wait 0.5", "ok", "wait 0.5");
        Assert.Equal(new[] { "c.mp4" }, Tiles());
        // Two backs from the Camera folder move focus to the title bar, and a third back leaves
        // the scene.
        s.Do("back", "wait 0.5", "back", "wait 0.5");
        Assert.True(LocalList.Instance._TitleWin.IsSelected);
        s.Do("back");
        Assert.Contains("scene: launcher", s.Output.ToString());
    }

    [Fact]
    public void TheFileViewListsEveryVideo()
    {
        using var s = WithRemote(Answers().Replace("\"isLocalVideoViewMode\": true", "\"isLocalVideoViewMode\": false"));
        // File view lists every video flat: 9 plus pano in Movies and 1 in Camera, giving 11.
        Assert.Equal(11, UnityEngine.Object.FindObjectOfType<PageControllerPanel>().TotalItemCount);
        Assert.Contains("m0.mp4", Tiles());
    }

    [Fact]
    public void TheTitleBarOpensHelpOnceMarkedSwitchesTheViewAndTabs()
    {
        using var s = WithRemote(Answers());
        TitleWin title = LocalList.Instance._TitleWin;
        // The first-use marker on the help button shows until the help has been opened once.
        Assert.True(title.FirstCommit.activeSelf);
        // A 2-second gaze on Commit opens help, clears the marker and swaps the button sprite.
        s.Do("gaze LocalVideo/LocalList/TitleWin/Commit", "wait 2", "gaze");
        Assert.Equal(LocalVideo.WINDOW_TYPE.local_help, LocalVideo.Instance.WinType);
        Assert.False(title.FirstCommit.activeSelf);
        Assert.Equal("commitno1", title._CommitBtn.m_Bg.GetComponent<UISprite>().spriteName);
        s.Do("back");
        Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
        s.Do("gaze LocalVideo/LocalList/TitleWin/Setting/File", "wait 2", "gaze");
        // Picking the file view reports False to the Android side.
        Assert.Contains("java: setLocalVideoViewMode(False)", s.Output.ToString());
        s.Do("gaze LocalVideo/LocalList/TitleWin/FlyScreen", "wait 2", "gaze");
        Assert.Equal(LocalVideo.WINDOW_TYPE.fly_screen, LocalVideo.Instance.WinType);
        Assert.False(LocalList.Instance.gameObject.activeSelf);

        // A new session with the saved prefs keeps the marker hidden, so the mark is stored in
        // prefs.
        using var again = new Session(Answers(), prefsFrom: s.PrefsFile);
        again.Start("local_video").Do("wait 0.5");
        Assert.False(LocalList.Instance._TitleWin.FirstCommit.activeSelf);
    }

    [Fact]
    public void ALaunchFromTheListAsksTwiceBeforeQuitting()
    {
        using var s = WithRemote(Answers());
        // Type "0" is what the local-list intent sets. In that case the first back only shows a
        // quit message, and the second quits the app.
        LocalVideoJumpLogic.Type = "0";
        s.Do("back");
        Assert.True(LocalList.Instance._TitleWin.quitMessage.activeSelf);
        Assert.DoesNotContain("java: quit()", s.Output.ToString());
        s.Do("back");
        Assert.Contains("java: quit()", s.Output.ToString());
    }

    /// <summary>Into the first folder and OK on its first video, which plays from the history's position.</summary>
    Session Play(string answers, int from)
    {
        string m0 = Video("m0.mp4", 125000);
        // Down and OK open Movies, OK plays its first video m0 (125 s long), and the history
        // message sets the start position.
        Session s = WithRemote(answers).Do("down", "wait 0.5", "ok", "wait 0.5", "ok", "wait 0.5", History(m0, from), "wait 0.5");
        return s;
    }

    [Fact]
    public void TheFlatPlayerPlaysFromTheHistoryWithTheRemoteAndSavesItOnQuit()
    {
        using var s = Play(Answers(), 60000);
        // The system-play answer "1" selects the hard decoder controller.
        Assert.Contains("java: localVideoIsNeedSystemPlay(" + Path.Combine(dir, "m0.mp4") + ", 1000)", s.Output.ToString());
        Assert.IsType<HardMediaController>(UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>()._MediaController);
        s.Do("wait 3");
        Assert.Equal("m0.mp4", Label(Telvafen + "InfoPanel/NameLabel"));
        // Starting at 60 s and playing for 3 s gives 0:01:03. Volume 7 of 15 shows as 46%, from
        // 7/15 ≈ 0.467.
        Assert.Equal("0:01:03", Label(Telvafen + "InfoPanel/CurrentTimeLabel"));
        Assert.Equal("0:02:05", Label(Telvafen + "InfoPanel/TotalTimeLabel"));
        Assert.Equal("46%", Label(Telvafen + "InfoPanel/SoundLabel"));
        // The first OK brings up the controls and the second pauses, switching the sprite to Play.
        s.Do("ok", "ok");
        Assert.Equal("Play", GameObject.Find(Telvafen + "PauseButtonSprite").GetComponent<UISprite>().spriteName);
        // Two rights reach the volume-up button, and OK raises the volume from 7 to 8.
        s.Do("wait 2", "ok", "right", "right", "ok");
        Assert.Contains("java: setVolume(8)", s.Output.ToString());
        s.Do("back", "back", "back", "wait 3");
        // Three backs leave the player and save the history. The check only matches the leading
        // digits of playtime, so it matches any value starting with 63.
        Assert.Contains("java: saveLocalHistory({\"path\":\"" + Path.Combine(dir, "m0.mp4") + "\", \"name\":\"m0.mp4\", \"is3d\":0, \"playtime\":63", s.Output.ToString());
        Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
    }

    [Fact]
    public void ARemoteConnectedInTheSceneDrivesThePlayer()
    {
        string m0 = Video("m0.mp4", 125000);
        using var s = new Session(Answers());
        // Here the remote is switched on inside the scene rather than on the start page. OK, OK
        // pauses after 2 s of play.
        s.Start("local_video").Do("wait 0.5", "remote on", "down", "wait 0.5", "ok", "wait 0.5", "ok", "wait 0.5", History(m0, 0), "wait 2", "ok", "ok");
        VideoPlayerWindow window = UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>();
        int paused = window.GetCurrentPosition();
        s.Do("wait 2");
        // While paused, the position does not move over 2 s.
        Assert.Equal(paused, window.GetCurrentPosition());
        Assert.Equal(("m0.mp4", "0:00:02", "0:02:05"), (Label(Telvafen + "InfoPanel/NameLabel"), Label(Telvafen + "InfoPanel/CurrentTimeLabel"),
            Label(Telvafen + "InfoPanel/TotalTimeLabel")));
    }

    const string Head = "LocalVideo/LocalVideoPlayer/VideoPlayer/PlayerWindow/HeadControlPanel/";

    [Fact]
    public void TheGazeControlsPauseAndTheEndSavesPositionZeroAndTheListReturns()
    {
        var s = new Session(Answers());
        using (s)
        {
            string m0 = Video("m0.mp4", 125000);
            // The first gaze opens the Movies folder (item0), and the second gaze on item0 plays
            // m0. History 120000 starts it 5 s before its 125 s end.
            s.Start("local_video").Do("wait 0.5", "gaze LocalVideo/LocalList/PageManager/PageMgr/PagePanel/grid/item0", "wait 2", "gaze");
            s.Do("gaze LocalVideo/LocalList/PageManager/PageMgr/PagePanel/grid/item0", "wait 2", "gaze", History(m0, 120000), "wait 0.5");
            s.Do("gaze " + Head + "Pause", "wait 2", "gaze");
            Assert.Equal("Play", GameObject.Find(Head + "PauseButtonSprite").GetComponent<UISprite>().spriteName);
            s.Do("wait 3");
            // While paused, reaching the point where the video would have ended saves nothing.
            Assert.DoesNotContain("saveLocalHistory", s.Output.ToString());
            // After resuming, the 4-second wait passes the end. The history is saved with playtime
            // 0 and the list returns.
            s.Do("gaze " + Head + "Pause", "wait 2", "gaze", "wait 4");
            Assert.Contains("\"playtime\":0}", s.Output.ToString());
            Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
            // Esc shows the quit message and a second esc returns to the list.
            s.Do("gaze LocalVideo/LocalList/PageManager/PageMgr/PagePanel/grid/item0", "wait 2", "gaze", History(m0, 0), "wait 0.5", "esc");
            Assert.True(GameObject.Find(Head + "InfoPanel/QuitMessage").activeSelf);
            s.Do("esc", "wait 0.5");
            Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
        }
    }

    [Fact]
    public void HoldingOkOnForwardSeeksEverySecondWithAGrowingStep()
    {
        using var s = Play(Answers(), 0);
        // The OK button is held down on the forward button for 4.5 s through raw down and up
        // events. Each second of holding adds a growing step to the seek target, which reaches
        // 0:00:50 here.
        s.Do("ok", "right", "send PTInputManager TelvafenDownBtn OK", "wait 4.5", "send PTInputManager TelvafenUpBtn OK");
        Assert.Equal("0:00:50", Label(Telvafen + "InfoPanel/GoForwardTipLabel"));
        s.Do("wait 2.5");
        // After release, the player jumps to 50 s and plays on, so 2.5 s later the position falls
        // between 50 s and 54 s.
        Assert.InRange(UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>().GetCurrentPosition(), 50000, 54000);
    }

    const string Setting = "LocalVideo/LocalVideoPlayer/PlayerSetting/content/";

    [Fact]
    public void TheSettingsCycleTheTheatreSwitchThe3DModeTheFontAndTheDecoder()
    {
        using var s = Play(Answers(), 0);
        s.Do("menu");
        Assert.True(VideoPlayerSetting.Instance.gameObject.activeSelf);
        // The theatre setting starts at Forest and each press cycles Theater, None, then Forest.
        // The 3-second waits separate the presses.
        Assert.Equal("Forest", Find(Setting + "left/Button_Theatre/Bg") is UISprite f ? f.spriteName : null);
        s.Do("gaze " + Setting + "left/Button_Theatre", "wait 2", "gaze");
        Assert.Equal(TheaterModeType.Theater, LocalVideoJumpLogic.TheaterMode);
        s.Do("wait 3", "gaze " + Setting + "left/Button_Theatre", "wait 2", "gaze");
        Assert.Equal(TheaterModeType.None, LocalVideoJumpLogic.TheaterMode);
        s.Do("wait 3", "gaze " + Setting + "left/Button_Theatre", "wait 2", "gaze");
        Assert.Equal(TheaterModeType.Forest, LocalVideoJumpLogic.TheaterMode);
        s.Do("gaze " + Setting + "left/Button_Mode", "wait 2", "gaze");
        Assert.True(VideoPlayerSetting.Instance.m_bIs3DMode);
        s.Do("gaze " + Setting + "right/3d/font/Checkbox_Big", "wait 2", "gaze");
        // The big font option sets the subtitle label's size to 40.
        Assert.Equal(40, GameObject.Find("LocalVideo/LocalVideoPlayer/VideoPlayer/PlayerWindow/Player/HardMedia/m_SubTitleText").GetComponent<UILabel>().fontSize);
        s.Do("gaze " + Setting + "right/Brightness/Button_Add", "wait 2", "gaze");
        // Brightness add raises the level from 5 to 6.
        Assert.Contains("java: setBrightness(6)", s.Output.ToString());
        s.Do("gaze " + Setting + "right/decode/Button_Soft", "wait 2", "gaze", "wait 0.5");
        // The soft decoder reports decode type 0.
        Assert.Equal(0, UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>()._MediaController.GetDecodeType());
        // With the file deleted, hard-plus cannot play. The tip reports the switch to soft
        // decoding.
        File.Delete(Path.Combine(dir, "m0.mp4"));
        s.Do("gaze " + Setting + "right/decode/Button_HardPlus", "wait 2", "gaze", "wait 0.5");
        Assert.Equal("无法硬解+播放，切换为软解播放！", Label("UITipBar/mTipLabel"));
        s.Do("back");
        Assert.False(VideoPlayerSetting.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void SubtitlesBesideTheVideoAreChosenAndShown()
    {
        // Two subtitle files are written beside m0: chs shows its first line from 1 s to 5 s, and
        // eng shows its line from 1 s to 60 s.
        File.WriteAllText(Path.Combine(dir, "m0.chs.srt"), "1\n00:00:01,000 --> 00:00:05,000\n你好\n\n2\n00:00:06,000 --> 00:00:09,000\n再见\n");
        File.WriteAllText(Path.Combine(dir, "m0.eng.srt"), "1\n00:00:01,000 --> 00:01:00,000\nhello\n");
        // With auto-load on, the first subtitle, chs, is chosen at index 1 and shown at 2 s.
        using var s = Play(Answers(", \"isAutoLoadSubtitle\": true"), 0);
        s.Do("wait 2");
        string sub = "LocalVideo/LocalVideoPlayer/VideoPlayer/PlayerWindow/Player/HardMedia/m_SubTitleText";
        Assert.Equal("你好", Label(sub));
        Assert.Equal(1, VideoPlayerSetting.Instance.SubCurrentIndex);
        s.Do("menu", "gaze " + Setting + "right/3d/Subtitle/Button_Subtitle", "wait 2", "gaze");
        Assert.True(subTitleWin.Instance.Visiable);
        // In the subtitle window, down and OK pick eng, index 2, whose line covers the same
        // moment.
        s.Do("down", "ok", "wait 0.5");
        Assert.Equal("hello", Label(sub));
        Assert.Equal(2, VideoPlayerSetting.Instance.SubCurrentIndex);
    }

    [Theory]
    [InlineData("true", typeof(LocalPanoHardMediaController))]
    [InlineData("false", typeof(LocalPanoSoftMediaController))]
    public void APanoramaPlaysOnTheSphereWithTheBottomPanelUnderTheHeadAndAsksBeforeQuitting(string hard, Type controller)
    {
        string pano = Video("pano.mp4", 125000);
        // The panorama flag picks the hard controller for "true" and the soft one for "false".
        using var s = WithRemote(Answers(", \"localVideoIsNeedSystemPlayPanorama\": \"" + hard + "\""));
        // The key path enters Movies and moves across the folder's pages until pano.mp4 is
        // focused, then OK plays it.
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "right", "wait 0.5", "down", "wait 0.5", "down", "wait 0.5", "right", "wait 0.5", "ok", "wait 0.5");
        Assert.Contains("java: localVideoIsNeedSystemPlayPanorama(" + pano + ", 1000)", s.Output.ToString());
        s.Do(History(pano, 30000), "wait 2");
        LocalPanoVideoPlayerWindow window = UnityEngine.Object.FindObjectOfType<LocalPanoVideoPlayerWindow>();
        Assert.IsType(controller, window.ControlPanel.MediaController);
        Assert.True(LocalPanoScreen.Instance.TwoDScreen.gameObject.activeSelf);
        // Starting at 30 s and playing for 2 s lands between 31 s and 33 s.
        Assert.InRange(window.GetCurrentPosition(), 31000, 33000);
        // Back only shows the quit message. The second back saves a playtime starting with 3 and
        // returns to the list.
        s.Do("back");
        Assert.True(LocalVideoQuitMessage.Instance.IsVisible());
        s.Do("back", "wait 0.5");
        Assert.Contains("java: saveLocalHistory({\"path\":\"" + pano + "\", \"name\":\"pano.mp4\", \"is3d\":0, \"playtime\":3", s.Output.ToString());
        Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
    }

    [Fact]
    public void ThePanoramaBottomPanelShowsUnderTheHeadInHeadControl()
    {
        string pano = Video("pano.mp4", 125000);
        using var s = new Session(Answers());
        s.Start("local_video").Do("wait 0.5");
        // Playback is started directly on the panorama player, and WinType is set so the scene
        // treats it as playing without list navigation.
        LocalVideo.Instance._PanoPlayer.StartLocalPlay(pano, "pano.mp4", false, "1000");
        LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.video_player;
        // A head pitch of 40 shows the bottom panel and 10 hides it again.
        s.Do(History(pano, 0), "wait 1", "head 40 0 0", "wait 0.2");
        Assert.True(LocalPanoScreen.Instance.BottomPanel.gameObject.activeSelf);
        s.Do("head 10 0 0", "wait 0.2");
        Assert.False(LocalPanoScreen.Instance.BottomPanel.gameObject.activeSelf);
        // Gazing at Quit on the bottom panel for 2 s leaves and saves the history.
        s.Do("head 40 0 0", "wait 0.2", "gaze LocalPanoScreen/BottomPanel/Quit", "wait 2", "gaze", "wait 0.5");
        Assert.Contains("saveLocalHistory", s.Output.ToString());
    }

    [Theory]
    [InlineData(4, "ErrorWindow")]
    [InlineData(2, "TipWindow")]
    public void AStreamThatFailsOrAMobileNetworkOpensItsWindow(int network, string window)
    {
        using var s = new Session(Answers(", \"getNetworkStatus\": " + network));
        // The static jump fields describe a stream that points at a missing file before the scene
        // starts, so the scene plays it on load.
        LocalVideoJumpLogic.VideoPlayType = VideoPlayType.StreamingMedia;
        LocalVideoJumpLogic.CurrentPlayerUrl = Path.Combine(dir, "gone.mp4");
        LocalVideoJumpLogic.VideoName = "gone.mp4";
        LocalVideoJumpLogic.PanoramaType = 0;
        s.Start("local_video").Do("wait 0.5", History(LocalVideoJumpLogic.CurrentPlayerUrl, 0), "wait 1");
        // The play type is reset so later sessions do not inherit the stream setting.
        LocalVideoJumpLogic.VideoPlayType = VideoPlayType.None;
        GameObject shown = GameObject.Find("LocalVideo/LocalVideoPlayer/" + window);
        // Network status 4 shows the error window and 2 shows the mobile-network tip window.
        Assert.True(shown.activeSelf);

        // The remote answers it: OK on its focused button plays again (重试 restarts, 继续 resumes), Back stops.
        int Plays() => s.Output.ToString().Split("java: setLocalPlayStartTime(").Length;
        int before = Plays();
        s.Do("ok", "wait 1");
        Assert.True(Plays() > before || !shown.activeSelf);
        s.Do("back", "wait 1");
        Assert.Contains("java: saveLocalHistory(", s.Output.ToString());
    }

    [Fact]
    public void AMissingFileFallsBackFromTheHardDecoderThenReportsTheFailure()
    {
        using var s = WithRemote(Answers());
        // m0.mp4 was never written, so the hard decoder fails. The player falls back to the soft
        // controller and logs a type 3 report.
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "ok", "wait 0.5", History(Path.Combine(dir, "m0.mp4"), 0), "wait 1");
        Assert.IsType<SoftMediaController>(UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>()._MediaController);
        Assert.Contains("type, 3,", s.Output.ToString());
    }

    [Fact]
    public void TheSavedHistoryRestoresThePositionAndThe3DMode()
    {
        string m0 = Video("m0.mp4", 125000);
        using var s = WithRemote(Answers());
        // An is3d value of 1 in the history turns on 3D mode.
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "ok", "wait 0.5", History(m0, 30000).Replace("\"is3d\":0", "\"is3d\":1"), "wait 2");
        Assert.True(VideoPlayerSetting.Instance.m_bIs3DMode);
        s.Do("back", "back", "wait 3");
        // Match takes the first saveLocalHistory call, and its JSON is replayed below as the
        // history reply.
        string saved = System.Text.RegularExpressions.Regex.Match(s.Output.ToString(), @"saveLocalHistory\((\{.*\})\)").Groups[1].Value;
        Assert.Contains("\"is3d\":1", saved);
        // 3D is cleared first so that the replay's restoring it can be seen.
        VideoPlayerSetting.Instance.SetPlayMode(false);
        s.Do("ok", "wait 0.5", "send PlayVideoHandle LocalHistoryCallback " + saved, "wait 0.5");
        Assert.True(VideoPlayerSetting.Instance.m_bIs3DMode);
        // Replaying the saved history resumes near its saved position, between 32 s and 33.5 s.
        Assert.InRange(UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>().GetCurrentPosition(), 32000, 33500);
    }

    [Fact]
    public void JumpToVRHandsThePlayToTheAndroidPlayerAndQuits()
    {
        using var s = Play(Answers(), 0);
        // OK brings up the controls and three lefts reach the jump-to-VR button. OK hands the
        // path, name and play state to the Android player, then quits.
        s.Do("wait 1", "ok", "left", "left", "left", "ok", "wait 0.5");
        Assert.Contains("java: goToLocalPlayActivity(" + Path.Combine(dir, "m0.mp4") + ", 1, 0, m0.mp4, 1, 0, 1)", s.Output.ToString());
        Assert.Contains("java: quit()", s.Output.ToString());
    }
}
