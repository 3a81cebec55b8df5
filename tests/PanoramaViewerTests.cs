/*
 * Tests of the panorama viewers, each run through its own Session. A test feeds answers for the
 * Java calls, starts a scene, and drives it with commands such as "wait", "ok", "gaze", "menu" and
 * "remote on". It then reads Unity objects and the captured output to check the tip text, the
 * player state, the loaded scene and whether the app quit. Launch builds an Android-side launch
 * from intent extras, which Local2D and Online supply, and Tip, Quit, Shown and Choices read back
 * what the viewer shows.
 */
using System;
using System.IO;
using System.Linq;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoRoaming;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online;
using UnityEngine;
using Xunit;

/// <summary>The panorama viewers' jobs: launched by the Android side's intent extras or from a list, driven by the remote and the gaze.</summary>
public partial class PanoramaTests
{
    /// <summary>
    /// Session keeps prefs.json directly in its temporary folder, so that file's directory is the
    /// run's folder.
    /// </summary>
    static string Dir(Session s) => Path.GetDirectoryName(s.PrefsFile);

    /// <summary>
    /// Writes a video of the given length in ms into the run's folder and returns its full path.
    /// </summary>
    static string Video(Session s, string name, int ms) => Session.Video(Path.Combine(Dir(s), name), ms);

    /// <summary>
    /// A launch by the Android side with these intent extras ({dir} is the run's folder, which holds v.mp4 when a length
    /// is given); the viewer's first half second runs. The streams s, g and h are served.
    /// </summary>
    Session Launch(string extras, string answers = "", int videoMs = 0, params string[] files)
    {
        var s = new Session();
        // The answers text is spliced in before getIntentData, so a non-empty one must end with a
        // comma and a space, as "\"getHdTestResult\": 1, " does. With no answers, Local2D yields
        // {"getIntentData": {...}} with every {dir} replaced.
        Answer(s, "{" + answers + "\"getIntentData\": {" + extras.Replace("{dir}", Dir(s)) + "}}");
        if (videoMs > 0) Video(s, "v.mp4", videoMs);
        // Each extra file holds its own name as content, so logo.jpg holds the text "logo.jpg".
        foreach (string file in files) File.WriteAllText(Path.Combine(Dir(s), file), file);
        // These are written on every launch so the default Online URLs ending in /s, /g and /h
        // resolve. A name such as none.mp4 stays unserved until a test writes it.
        foreach (string stream in new[] { "s", "g", "h" }) File.WriteAllText(Path.Combine(served, stream), stream);
        // The half-second wait lets launch-time tips and panels settle before the tests assert on
        // them.
        return s.Start().Do("wait 0.5");
    }

    /// <summary>
    /// The localpath points at {dir}/v.mp4, so a launch with these extras needs videoMs above 0 to
    /// create that file.
    /// </summary>
    const string Local2D = "\"Type\": \"Movie\", \"is_live\": \"False\", \"dimension\": \"2d\", \"isOnline\": \"0\", \"res_type\": \"1\", \"res_ID\": \"\", \"localpath\": \"file://{dir}/v.mp4\"";

    /// <summary>
    /// The gd and hd URLs default to served streams. Passing "" for them leaves only the sd URL,
    /// and live is the string "True" or "False".
    /// </summary>
    static string Online(string live, string sd, string gd = "http://v.example/g", string hd = "http://v.example/h") =>
        $"\"Type\": \"Movie\", \"is_live\": \"{live}\", \"dimension\": \"2d\", \"isOnline\": \"1\", \"res_type\": \"1\", \"res_ID\": \"5\", \"gd_playurl\": \"{gd}\", \"sd_playurl\": \"{sd}\", \"hd_playurl\": \"{hd}\"";

