/*
 * Drives the local video scene's fly-screen tab through a scripted Session. Each test starts the
 * app and opens the tab by gazing at its title button. It then feeds key presses, waits and "send"
 * lines that carry replies from the Android side, and checks the window types, label texts and the
 * "java:" calls that the Session's output records. Fly and Open build the starting states, in that
 * order. Content writes a real sound file and thumbnail into this test's temp folder and returns
 * the listing message that points at them, while Cells reads the visible grid in list order.
 */
using System;
using System.IO;
using System.Linq;
using LitJson;
using ralrarex.flyscreen;
using ralrarex.localvideo;
using ralrarex.sdk;
using UnityEngine;
using Xunit;

/// <summary>The fly screen's jobs in the local video scene: find the PCs, browse a PC's share, play its videos.</summary>
public class FlyScreenTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder for the files
    /// Content writes.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory("fly").FullName;

    public void Dispose()
    {
        Directory.Delete(dir, true);
        // The play test leaves this static at FlyScreen, and being static it would otherwise carry
        // into the tests that run after it.
        LocalVideoJumpLogic.VideoPlayType = VideoPlayType.None;
    }

    const string Root = "LocalVideo/FlyScreen/";
    /// <summary>
    /// A device search reply naming two PCs, in the Session's form "send &lt;object&gt;
    /// &lt;method&gt; &lt;argument&gt;".
    /// </summary>
    const string Pcs = "send FlyScreenHandller flyDevice [{\"name\":\"PC-ONE\"},{\"name\":\"PC-TWO\"}]";

    /// <summary>The remote connected, the local video scene, its FlyScreen tab.</summary>
    static Session Fly()
    {
        var s = new Session("{\"isLocalVideoViewMode\": true, \"getLocalVideoList\": [], \"getNetworkStatus\": 4}");
        // The remote is connected on the start scene before the local video scene loads, so key
        // presses reach the tab.
        s.Start("start").Do("wait 0.2", "remote on");
        // Gazing at the tab's button for 2 s opens it, and the bare "gaze" looks away again; the
        // last wait lets the first device search start.
        return s.Start("local_video").Do("wait 0.5", "gaze LocalVideo/LocalList/TitleWin/FlyScreen", "wait 2", "gaze", "wait 0.5");
    }

    /// <summary>The two PCs found, Up into their grid, OK on the second.</summary>
    static Session Open() => Fly().Do(Pcs, "wait 0.5", "up", "right", "ok", "wait 0.5");

    /// <summary>A share's listing: a folder and a video (a 2 s sound file, whose length the player reads) with its thumbnail.</summary>
    string Content()
    {
        // The file is a real PCM WAV because the player reads the video's length from it.
        string wav = Path.Combine(dir, "A very long video name.wav");
        using (var w = new BinaryWriter(File.Create(wav)))
        {
            // Header: the RIFF size is 36 header bytes after the size field plus 16000 data bytes,
            // followed by a 16-byte fmt chunk.
            w.Write("RIFF".ToCharArray()); w.Write(36 + 16000); w.Write("WAVEfmt ".ToCharArray());
            // Format 1 (PCM), one channel, 8000 samples/s, 8000 bytes/s, block align 1, 8 bits per
            // sample; so the 16000 data bytes last 16000 / 8000 = 2 s.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(16000); w.Write(new byte[16000]);
        }
        // One byte is enough content here; the share test checks only the name of the texture made
        // from this file URL.
        File.WriteAllBytes(Path.Combine(dir, "a.jpg"), new byte[] { 1 });
        return "send FlyScreenHandller flyScreenContent [{\"name\":\"Movies\",\"path\":\"\",\"uri\":\"pc/Movies\",\"bDir\":true},"
            + "{\"name\":\"A very long video name.wav\",\"path\":\"" + wav + "\",\"uri\":\"pc/a\",\"bDir\":false,\"pic\":\"file://" + dir + "/a.jpg\"}]";
    }

    /// <summary>
    /// Inactive cells are skipped and the rest are sorted by GlobalIndex, so hidden or reused cells
    /// do not count and the order is list order, not creation order.
    /// </summary>
    static string[] Cells() => UnityEngine.Object.FindObjectsOfType<FlyContentListItem>().Where(i => i.gameObject.activeInHierarchy)
        .OrderBy(i => i.GlobalIndex).Select(i => i.transform.Find("name").GetComponent<UILabel>().text).ToArray();

    static string Label(string path) => GameObject.Find(Root + path).GetComponent<UILabel>().text;

    static FlyScreen.WINDOW_TYPE Panel => FlyScreen.Instance.WinType;

    [Fact]
    public void TheSearchListsThePCsOrWithNoAnswerOpensHelpWhoseRefreshSearchesAgain()
    {
        using var s = Fly();
        s.Do("back", "wait 0.5", "gaze LocalVideo/LocalList/TitleWin/FlyScreen", "wait 2", "gaze", "wait 5");
        // Splitting on a text found n times gives n + 1 parts. Here there are two flyScreenInit
        // calls: one from Fly and one from reopening the tab after Back.
        Assert.Equal(2, s.Output.ToString().Split("java: flyScreenInit()").Length - 1);
        // No device reply comes within the 5 s wait, so the help panel opens and reports its page.
        Assert.Equal(FlyScreen.WINDOW_TYPE.fly_help, Panel);
        Assert.Contains("java: reportLog(PageReport, [pagetype, D_flyhelp])", s.Output.ToString());
        // Three rights from the help panel's start reach its refresh button, which asks for a new
        // search and returns to the search panel.
        s.Do("right", "right", "right", "ok", "wait 0.5");
        Assert.Contains("java: freshDevlistClick()", s.Output.ToString());
        Assert.Equal(FlyScreen.WINDOW_TYPE.search_fly, Panel);
        // A null device list counts as no PCs found and goes back to help.
        s.Do("send FlyScreenHandller flyDevice null");
        Assert.Equal(FlyScreen.WINDOW_TYPE.fly_help, Panel);
        s.Do("ok", "wait 0.5", Pcs, "wait 0.5");
        Assert.Equal(FlyScreen.WINDOW_TYPE.device_list, Panel);
        Assert.Equal(new[] { "PC-ONE", "PC-TWO" }, Cells());
    }

    [Fact]
    public void OkOnAPCOpensItsShareAndRefreshListsThePCsAgain()
    {
        using var s = Fly().Do(Pcs, "wait 0.5", "right", "right", "right", "ok", "wait 0.5");
        Assert.Contains("java: freshDevlistClick()", s.Output.ToString());
        // Right three times reaches the title bar's refresh, and a refreshRet reply replaces the
        // grid with the three PCs it names.
        s.Do("send FlyScreenHandller refreshRet [{\"name\":\"PC-ONE\"},{\"name\":\"PC-TWO\"},{\"name\":\"PC-3\"}]", "wait 0.5");
        Assert.Equal(new[] { "PC-ONE", "PC-TWO", "PC-3" }, Cells());
        s.Do("up", "right", "right", "ok", "wait 0.5");
        // Up, right, right lands on the third PC, so the share is asked for with index 2
        // (zero-based); the title shows that PC's name.
        Assert.Contains("java: getDeviceResourceList(2, True)", s.Output.ToString());
        Assert.Equal(FlyScreen.WINDOW_TYPE.fly_content, Panel);
        Assert.Equal("PC-3", Label("fly_content/title/text"));
        Assert.True(GameObject.Find(Root + "fly_content/refresh").activeSelf);
    }

    [Fact]
    public void TheShareShowsFoldersAndVideosOkEntersAFolderAndBackStepsOut()
    {
        using var s = Open().Do(Content(), "wait 0.5");
        // Video names lose their extension and are cut to 16 characters plus "...": "A very long
        // video name" becomes "A very long vide...", while the folder name stays whole.
        Assert.Equal(new[] { "Movies", "A very long vide..." }, Cells());
        Assert.Contains("java: reportLog(PageReport, [pagetype, D_flyvideo])", s.Output.ToString());
        Assert.True(GameObject.Find(Root + "fly_content/PageManager/PageMgr/PagePanel/grid/item0/folder").activeSelf);
        // The movie cell's texture is named by the thumbnail URL, so this checks that the pic
        // field reached the cell.
        Assert.Equal("file://" + dir + "/a.jpg", GameObject.Find(Root + "fly_content/PageManager/PageMgr/PagePanel/grid/item1/movie").GetComponent<UITexture>().mainTexture.name);
        s.Do("up", "ok", "wait 0.5");
        // OK on the folder passes its uri, not its name, to forwardDir.
        Assert.Contains("java: forwardDir(pc/Movies)", s.Output.ToString());
        s.Do("send FlyScreenHandller flyScreenContent [{\"name\":\"b.mp4\",\"path\":\"/b.mp4\",\"uri\":\"pc/Movies/b.mp4\",\"bDir\":false}]", "wait 0.5");
        Assert.Equal(new[] { "b" }, Cells());
        // Back inside a subfolder asks the Android side to step up with backDir.
        s.Do("up", "back");
        Assert.Contains("java: backDir()", s.Output.ToString());
        // Once rootDirectory has named "/" and the listing is at that root, the later backs send
        // no further backDir: the total stays at one, and the panel ends in the device list.
        s.Do("send FlyScreenHandller rootDirectory /", Content(), "wait 0.5", "up", "back", "back");
        Assert.Single(s.Output.ToString().Split("java: backDir()").Skip(1));
        Assert.Equal(FlyScreen.WINDOW_TYPE.device_list, Panel);
    }

    [Fact]
    public void TheShareShowsTheErrorsAndAfterANetworkLossBackSearchesAgain()
    {
        using var s = Open().Do("send FlyScreenHandller flyScreenError 2");
        // Each error message sets its own text in the same _ErrorLabel, and the empty-listing case
        // uses that label as well.
        Assert.Equal("取消PC端飞屏密码设置", Label("fly_content/_ErrorLabel"));
        s.Do("send FlyScreenHandller flyDisContent 0");
        Assert.Equal("无法连接服务器", Label("fly_content/_ErrorLabel"));
        s.Do("send FlyScreenHandller flyScreenContent []");
        Assert.Equal("一个视频都没有\n快到电脑飞屏里添加吧~", Label("fly_content/_ErrorLabel"));
        s.Do("send FlyScreenHandller flyScreenError 3");
        Assert.Equal("网络已断开", Label("fly_content/_ErrorLabel"));
        // After the network-loss error, the bottom Back item, gazed for 2 s, returns to the search
        // panel instead of the device list.
        s.Do("gaze " + Root + "fly_content/_BottomToolBack/BackItem", "wait 2", "gaze");
        Assert.Equal(FlyScreen.WINDOW_TYPE.search_fly, Panel);
    }

    [Fact]
    public void OkOnAVideoPlaysItAsAFlyScreenPlayAndItsEndReturnsToTheShare()
    {
        // Up into the grid, right to the second cell (the video), then OK plays it.
        using var s = Open().Do(Content(), "wait 0.5", "up", "right", "ok", "wait 0.5");
        Assert.Equal(LocalVideo.WINDOW_TYPE.video_player, LocalVideo.Instance.WinType);
        Assert.Equal(VideoPlayType.FlyScreen, LocalVideoJumpLogic.VideoPlayType);
        Assert.Contains("java: reportLog(ClickReport, [pagetype, D_flyvideo, clicktype, play, title, A very long video name.wav])", s.Output.ToString());
        // The video player window uses the SoftMediaController for this play.
        Assert.IsType<SoftMediaController>(UnityEngine.Object.FindObjectOfType<VideoPlayerWindow>()._MediaController);
        // The sound file lasts 2 s, so after 3 s playback has ended and the scene is back on the
        // share listing.
        s.Do("wait 3");
        Assert.Equal(LocalVideo.WINDOW_TYPE.fly_screen, LocalVideo.Instance.WinType);
        Assert.Equal(FlyScreen.WINDOW_TYPE.fly_content, Panel);
    }

    [Fact]
    public void TheTitleBarRefreshesTheShareBackStepsOutToTheLocalListAndItsTabLeaves()
    {
        // Open already asked once for the second PC's share (index 1); the title bar's refresh,
        // three rights away, asks again, which makes two calls.
        using var s = Open().Do(Content(), "wait 0.5", "right", "right", "right", "ok", "wait 0.5");
        Assert.Equal(2, s.Output.ToString().Split("java: getDeviceResourceList(1, True)").Length - 1);
        Assert.True(GameObject.Find(Root + "fly_content/refresh").activeSelf);
        s.Do("back");
        Assert.Equal(FlyScreen.WINDOW_TYPE.device_list, Panel);
        // The second Back leaves the fly screen for the local list and puts the tab back to its
        // search panel, so reopening it searches again.
        s.Do("back");
        Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
        Assert.Equal(FlyScreen.WINDOW_TYPE.search_fly, Panel);
        s.Do("gaze LocalVideo/LocalList/TitleWin/FlyScreen", "wait 2", "gaze", "wait 0.5");
        Assert.Contains("java: freshDevlistClick()", s.Output.ToString());
        // Gazing at the tab bar's LocalVideo button also returns to the local list.
        s.Do("gaze " + Root + "TitleWin/LocalVideo", "wait 2", "gaze");
        Assert.Equal(LocalVideo.WINDOW_TYPE.local_list, LocalVideo.Instance.WinType);
    }

    [Fact]
    public void AShareElementIsAFolderOrAVideoAndABadOneIsLeftEmpty()
    {
        var folder = new FlyContentData();
        folder.Parse(JsonMapper.ToObject("{\"name\":\"Movies\",\"uri\":\"pc/Movies\",\"bDir\":true}"));
        // A missing path is read as an empty string, and bDir is kept as text, "True" or "False".
        Assert.Equal(("Movies", "", "pc/Movies", "True"), (folder.name, folder.path, folder.uri, folder.bDir));
        var video = new FlyContentData();
        video.Parse(JsonMapper.ToObject("{\"name\":\"a.mp4\",\"path\":\"http://pc/a.mp4\",\"uri\":\"pc/a.mp4\",\"bDir\":false}"));
        Assert.Equal(("a.mp4", "http://pc/a.mp4", "False"), (video.name, video.path, video.bDir));
        var bad = new FlyContentData();
        // An element that is not an object (the number 7) leaves all four fields empty strings.
        bad.Parse(JsonMapper.ToObject("[7]")[0]);
        Assert.Equal(("", "", "", ""), (bad.name, bad.path, bad.uri, bad.bDir));
    }
}
