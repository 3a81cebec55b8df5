/*
 * Runs the Subscription scene through Session against a SubscriptionServer on loopback, which
 * serves album lists, images and media from a SubscriptionData folder beside the test assembly.
 * New maps the scene's album, image and CDN hosts to that server through UNITY_HOST_MAP. Answers
 * builds the Android-side replies around a per-test download folder, and Open can connect the
 * remote on the start page before loading the scene. Tests move with commands, feed download
 * callbacks with "send", and check tiles, detail windows, message boxes, player labels and the
 * "java:" and "scene:" output. Dispose removes the folder and clears the environment variables and
 * head control the tests change.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The subscription scene's jobs, run through the host against the back end's stand-in on a loopback port.</summary>
public class SubscriptionTests : IDisposable
{
    /// <summary>
    /// Built once for the whole class by the static initializer; the host map points at its Url.
    /// </summary>
    static readonly SubscriptionServer Server = new SubscriptionServer(Path.Combine(AppContext.BaseDirectory, "SubscriptionData"));
    /// <summary>
    /// The first resource's full title. Tiles cut it short, while the detail window and the logs
    /// use it whole.
    /// </summary>
    const string Name = "星际穿越：无尽的宇宙与时间的尽头之旅";
    /// <summary>
    /// Path prefix of the player window, used with GameObject.Find to reach its panels.
    /// </summary>
    const string Win = "DYManager/DYVideoWin/videoPlayerManager/PlayerWindow/";
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own download folder.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("subscription").FullName;

    /// <summary>
    /// Runs after the test body, so Sessions declared with using inside a test are already disposed
    /// when the folder is deleted.
    /// </summary>
    public void Dispose()
    {
        Directory.Delete(dir, true);
        foreach (string v in new[] { "UNITY_HOST_MAP", "UNITY_NETWORK" }) Environment.SetEnvironmentVariable(v, null);
        PlayerData.HeadControl = true; // as a run starts
    }

    /// <summary>The Android side: user 1001, the download folder, nothing downloaded, the volume.</summary>
    string Answers(string more = "", string uid = "1001") =>
        "{\"getUserInfo\": \"{\\\"uid\\\":\\\"" + uid + "\\\"}\", \"getDownloadPathForSubscribe\": \"" + dir.Replace("\\", "\\\\") +
        "\", \"isFileExist\": \"1\", \"getMaxVolume\": 15, \"getVolume\": 7, \"getIsShowSubscribeAlbum\": true, \"getGyroscopeCheckedValue\": 1, \"getInstallGameInfosForUnity\": \"[]\"" + more + "}";

    /// <summary>The scene with the back end pointed at the stand-in; with the remote connected on the start page, or head control.</summary>
    static Session Open(string answers, bool remote = true, string backEnd = null)
    {
        // The host map is set before the Session starts, so the scene's first requests already go
        // to the server.
        var s = New(answers, backEnd);
        // The remote is connected on the start page and stays connected into the subscription
        // scene. Without this step head control stays on.
        if (remote) s.Start("start").Do("wait 0.2", "remote on");
        // The half second lets the album list arrive before tests read tiles.
        return s.Start("Subscription").Do("wait 0.5");
    }

    static Session New(string answers, string backEnd = null)
    {
        // When backEnd is given, only the album host is redirected to it, for example to an
        // unreachable port. Images go to the server's /img path and the CDN to its root.
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "http://album-test.example=" + (backEnd ?? Server.Url) + ",http://img.album.example=" + Server.Url + "/img"
            + ",http://cdn.album.example=" + Server.Url);
        return new Session(answers);
    }

    /// <summary>
    /// Only the tiles the page controller holds right now.
    /// </summary>
    static DYTableItem[] Tiles => DYWin.GetIns().pageControllerPanel.Items.Cast<DYTableItem>().ToArray();
    static string[] Sprites => Tiles.Select(t => t.BottomStatusSprite.spriteName).ToArray();
    /// <summary>
    /// Null when no message box is open, so tests can assert that none appeared.
    /// </summary>
    static string Message => MessageBox.Current == null ? null : MessageBox.Current.ContentLabel.text;
    /// <summary>
    /// GameObject.Find only finds active objects, so this throws when the object is hidden.
    /// </summary>
    static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

    [Fact]
    public void TheTileOpensTheUsersAlbumListWithEachResourcesTile()
    {
        // Enters as a user would: "ok" after the start page, then down and three rights to the
        // tile that opens the Subscription scene.
        var s = New(Answers());
        // A using block, so the session is disposed before the class Dispose deletes the folder.
        using (s)
        {
            s.Start().Do("wait 0.2", "remote on", "ok", "wait 2", "down", "right", "right", "right", "wait 1", "ok", "wait 1");
            Assert.Contains("scene: Subscription", s.Output.ToString());
            Assert.Contains("java: getUserInfo()", s.Output.ToString());
            Assert.Contains("java: reportLog(PV, [pagetype, D_album])", s.Output.ToString());
            Assert.Equal(new[] { "星际穿越：无尽的宇宙与时间的尽头...", "极地探险", "海底世界", "雪山日出" }, Tiles.Select(t => t.TitleLabel.text));
            // Sizes are shown in megabytes: 104857600 bytes, the size sent in the download
            // request, is 104857600 / 1048576 = 100M.
            Assert.Equal(new[] { "大小:100M", "大小:200M", "大小:50M", "大小:2M" }, Tiles.Select(t => t.SizeLabel.text));
            Assert.Equal("http://img.album.example/102.png", Tiles[1].OnlinePicture.Texture.mainTexture.name);
            Assert.Equal(new[] { false, true, false, false }, Tiles.Select(t => t.H3DFlag.activeSelf));
            Assert.Equal(new[] { false, true, true, false }, Tiles.Select(t => t.PanoVideoFlag.activeSelf));
            // With isFileExist answering "1" the two videos and the picture show download. The
            // third tile, a flat panorama (pano flag without H3D), shows play anyway.
            Assert.Equal(new[] { "freedownload", "freedownload", "freeplay", "freedownload" }, Sprites);
            // The existence check gets the folder, the title, the extension, the id and a type
            // number.
            Assert.Contains("java: isFileExist(" + dir + ", 极地探险, .mp4, 102, 7)", s.Output.ToString());
            Assert.Contains("java: onResumeDownloadService(True)", s.Output.ToString());
        }
    }

    [Fact]
    public void TheResourceTypeFollowsThePhpTypeAndSubtype()
    {
        // Subtype 2 makes type 7 a panorama video but leaves type 9 a local video. Type 8 is a
        // picture even with an empty subtype.
        Assert.Equal(DYResourceType.LocalDownloadVideo, DYItemData.GetResType("7", "1"));
        Assert.Equal(DYResourceType.PanoramaVideo, DYItemData.GetResType("7", "2"));
        Assert.Equal(DYResourceType.PanoramaPicture, DYItemData.GetResType("8", ""));
        Assert.Equal(DYResourceType.LocalDownloadVideo, DYItemData.GetResType("9", "2"));
    }

    [Fact]
    public void PicturesAreNeverDownloaded2DPanoramasStreamAndTheRestAskTheFolderAndFile()
    {
        // An isFileExist of "0" turns both videos and the flat panorama to play. The picture keeps
        // its download sprite and its file is never checked.
        using var s = Open(Answers(", \"isFileExist\": \"0\""));
        Assert.Equal(new[] { "freeplay", "freeplay", "freeplay", "freedownload" }, Sprites);
        Assert.DoesNotContain("isFileExist(" + dir + ", 雪山日出", s.Output.ToString());

        // With an empty download folder no existence check is made. Everything is not downloaded
        // except the streamed flat panorama.
        using var noFolder = Open(Answers(", \"getDownloadPathForSubscribe\": \"\""));
        Assert.Equal(new[] { DYItemStatus.NotDownloaded, DYItemStatus.NotDownloaded, DYItemStatus.Downloaded, DYItemStatus.NotDownloaded },
                     Tiles.Select(t => t.CurrentData.dyItemStatus));
        Assert.DoesNotContain("isFileExist", noFolder.Output.ToString());
    }

    [Fact]
    public void AnEmptyListShowsNoTilesAndAFailedRequestShowsTheNetworkMessage()
    {
        // User 2002 gets an empty list: no tiles and no network message.
        using var empty = Open(Answers(uid: "2002"));
        Assert.Empty(Tiles);
        Assert.False(DYWin.GetIns().NetMsgLableGo.activeSelf);
        // A callback for an id with no tile must pass without printing an exception, which
        // Session's Dispose asserts.
        empty.Do("send DYAndroidInterface downloadingCallBack {\"id\":101,\"progress\":5}");

        // Nothing listens on loopback port 1, so the list request fails. The network message shows
        // and the busy indicator is cleared.
        using var failed = Open(Answers(), backEnd: "http://127.0.0.1:1");
        Assert.True(DYWin.GetIns().NetMsgLableGo.activeSelf);
        Assert.False(DYManager.GetIns().BusyFlag.activeSelf);
    }

    [Fact]
    public void DownloadMessagesMoveTheTileAndAFinishedDownloadTurnsItToPlay()
    {
        using var s = Open(Answers());
        DYTableItem tile = Tiles[0];
        // Progress is a percentage, so 45 becomes 0.45 on the slider. A downloadstate of 2 shows
        // downloading and 1 shows paused.
        s.Do("send DYAndroidInterface downloadingCallBack {\"progress\":45,\"id\":101,\"downloadstate\":\"2\"}");
        Assert.Equal(0.45f, tile.DownloadProgess.value, 3);
        Assert.True(tile.DownloadingFlag.activeSelf);
        Assert.Equal(1f, tile.DownloadProgressForeground.color.a);
        s.Do("send DYAndroidInterface downloadingCallBack {\"progress\":50,\"id\":101,\"downloadstate\":\"1\"}");
        Assert.True(tile.PauseFlag.activeSelf);
        Assert.False(tile.DownloadingFlag.activeSelf);
        // The downloaded callback turns the tile to play, hides the progress foreground and logs
        // an ACTIVE report with title, album, video and type ids.
        s.Do("send DYAndroidInterface downloadedCallBack {\"progress\":100,\"id\":101,\"downloadstate\":\"3\"}");
        Assert.Equal("freeplay", tile.BottomStatusSprite.spriteName);
        Assert.Equal(0f, tile.DownloadProgressForeground.color.a);
        Assert.Contains("java: reportLog(ACTIVE, [t, 10, tpos, 0, title, " + Name + ", albumid, 11, album_videoid, 101, album_typeid, 1])", s.Output.ToString());
    }

    [Fact]
    public void TheVideoDetailShowsTheResourceItsRatingAndItsEndDate()
    {
        using var s = Open(Answers());
        // Down selects the first tile and "ok" opens its detail.
        s.Do("down", "wait 0.5", "ok", "wait 0.5");
        DYLocalVideoDetailWin d = DYLocalVideoDetailWin.GetIns();
        Assert.Equal(Name, d.TitleLabel.text);
        Assert.Equal("视频", d.TypeLabel.text);
        // The description is cut to 133 characters, the last three being "...".
        Assert.Equal(133, d.DescriptionLabel.text.Length);
        Assert.EndsWith("...", d.DescriptionLabel.text);
        Assert.Equal("2025-12-31 23:59", d.EndTimeLabel.text);
        // A rating of 4 from 25 votes lights four of the five stars.
        Assert.Equal("4分/25人", d.RateLabel.text);
        Assert.Equal(new[] { true, true, true, true, false }, d.Stars.Select(star => star.activeSelf));
        Assert.Equal("下 载", d.DetailButton.Label.text);
        Assert.Contains("java: reportLog(PV, [pagetype, D_album_detail, album_videoid, 101, album_typeid, 1])", s.Output.ToString());
        Assert.False(DYWin.GetIns().gameObject.activeSelf);
    }

    [Fact]
    public void DownloadingAsksForALoginOrAGuestDownloadAndWifiThenPausesAndResumes()
    {
        // A guest without isDownloadOverFiveTimes answered true gets the login message and no
        // download starts. The third session answers true, and its guest download goes ahead,
        // counted with addDownloadNum.
        using var guest = Open(Answers());
        guest.Do("down", "wait 0.5", "ok", "wait 0.5", "ok");
        Assert.Equal("登录后下载更多精彩内容", Message);
        Assert.DoesNotContain("startDownloadForSubscribe", guest.Output.ToString());

        // UNITY_NETWORK set to "carrier" puts the host on mobile data, so even a logged-in user
        // gets the data-download refusal. It is cleared before the next session opens.
        Environment.SetEnvironmentVariable("UNITY_NETWORK", "carrier");
        using var mobile = Open(Answers(", \"isLogin\": true"));
        mobile.Do("down", "wait 0.5", "ok", "wait 0.5", "ok");
        Assert.Equal("您已禁止使用数据流量下载", Message);
        Environment.SetEnvironmentVariable("UNITY_NETWORK", null);

        using var s = Open(Answers(", \"isDownloadOverFiveTimes\": true"));
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "ok");
        Assert.Contains("java: addDownloadNum()", s.Output.ToString());
        // The start call carries the resource as JSON, with its size in bytes as a string and
        // empty packages.
        string json = "{\"type\":\"7\",\"title\":\"" + Name + "\",\"image\":\"http://img.album.example/101.png\",\"download\":\"http://cdn.album.example/video/101.mp4\"," +
                      "\"packages\":\"\",\"id\":\"101\",\"sizes\":\"104857600\",\"album_id\":\"11\"}";
        Assert.Contains("java: startDownloadForSubscribe(" + json + ")", s.Output.ToString());
        DYDetailButton button = DYLocalVideoDetailWin.GetIns().DetailButton;
        Assert.Equal("暂 停", button.Label.text);
        s.Do("send DYAndroidInterface downloadingCallBack {\"progress\":30,\"id\":101,\"downloadstate\":\"2\"}");
        Assert.Equal(0.3f, button.DownloadSlider.value, 3);
        s.Do("ok");
        Assert.Contains("java: pauseDownloadForSubscribe(101)", s.Output.ToString());
        Assert.Equal("继 续", button.Label.text);
        // Resuming calls startDownloadForSubscribe again, so splitting on it gives three parts,
        // that is two calls.
        s.Do("ok");
        Assert.Equal(2, s.Output.ToString().Split("java: startDownloadForSubscribe").Length - 1);
        Assert.Equal("暂 停", button.Label.text);
    }

    [Fact]
    public void ThePanoramaDetailShowsItsDimensionAFailedRatingAndTheHdTestGates()
    {
        // An HD test result of 0 blocks the 3D panorama with the HD-test message, 2 blocks it as
        // unsupported, and 1 with a login starts its download. The rating here shows as 0 and the
        // busy indicator is still cleared.
        using var s = Open(Answers(", \"getHdTestResult\": 0"));
        // Down then right selects the second tile, the 3D panorama.
        s.Do("down", "right", "wait 0.5", "ok", "wait 0.5");
        DYPanoramaVideoDetailWin d = DYPanoramaVideoDetailWin.GetIns();
        Assert.Equal("维度:3D", d.H3DFlagLable.text);
        Assert.False(d.HdFlag.activeSelf);
        Assert.Equal("0分", d.RateLabel.text);
        Assert.False(DYManager.GetIns().BusyFlag.activeSelf);
        s.Do("ok");
        Assert.Equal("通过高清测试后，解锁全新3D全景模式", Message);

        using var weak = Open(Answers(", \"getHdTestResult\": 2"));
        weak.Do("down", "right", "wait 0.5", "ok", "wait 0.5", "ok");
        Assert.Equal("当前机型暂不支持播放高清3D", Message);

        using var ok = Open(Answers(", \"getHdTestResult\": 1, \"isLogin\": true"));
        ok.Do("down", "right", "wait 0.5", "ok", "wait 0.5", "ok");
        Assert.Contains("java: startDownloadForSubscribe({\"type\":\"7\",\"title\":\"极地探险\"", ok.Output.ToString());
        Assert.Equal("暂 停", DYPanoramaVideoDetailWin.GetIns().DetailButton.Label.text);
    }

    [Fact]
    public void PanoramaItemsOpenTheirViewers()
    {
        using var s = Open(Answers(", \"getDownloadPath\": \"/sdcard/pano\""));
        // The fourth tile is the picture. Opening it asks getDownloadPath(3) and jumps to
        // PanoImage with a file URL built from that path, the title and ".png", plus the online
        // URL.
        s.Do("down", "right", "right", "right", "wait 0.5", "ok", "wait 0.2");
        Assert.Contains("java: getDownloadPath(3)", s.Output.ToString());
        Assert.Contains("scene: PanoImage", s.Output.ToString());
        var picture = (PanoramaPictureParameter)PanoramaJumpLogic.PanoramaParameter;
        Assert.Equal("file:///sdcard/pano/雪山日出.png", picture.LocalPath);
        Assert.Equal("http://cdn.album.example/pic/104.png", picture.Url);
        Assert.Equal("Subscription", PanoramaJumpLogic.LastSceneName);

        using var video = Open(Answers());
        // The third tile, the flat panorama, opens in Pano2DVideo_Online with its SD playlist and
        // logs a play click.
        video.Do("down", "right", "right", "wait 0.5", "ok", "wait 0.5");
        Assert.Equal("播 放", DYPanoramaVideoDetailWin.GetIns().DetailButton.Label.text);
        Assert.Equal("维度:2D", DYPanoramaVideoDetailWin.GetIns().H3DFlagLable.text);
        Assert.Equal("4分", DYPanoramaVideoDetailWin.GetIns().RateLabel.text);
        video.Do("ok", "wait 0.2");
        Assert.Contains("scene: Pano2DVideo_Online", video.Output.ToString());
        var parameter = (PanoramaVideoParameter)PanoramaJumpLogic.PanoramaParameter;
        Assert.Equal("http://cdn.album.example/play/103_sd.m3u8", parameter.SdPlayUrl);
        Assert.True(parameter.IsOnline);
        Assert.Contains("java: reportLog(WODIGE, [pagetype, D_album_detail, album_videoid, 103, album_typeid, 2, clicktype, play])", video.Output.ToString());
    }

    [Fact]
    public void AnHdPanoramaPlaysAsAFlatOnlineVideoAndBackReturns()
    {
        // For user 1002 the first tile is an HD panorama. It opens as a 2D online video with the
        // HD playlist.
        using var s = Open(Answers(uid: "1002"));
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "ok", "wait 0.5");
        Assert.Contains("scene: Pano2DVideo_Online", s.Output.ToString());
        var p = (PanoramaVideoParameter)PanoramaJumpLogic.PanoramaParameter;
        Assert.Equal(("2D", true, true, "http://cdn.album.example/play/105_hd.m3u8"), (p.Dimension, p.IsHd, p.IsOnline, p.HdPlayUrl));
        s.Do("back", "wait 0.5");
        // Earlier scene loads also print lines, so only the last "scene" line tells where back
        // led.
        Assert.EndsWith("scene: Subscription", s.Output.ToString().Split('\n').Last(l => l.StartsWith("scene")).Trim());
    }

    /// <summary>A downloaded video of ten minutes in the download folder.</summary>
    string Downloaded() => Session.Video(Path.Combine(dir, Name + ".mp4"), 600000);

    [Fact]
    public void ADownloadedVideoPlaysWithTheRemoteAndTwoBacksReturnToTheList()
    {
        // The ten-minute file sits in the download folder under the title. The "0" answer marks it
        // downloaded, so "ok" plays it.
        Downloaded();
        using var s = Open(Answers(", \"isFileExist\": \"0\""));
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "ok", "wait 3");
        const string Info = Win + "TelvafenControlPanel/InfoPanel/";
        // The header gives 600000 ms on a 1000-per-second scale, so 600 s, shown as 0:10:00.
        Assert.Equal("0:10:00", Label(Info + "TotalTimeLabel"));
        Assert.Contains("java: reportLog(VV, [pagetype, D_album_detail, type, 2, album_videoid, 101, albumid, 11, ltime, 0])", s.Output.ToString());
        // "up" raises the volume from 7 to 8 out of 15.
        s.Do("up");
        Assert.Contains("java: setVolume(8)", s.Output.ToString());
        s.Do("right", "right", "wait 2.5");
        Assert.Equal("0:00:13", Label(Info + "CurrentTimeLabel"));
        s.Do("ok");
        Assert.True(GameObject.Find(Info + "Tips/PauseTip").activeSelf);
        // The first back only shows the quit message. The second leaves the player, logs another
        // VV report and selects the list again.
        s.Do("back");
        Assert.True(GameObject.Find(Info + "QuitMessage").activeSelf);
        s.Do("back", "wait 0.5");
        Assert.Contains("java: reportLog(VV, [pagetype, D_album_detail, type, 7", s.Output.ToString());
        Assert.True(DYWin.GetIns().Selected);
        Assert.False(DYVideoWin.GetIns().gameObject.activeSelf);
    }

    [Fact]
    public void TheGazeOpensTheDetailPlaysAndControlsThePlayer()
    {
        Downloaded();
        // Without the remote, each "gaze" at a path followed by "wait 2" dwells on it, and a bare
        // "gaze" looks away.
        using var s = Open(Answers(", \"isFileExist\": \"0\""), remote: false);
        s.Do("gaze DYManager/DYWin/dyContentPanel/pageControllerPanel/grid/item0", "wait 2", "gaze", "wait 0.5",
             "gaze DYManager/DYLocalVideoDetailWin/ButtonPanel/DetailButton", "wait 2", "gaze", "wait 1");
        const string Panel = Win + "HeadControlPanel/";
        s.Do("gaze " + Panel + "Forward", "wait 2", "gaze", "wait 2.5");
        Assert.Equal("0:00:15", Label(Panel + "InfoPanel/CurrentTimeLabel"));
        s.Do("gaze " + Panel + "Pause", "wait 2", "gaze");
        Assert.Equal("Play", GameObject.Find(Panel + "PauseButtonSprite").GetComponent<UISprite>().spriteName);
        s.Do("gaze " + Panel + "Mute", "wait 2", "gaze");
        Assert.Contains("java: setVolume(0)", s.Output.ToString());
        // Cancel closes the player and brings back the list window.
        s.Do("gaze " + Panel + "Cancel", "wait 2", "gaze", "wait 0.5");
        Assert.True(DYWin.GetIns().gameObject.activeSelf);
    }

    [Fact]
    public void ALaunchWithALocalVideoPlaysItAtOnceAndQuitsWithThePlayer()
    {
        // Backslashes are doubled so a Windows path stays valid inside the JSON.
        string path = Downloaded().Replace("\\", "\\\\");
        // The intent data launches straight into the player for the local video, and pre_acti
        // becomes the pagetype of the VV report.
        using var s = new Session("{\"getIntentData\": {\"video_type\": \"7\", \"name\": \"" + Name + "\", \"Path\": \"" + path +
                                  "\", \"videoID\": \"101\", \"albumid\": \"11\", \"pre_acti\": \"u_single\"}, \"getMaxVolume\": 15}").Start();
        s.Do("wait 0.2", "remote on", "wait 2");
        Assert.Contains("scene: Subscription", s.Output.ToString());
        Assert.Contains("java: reportLog(VV, [pagetype, u_single, type, 2, album_videoid, 101, albumid, 11, ltime, 0])", s.Output.ToString());
        Assert.False(DYWin.GetIns().gameObject.activeSelf);
        // A launch with a video quits the app after the player's two backs instead of showing the
        // list, and BeLaunchVideo is cleared.
        s.Do("back", "back", "wait 0.5");
        Assert.Contains("java: quit()", s.Output.ToString());
        Assert.False(DYManager.BeLaunchVideo);
    }

    [Fact]
    public void BackLeavesTheDetailThenGoesToTheTitleBarThenTheLauncherAndMenuLocksTheView()
    {
        using var s = Open(Answers());
        // Back from the detail returns focus to the list.
        s.Do("down", "wait 0.5", "ok", "wait 0.5", "back");
        Assert.False(DYLocalVideoDetailWin.GetIns().gameObject.activeSelf);
        Assert.True(DYWin.GetIns().Selected);
        s.Do("menu");
        Assert.True(DYManager.GetIns().LockScreenWindow.IsShow);
        // The second menu closes the lock window, and back then moves focus to the title bar. Only
        // a further back loads the launcher.
        s.Do("menu", "back");
        Assert.True(DYWin.GetIns().titlePanel.Selected);
        Assert.DoesNotContain("scene: launcher", s.Output.ToString());
        s.Do("back", "wait 0.2");
        Assert.Contains("scene: launcher", s.Output.ToString());
    }
}