    /// <summary>
    /// Yields null when the label object is not found, which is how tests check that no tip shows
    /// while the error panel is up.
    /// </summary>
    static string Tip => GameObject.Find("MojingMain/MojingVRHead/TipsController/Pl_Tips/Label")?.GetComponent<UILabel>().text;
    /// <summary>
    /// Matches the two lines only when they are adjacent: the Java quit followed immediately by the
    /// application quit.
    /// </summary>
    static bool Quit(Session s) => s.Output.ToString().Contains("java: quit()\napplication: quit");
    static bool Shown(string path) => GameObject.Find(path) != null;
    /// <summary>
    /// Lists the active children of the popup's list, skipping the Sp_BG background, in transform
    /// order.
    /// </summary>
    static string[] Choices(string popup) =>
        GameObject.Find(popup + "/Pl_Resolution/Popup/List").transform.Cast<Transform>().Where(b => b.gameObject.activeSelf && b.name != "Sp_BG").Select(b => b.name).ToArray();

    const string PlayPause = "Pano2DVideoSceneManager/m_PlayPause/PlayPauseLogicGO";

    [Fact]
    public void ALocalVideoFromTheListPlaysPausesOnOkAndGoesBackToTheListAtItsEnd()
    {
        using var s = new Session();
        Answer(s, "{" + Lists + $", \"getNetworkStatus\": 4, \"getDownloadPath\": \"{Dir(s)}\", \"isFileExist\": \"0\"}}");
        Video(s, "太空.mp4", 4000);
        Open(s, "PanoramaVideo");
        // The list reply is fed before the down and ok keys, and the Detail reply before the
        // second ok that starts playback.
        s.Do(List(1, 0, 1, true, Item("2", "太空", 1, ",\"play_mode\":\"1\",\"sd_download_url\":\"http://cdn.example/v.mp4\"")), "wait 1",
             "down", "wait 0.4", "ok", "wait 0.2", Detail("2", 2, Vod), "ok", "wait 0.5");
        var player = Pano2DVideoSceneManager.Instance.MyVideoController;
        Assert.Equal(("遥控器已开启", MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING), (Tip, player.GetCurrentState()));
        Assert.False(Pano2DVideoSceneManager.Instance.VirtualKey.activeSelf);
        s.Do("ok");
        Assert.Equal(("已暂停", MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED), (Tip, player.GetCurrentState()));
        // The first ok resumes playback, and "remote off" then switches to head control, which
        // brings up the gaze play/pause button.
        s.Do("ok", "remote off");
        Assert.Equal(("头控已开启", MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING), (Tip, player.GetCurrentState()));
        Assert.True(Shown(PlayPause));
        Assert.Contains("java: reportLog(VideoPlayer, [stage, 2, type, 1, time, ", s.Output.ToString());
        // A 4000 ms video ends within this 4 s wait, so the viewer has gone back to the
        // PanoramaVideo list scene.
        s.Do("wait 4");
        Assert.Equal("PanoramaVideo", Application.loadedLevelName);
    }

