using System;
using System.IO;
using System.Linq;
using ralrarex.onlinevideo;
using UnityEngine;
using Xunit;

/// <summary>The online video catalogue's jobs, run through the host against the catalogue server stand-in.</summary>
public class OnlineVideoTests : IDisposable
{
    const string Hub = "send OnlineVideoAndroidInterface ";
    readonly CatalogueServer server = new CatalogueServer(Path.Combine(AppContext.BaseDirectory, "data"));

    public OnlineVideoTests() => Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "http://vod.example=" + server.Url);

    public void Dispose()
    {
        server.Dispose();
        Environment.SetEnvironmentVariable("UNITY_HOST_MAP", null);
        PlayerData.HeadControl = true;
    }

    /// <summary>The scene with the remote connected, as the start page leaves it, or under head control.</summary>
    static Session Open(bool remote = true, string answers = "{}", string prefs = null)
    {
        var s = new Session(answers, prefsFrom: prefs);
        PlayerData.HeadControl = !remote;
        PTInputManager.isConnectBlueTooth = remote;
        return s.Start("OnlineVideo").Do("wait 0.5");
    }

    static OnlineVideoTableWindow Table => OnlineVideoManager.Instance.TableWindow;
    static string[] Tiles() => Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>().Select(t => t.TitleLabel.text).ToArray();
    static string[] Joints() => Table.GetComponentsInChildren<OLTableJointItem>().Select(t => t.TitleLabel.text).ToArray();
    static string Tip => UITipBar.Instance.mTipLabel.gameObject.activeSelf ? UITipBar.Instance.mTipLabel.text : null;
    static string Message => Table.MessageLabel.gameObject.activeSelf ? Table.MessageLabel.text : null;

    /// <summary>Moves along the title bar to a tab and opens it.</summary>
    static void Tab(Session s, OnlineVideoTitleType tab)
    {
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

    [Fact]
    public void TheLauncherTileOpensTheHdTabWithItsLiveRoomsFirst()
    {
        using var s = new Session("{\"getGyroscopeCheckedValue\": 1, \"getInstallGameInfosForUnity\": \"[]\"}").Start();
        PlayerData.HeadControl = true;
        s.Do("remote on", "wait 0.2", "ok", "wait 2", "left", "ok", "wait 0.5");
        Assert.Contains("scene: OnlineVideo", s.Output.ToString());
        Assert.Equal(22, Table.PagePanel.TotalItemCount);
        Assert.Equal(new[] { "剧集01", "剧集02", "剧集03", "剧集04", "剧集05", "剧集06", "3D电影01", "电影01" }, Tiles());
        Assert.Equal(new[] { "直播间1", "直播间2", "直播间3" }, Joints());
        Assert.Contains("[UITexture texture=http://vod.example/img/p1.png]", s.Show());
        var tiles = Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>();
        Assert.True(tiles[6].m_3DIcon.gameObject.activeSelf);
        Assert.False(tiles[5].m_3DIcon.gameObject.activeSelf);

        s.Do("down", "right");
        Assert.True(Table.GetComponentsInChildren<OLTableJointItem>()[1].Focused);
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
        Assert.True(Table.PartnerNewIcon.activeSelf);
        Tab(s, OnlineVideoTitleType.Partner);
        Assert.Equal(new[] { "合作直播1", "合作直播2", "合作直播3" }, Joints());
        Assert.Equal("合作视频01", Tiles()[0]);
        var room = (OnlineVideo)Table.GetComponentsInChildren<OLTableJointItem>()[2].Data;
        Assert.Equal((2, 3, "http://vod.example/plive/3.m3u8"), (room.ItemType, room.ItemStatus, room.PlayURL));
        var video = (OnlineVideo)Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>()[0].Data;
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
        Assert.Equal(20, Table.PagePanel.grid.DataCount);
        Press(s, "down", 3);
        Assert.True(Table.PagePanel.Selected);
        Assert.Null(Tip);
        Press(s, "down");
        Assert.Equal("按遥控器返回键，可快速回到导航栏", Tip);
        Assert.Equal(20, Table.PagePanel.grid.DataCount);
        Press(s, "down");
        Assert.Equal(30, Table.PagePanel.grid.DataCount);
        Assert.Equal(new[] { "电影09", "电影10", "电影11", "电影12", "电影13", "电影14", "电影15", "电影16" }, Tiles());
        Press(s, "down", 5);
        Assert.Equal("已经是最后一页啦~", Tip);
        Assert.Equal(new[] { "电影25", "电影26", "电影27", "电影28", "电影29", "电影30" }, Tiles());

        // The guide shows once; the first-page tip comes from the gaze tool bar.
        using var again = Open(prefs: s.PrefsFile);
        Tab(again, OnlineVideoTitleType.Movie);
        Gaze(again, "OnlineVideoManager/BottomPanel/PageButtons/PageUp");
        Assert.Equal("已经是第一页啦~", Tip);
        again.Do("wait 2");
        Press(again, "down", 5);
        Assert.Equal("电影09", Tiles()[0]);
        Assert.Null(Tip);
    }

    const string History = "{\"total\":3,\"data\":[" +
        "{\"movie_id\":2105,\"movie_title\":\"剧集05\",\"movie_img\":\"\",\"typeid\":2,\"total\":45,\"lastIndex\":2,\"lastPlaytime\":900000,\"video_duration\":2700}," +
        "{\"movie_id\":1103,\"movie_title\":\"电影03\",\"movie_img\":\"\",\"typeid\":1,\"total\":1,\"lastIndex\":0,\"lastPlaytime\":5400000,\"video_duration\":5400}," +
        "{\"movie_id\":1104,\"movie_title\":\"电影04\",\"movie_img\":\"\",\"typeid\":1,\"total\":1,\"lastIndex\":0,\"lastPlaytime\":1000,\"video_duration\":7200}]}";

    static string HistoryInfo(int tile, string label) =>
        Table.PagePanel.grid.GetComponentsInChildren<OnlineVideoTableItem>()[tile].transform.Find("SelectedHistory/" + label).GetComponent<UILabel>().text;

    [Fact]
    public void TheHistoryTabListsTheAndroidSidesHistoryAndDeletesItAfterTheConfirm()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.History);
        Assert.Contains("java: getPlayHistoryList()", s.Output.ToString());
        s.Do(Hub + "PlayHistoryList " + History, "wait 0.2");
        Assert.Equal(new[] { "剧集05", "电影03", "电影04" }, Tiles());
        Press(s, "down", 2);
        Assert.Equal(("剩余30分", "第3集"), (HistoryInfo(0, "TimeLabel"), HistoryInfo(0, "IndexLabel")));
        Press(s, "right");
        Assert.Equal(("已看完", ""), (HistoryInfo(1, "TimeLabel"), HistoryInfo(1, "IndexLabel")));
        Press(s, "right");
        Assert.Equal("剩余1小时59分", HistoryInfo(2, "TimeLabel"));

        Press(s, "up");
        s.Do("ok");
        Assert.Equal("是否删除历史记录", TipsPanel.Instance.TipLabel.text);
        Assert.DoesNotContain("deleteAllPlayHistories", s.Output.ToString());
        s.Do("ok");
        Assert.Contains("java: deleteAllPlayHistories()", s.Output.ToString());
        Assert.Empty(Tiles());
        Assert.Equal("还没有播放记录，快去观看影片吧", Message);
    }

    static string[] Row(OnlineVideoSearchPanel row) => row.Items.Select(i => ((OnlineVideoSearchItem)i).TextLabel.text).ToArray();

    [Fact]
    public void TheFilterWindowReloadsTheTabThroughTheFilterRequest()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.Movie);
        s.Do("menu", "wait 0.2");
        OnlineVideoSearchWindow filter = OnlineVideoManager.Instance.SearchWindow;
        Assert.True(filter.Selected);
        Assert.Equal(new[] { "全部", "动作", "喜剧", "爱情", "科幻" }, Row(filter.CategoryPanel));
        Assert.Equal(new[] { "全部", "内地", "美国", "韩国" }, Row(filter.AreaPanel));
        Assert.Equal(new[] { "全部", "2016", "2015", "2014" }, Row(filter.YearPanel));
        Assert.Equal(new[] { "全部", "高清", "超清" }, Row(filter.QualityPanel));

        s.Do("right", "ok", "wait 0.2");
        Assert.Equal(new[] { "电影04", "电影08", "电影12", "电影16", "电影20", "电影24", "电影28" }, Tiles());
        s.Do("down", "down", "down", "right", "right", "ok", "wait 0.2");
        Assert.Empty(Tiles());
        Assert.Equal("没有找到你想要的视频~", Message);
        s.Do("left", "ok", "wait 0.2");
        Assert.Equal(7, Tiles().Length);

        s.Do("back");
        Assert.False(filter.Selected);
        Assert.True(Table.Selected);
        Assert.Contains("java: reportLog(Click, [pagetype, D_list_select])", s.Output.ToString());
    }

    [Fact]
    public void VoiceSearchFollowsTheAndroidSidesStagesAndListsTheResult()
    {
        using var s = Open();
        Tab(s, OnlineVideoTitleType.VoiceSearch);
        OVVoiceSearchPanel voice = Table.VoiceSearchPanel;
        Assert.Contains("java: startVoiceSearch()", s.Output.ToString());
        Assert.Equal(OVVoiceSearchPanel.VSearchState.record, voice.mState);
        Assert.True(voice.OKButton.activeSelf);
        s.Do(Hub + "VoiceSearchStage RECOGNITION", Hub + "VoiceSearchTips 正在识别：电影");
        Assert.Equal(OVVoiceSearchPanel.VSearchState.search, voice.mState);
        Assert.Equal("正在识别：电影", voice.TipLabel.text);
        s.Do(Hub + "VoiceSearchResult [{\"movieid\":1102,\"title\":\"电影02\",\"hpic\":\"\",\"3d\":0},{\"movieid\":1301,\"title\":\"3D电影01\",\"hpic\":\"\",\"3d\":1}]", "wait 0.2");
        Assert.Equal(OVVoiceSearchPanel.VSearchState.showList, voice.mState);
        Assert.Equal(new[] { "电影02", "3D电影01" }, Tiles());
        Assert.Contains("java: reportLog(PV, [pagetype, D_list_search])", s.Output.ToString());

        s.Do("back", "wait 0.2");
        Assert.Contains("java: stopVoiceSearch()", s.Output.ToString());
        Assert.False(voice.gameObject.activeSelf);
        Assert.Equal(OnlineVideoTitleType.HD, Table.CurrentType);
        Assert.Equal("剧集01", Tiles()[0]);

        using var offline = Open(answers: "{\"getNetworkStatus\": -1}");
        Tab(offline, OnlineVideoTitleType.VoiceSearch);
        Assert.Equal(OVVoiceSearchPanel.VSearchState.tipInfo, Table.VoiceSearchPanel.mState);
        Assert.Equal("网络不给力，请稍后再试~", Table.VoiceSearchPanel.TipLabel.text);
        Assert.DoesNotContain("startVoiceSearch", offline.Output.ToString());
    }
}