    [Fact]
    public void TheGazeClicksOnceItHasRestedAndTheBackKeyQuitsAViewerTheAndroidSideLaunched()
    {
        using var run = Launch(Local2D, videoMs: 60000);
        var player = Pano2DVideoSceneManager.Instance.MyVideoController;
        // After 1 s of resting on the button, the loading ring is at about 0.69 and nothing has
        // been clicked yet.
        run.Do("gaze " + PlayPause, "wait 1");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());
        Assert.Equal(0.69f, HeadCtr.Instance.UILoading.fillAmount, 2);
        // By 1.6 s the click has fired and playback is paused.
        run.Do("wait 0.6");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, player.GetCurrentState());
        // Two more seconds on the same button leave it paused, so a rest clicks only once.
        run.Do("wait 2");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, player.GetCurrentState());
        // A bare "gaze" looks away, which resets the rest, so a new 1.6 s rest clicks again and
        // resumes playback.
        run.Do("gaze", "gaze " + PlayPause, "wait 1.6");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, player.GetCurrentState());

        // After 1 s on Back the head scene is hidden but the app has not quit; the quit follows
        // within another 0.6 s.
        run.Do("gaze Pano2DVideoSceneManager/VirtualKey/Btn_Back", "wait 1");
        Assert.False(HeadCtr.Instance.m_Sence.activeSelf);
        Assert.False(Quit(run));
        run.Do("wait 0.6");
        Assert.True(Quit(run));
    }

    const string Manager = "Pano2DVideo_OnlineSceneManager";

    [Fact]
    public void AnOnlineVideoStartsAtSdAndTheRemotePicksAnotherQuality()
    {
        // The launch starts at curResolution 1, which is the sd stream.
        using var s = Launch(Online("False", "http://v.example/s"), "\"getHdTestResult\": 1, ");
        Assert.Equal("视频已连接", Tip);
        Assert.Equal(1, Pano2DVideo_OnlineSceneManager.curResolution);
        // The arrows do nothing before the popup is open, and it opens with the list focused.
        s.Do("remote on", "up", "down", "right", "menu");
        var popup = GameObject.Find("MojingMain/MojingVRHead/Resolution(Clone)");
        Assert.Equal("标清", popup.transform.Find("Pl_Resolution/Popup/Lbl_Choose").GetComponent<UILabel>().text);
        s.Do("ok");
        Assert.Equal(new[] { "Btn_Puqing", "Btn_Gaoqing" }, Choices("MojingMain/MojingVRHead/Resolution(Clone)"));
        // Two steps down from the focused entry, then ok, select curResolution 2.
        s.Do("down", "down", "ok");
        Assert.Equal(2, Pano2DVideo_OnlineSceneManager.curResolution);
        // This relies on Unity's bool conversion, under which a destroyed popup counts as false.
        Assert.False(popup);
        Assert.Equal("视频已连接", Tip);
        // The first back only closes the reopened popup; the second back quits.
        s.Do("menu", "back");
        Assert.False(Quit(s));
        s.Do("back");
        Assert.True(Quit(s));
    }

    [Theory]
    [InlineData(1, new[] { "Btn_Puqing", "Btn_Gaoqing" })]
    [InlineData(2, new[] { "Btn_Puqing" })]
    public void TheGazePickerOffersWhatTheRemotePickerDoesAsTheHdTestAllows(int hdTest, string[] choices)
    {
        // An hdTest answer of 2 leaves only Btn_Puqing in the list, for the remote picker and the
        // gaze picker alike.
        using var s = Launch(Online("False", "http://v.example/s"), $"\"getHdTestResult\": {hdTest}, ");
        s.Do("menu", "ok");
        Assert.Equal(choices, Choices("MojingMain/MojingVRHead/Resolution(Clone)"));
        // The back closes the remote popup, and each 1.6 s gaze rest then clicks the toggle and
        // the chosen label in turn.
        s.Do("back", "gaze " + Manager + "/m_ToggleResolution/Btn_Toggle", "wait 1.6", "gaze Resolution(Clone)/Pl_Resolution/Popup/Lbl_Choose", "wait 1.6");
        Assert.Equal(choices, Choices("Resolution(Clone)"));
        s.Do("gaze Resolution(Clone)/Pl_Resolution/Popup/List/Btn_Puqing", "wait 1.6");
        // Picking Btn_Puqing sets curResolution to 0.
        Assert.Equal(0, Pano2DVideo_OnlineSceneManager.curResolution);
        Assert.False(Shown("Resolution(Clone)"));
    }

    [Fact]
    public void AStreamThatDoesNotPlayIn25SecondsShowsTheErrorPanelWhichReloadsOrGoesBack()
    {
        // The sd file is never created and the gd and hd URLs are empty, so nothing can play.
        using var s = Launch(Online("False", "file://{dir}/none.mp4", "", ""));
        s.Do("wait 20");
        Assert.Equal("正在载入视频", Tip);
        Assert.False(Shown("NetworkError(Clone)"));
        s.Do("wait 5");
        Assert.True(Shown("NetworkError(Clone)"));
        Assert.Null(Tip);
        s.Do("gaze NetworkError(Clone)/btn_Load", "wait 1.6");
        Assert.False(Shown("NetworkError(Clone)"));
        Assert.Equal("正在载入视频", Tip);
        // The bare "gaze" moves off the reload button before the second 25 s timeout shows the
        // panel again.
        s.Do("gaze", "wait 25", "remote on");
        Assert.True(Shown("MojingMain/MojingVRHead/NetworkError(Clone)"));
        // With the remote on, right then ok picks the panel's second action, which quits.
        s.Do("right", "ok");
        Assert.True(Quit(s));
    }

    [Theory]
    [InlineData(1, 0, true)]
    [InlineData(0, -1004, true)]
    [InlineData(10200, 0, false)]
    public void ThePlayersNetworkErrorsShowTheErrorPanel(int code, int extra, bool panel)
    {
        using var s = Launch(Online("False", "http://v.example/s"));
        // The player's error callback is called directly; codes 1/0 and 0/-1004 bring up the
        // panel, while 10200/0 does not.
        UnityEngine.Object.FindObjectOfType<Pano2DVideo_OnlineSceneManager>().m_VideoPlayerController.OnErrorBack(code, extra);
        Assert.Equal(panel, Shown("NetworkError(Clone)"));
    }

    [Fact]
    public void AStreamThatAnswers404ShowsTheErrorPanelWhoseReloadPlaysItOnceServed()
    {
        // The 404 shows the panel within the launch's first half second.
        using var s = Launch(Online("False", "http://v.example/none.mp4"));
        Assert.True(Shown("NetworkError(Clone)"));
        Assert.Null(Tip);
        // Serving the file before the reload lets the retry connect.
        File.WriteAllText(Path.Combine(served, "none.mp4"), "none");
        s.Do("gaze NetworkError(Clone)/btn_Load", "wait 1.6", "gaze", "wait 0.5");
        Assert.False(Shown("NetworkError(Clone)"));
        Assert.Equal("视频已连接", Tip);
    }

    [Fact]
    public void ALiveStreamDoesNotPauseAndItsEndTellsSoThenLeaves()
    {
        // The stream is a 2000 ms local file, so it ends during the first wait.
        using var s = Launch(Online("True", "file://{dir}/v.mp4", "", ""), videoMs: 2000);
        Assert.Equal("直播源已连接 ", Tip);
        Assert.False(Shown(Manager + "/m_PlayPause"));
        // For a live stream, ok leaves the player playing.
        s.Do("remote on", "ok");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>().GetCurrentState());
        s.Do("wait 2");
        Assert.Equal("直播已断开", Tip);
        // The end tip shows for 3 s, then the exit tip, and the quit follows within 5 more
        // seconds.
        s.Do("wait 3");
        Assert.Equal("即将退出直播", Tip);
        Assert.False(Quit(s));
        s.Do("wait 5");
        Assert.True(Quit(s));
    }

    [Fact]
    public void ALive3D360StreamPlaysInThe360ViewerAndBackLeaves()
    {
        // Switching to 3d with is_panorama set routes the launch to the Pano3DVideo_360_Online
        // scene.
        using var s = Launch(Online("True", "http://v.example/s", "", "").Replace("2d", "3d") + ", \"is_panorama\": \"1\"");
        Assert.Contains("scene: Pano3DVideo_360_Online", s.Output.ToString());
        Assert.Contains("java: reportLog(VideoPlayer, [stage, 2, ", s.Output.ToString());
        Assert.Equal("直播源已连接 ", Tip);
        s.Do("back");
        Assert.True(Quit(s));
    }

    [Fact]
    public void The360ViewerSlidesItsDefinitionMenuPausesAndGoesBack()
    {
        using var s = Launch(Local2D.Replace("2d", "3d") + ", \"is_panorama\": \"1\"", videoMs: 60000);
        Transform menu = GameObject.Find("Pano3DVideo_360SceneManager/m_ToggleKey/Toggle").transform;
        // A 3 s gaze on the toggle slides the menu up to y 20; looking away for 6.5 s slides it
        // back to -20.
        s.Do("gaze Pano3DVideo_360SceneManager/m_ToggleKey/Toggle/Btn_Toggle", "wait 3");
        Assert.Equal(20f, menu.position.y, 3);
        s.Do("gaze", "wait 6.5");
        Assert.Equal(-20f, menu.position.y, 3);
        s.Do("ok");
        Assert.Equal("已暂停", Tip);
        s.Do("esc");
        Assert.True(Quit(s));
    }

    [Fact]
    public void APictureShowsItsTitleThumbnailAndDownloadProgress()
    {
        using var s = Launch("\"Type\": \"SingleImage\", \"dimension\": \"2d\", \"isOnline\": \"1\", \"res_type\": \"3\", \"res_ID\": \"31\", \"res_title\": \"西湖\", " +
                             "\"image_logourl\": \"file://{dir}/logo.jpg\"", files: "logo.jpg");
        var viewer = ralrarex.Panorama.QJ.PanoImage.ImageDownLoad.Instance;
        Assert.Equal("西湖", viewer.ImageTittle.text);
        Assert.Equal("file://" + Dir(s) + "/logo.jpg", viewer.OnlinePicture.Texture.mainTexture.name);
        // The download is started exactly once, for res_ID 31.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(s.Output.ToString(), "java: startDownload"));
        Assert.Contains("java: startDownload(31)", s.Output.ToString());
        // A progress callback of 45 for id 31 shows as "45%".
        s.Do(Reply("downloadingCallBack", "{\"id\":\"31\",\"progress\":45}"));
        Assert.Equal("45%", viewer.DownLoadProgress.text);
    }

    [Fact]
    public void TheRoamingLoadsItsFoldersSurroundPictureAndSound()
    {
        // The localpath ends with a slash, and the folder holds the surround picture, the sound
        // and the tour file.
        using var s = Launch("\"Type\": \"tours\", \"res_type\": \"6\", \"res_ID\": \"7\", \"localpath\": \"{dir}/\"", files: new[] { "b.jpg", "a.mp3", "tour.xml" });
        AssetsSetting roam = AssetsSetting.Instance;
        // Textures and clips are checked by name, which is the file URL they were loaded from.
        Assert.Equal("file://" + Dir(s) + "/b.jpg", roam.m_AroundRenderer.material.mainTexture.name);
        Assert.Equal(("file://" + Dir(s) + "/a.mp3", true), (roam.m_AudioSource.clip.name, roam.m_AudioSource.isPlaying));
    }

    [Theory]
    [InlineData("Movie", "PanoramaVideo")]
    [InlineData("Subscription", "Subscription")]
    [InlineData("Vertical", "PanoImage")]
    public void BackLeavesAViewerForTheSceneThatOpenedItOrQuitsToAndroid(string from, string scene)
    {
        using var s = new Session("{\"getNetworkStatus\": 4}");
        // The picture parameters and LastSceneName are set before PanoImage starts, since Back
        // reads LastSceneName to choose where to go.
        PanoramaJumpLogic.SetPanoramaPictureParameters(new PanoramaPictureParameter { Id = "3", Title = "西湖" });
        PanoramaJumpLogic.LastSceneName = from;
        s.Start("PanoImage").Do("wait 0.1", "esc");
        Assert.Equal(scene, Application.loadedLevelName);
        // Only a picture opened from Vertical quits to Android; Movie goes back to PanoramaVideo
        // and Subscription to Subscription.
        Assert.Equal(from == "Vertical", Quit(s));
    }
}
