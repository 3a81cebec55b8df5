using System;
using System.Collections.Generic;
using ralrarex.localvideo;
using UnityEngine;
using UnityEngine.Host;
using Item = ralrarex.localvideo.PlayerHeadControlItemType;
using Tool = ralrarex.localvideo.LocalVideoSettingToolItemType;
using TitleItem = ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType;

public static partial class SceneTable
{
    /// <summary>
    /// The local video scene: the list with its title bar, the flat and the panorama players. What the scene and its
    /// prefabs would give is wired here: references between scene objects, the prefabs (under an inactive holder,
    /// as assets are), the items' types and links, the grid's size.
    /// </summary>
    static partial void RegisterLocalVideo()
    {
        Player.Scenes["local_video"] = () =>
        {
            VrRig();
            Player.AddRoot<UITipBar>("UITipBar");
            Player.AddRoot<PlayVideoHandle>("PlayVideoHandle");
            Player.AddRoot<LocalVideoQuitMessage>("LocalVideoQuitMessage");
            Transform prefabs = new GameObject("Prefabs").transform;
            prefabs.gameObject.SetActive(false);
            PanoScreen();
            Player.Add<LocalVideo>("LocalVideo", null, lv =>
            {
                lv._LocalList = Add<LocalList>("LocalList", lv, list =>
                {
                    list._TitleWin = Add<TitleWin>("TitleWin", list, TitleBar);
                    list._PageManager = Add<LocalVideoPageManager>("PageManager", list, pm =>
                    {
                        pm._TitleWin = list._TitleWin;
                        list._TitleWin.BottomWin = pm;
                        pm.PageMgr = Add<PageManager>("PageMgr", pm, m =>
                        {
                            m.ToolPanel = Add<HorizontalPanel>("ToolPanel", m);
                            m.PagePanel = Add<PageControllerPanel>("PagePanel", m, p =>
                            {
                                p.grid = Add<UIScrollGrid>("grid", p, g => { g.maxPerLine = 4; g.PageShowNum = 8; });
                                p.ItemPrefab = Add<LocalListItem>("LocalListItem", prefabs).gameObject;
                            });
                        });
                    });
                });
                lv._FlyScreen = FlyScreenWin(lv, prefabs);
                lv._VideoPlayer = Add<LocalVideoPlayer>("LocalVideoPlayer", lv, FlatPlayer(prefabs));
                lv._PanoPlayer = Add<LocalPanoVideoPlayer>("LocalPanoVideoPlayer", lv, PanoPlayer);
            });
        };
    }

    static T Add<T>(string name, Component parent, Action<T> wire = null) where T : Component =>
        Player.Add(name, parent.transform, wire);

    static void TitleBar(TitleWin t)
    {
        t.quitMessage = new GameObject("quitMessage");
        t.quitMessage.SetActive(false);
        t.quitMessage.transform.SetParent(t.transform, false);
        WinBase prev = null;
        foreach (TitleItem type in new[] { TitleItem.Back, TitleItem.LocalVideo, TitleItem.FlyScreen, TitleItem.Commit, TitleItem.Setting })
        {
            LocalVideoToolItem item = type == TitleItem.Setting
                ? Add<SampleMenu>("Setting", t, menu =>
                {
                    menu.ItemType = type;
                    t._SettingWin = menu;
                    t._Foler = Add<LocalVideoToolItem>("Folder", menu, f => f.ItemType = TitleItem.Folder);
                    t._File = Add<LocalVideoToolItem>("File", menu, f => f.ItemType = TitleItem.File);
                })
                : Add<LocalVideoToolItem>(type.ToString(), t, i => i.ItemType = type);
            if (prev != null) { prev.RightWin = item; item.LeftWin = prev; }
            prev = item;
        }
        t._BackWin = t.transform.Find("Back").GetComponent<WinBase>();
        t._LocalWin = t.transform.Find("LocalVideo").GetComponent<WinBase>();
        t._CommitBtn = t.transform.Find("Commit").GetComponent<SampleBtn>();
    }

    static PlayerHeadControlItem[] Items(Component parent, params Item[] types)
    {
        var items = new PlayerHeadControlItem[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            Item type = types[i];
            items[i] = type == Item.ProgressBar || type == Item.VolumeProgressBar
                ? Add<LocalPanoProgressBarItem>(type.ToString(), parent, b => b.Type = type)
                : Add<PlayerHeadControlItem>(type.ToString(), parent, b => b.Type = type);
            if (i > 0) { items[i - 1].RightWin = items[i]; items[i].LeftWin = items[i - 1]; }
        }
        return items;
    }

    static Action<LocalVideoPlayer> FlatPlayer(Transform prefabs) => vp =>
    {
        VideoPlayerWindow window = null;
        vp.m_VideoPlayer = Add<VideoPlayerManager>("VideoPlayer", vp, m => m.m_PlayerWindow = window = Add<VideoPlayerWindow>("PlayerWindow", m, w =>
        {
            w.HeadController = CenterCross.Instance;
            w.HeadControlPanel = Add<HeadControlPlayerControlPanel>("HeadControlPanel", w, hp =>
            {
                hp.InfoPanel = Add<PlayerInfoPanelBase>("InfoPanel", hp, i => i.PlayerControlPanel = hp);
                Items(hp, Item.Backward, Item.Pause, Item.Forward, Item.DecreaseVolume, Item.AddVolume, Item.Mute, Item.Settings, Item.Cancel, Item.Jump);
            });
            w.TelvafenControlPanel = Add<TelvafenPlayerControlPanel>("TelvafenControlPanel", w, tp =>
            {
                tp.InfoPanel = Add<TelvafenPlayerInfoPanel>("InfoPanel", tp, i => i.PlayerControlPanel = tp);
                PlayerHeadControlItem[] row = Items(tp, Item.Jump, Item.DecreaseVolume, Item.Backward, Item.Pause, Item.Forward, Item.AddVolume);
                tp.DecreaseVolumeButton = row[1]; tp.BackwardButton = row[2]; tp.PauseButton = tp.currentItem = row[3];
                tp.FowardButton = row[4]; tp.AddVolumeButton = row[5];
            });
            Transform media = new GameObject("Player").transform;
            media.SetParent(w.transform, false);
            w.listMediaController = new List<IMediaController>
            {
                Player.Add<SoftMediaController>("SoftMedia", media), Player.Add<HardMediaController>("HardMedia", media),
                null, Player.Add<HardPlusMediaController>("HardPlusMedia", media),
            };
        }));
        vp.PlayerSetting = Add<VideoPlayerSetting>("PlayerSetting", vp, s =>
        {
            s.m_pVideoPlayer = window;
            Transform content = Add<WinBase>("content", s).transform;
            Transform left = Add<WinBase>("left", content).transform, right = Add<WinBase>("right", content).transform;
            Transform d3 = Add<WinBase>("3d", right).transform;
            Tools(left, ("Button_Theatre", Tool.Theatre), ("Button_Mode", Tool.PlayMode), ("Button_Rotation", Tool.Rotation));
            Tools(Add<WinBase>("Subtitle", d3), ("Button_Subtitle", Tool.PlaySubtitle));
            Tools(Add<WinBase>("font", d3), ("Checkbox_Small", Tool.PlaySmall), ("Checkbox_Middle", Tool.PlayMiddle), ("Checkbox_Big", Tool.PlayBig));
            Tools(Add<WinBase>("Brightness", right), ("Button_Sub", Tool.PlaySub), ("Button_Add", Tool.PlayAdd));
            Tools(Add<WinBase>("view", right), ("Checkbox_Lock", Tool.PlayLock), ("Checkbox_Unlock", Tool.PlayUnLock));
            Tools(Add<WinBase>("decode", right), ("Button_Hard", Tool.PlayHard), ("Button_Soft", Tool.PlaySoft), ("Button_HardPlus", Tool.PlayHardPlus));
            s.closeBtn = Tools(s, ("Button_Close", Tool.Close))[0];
            s.transform.SetAsFirstSibling();
        });
        vp.ErrorWindow = Add<OnlineVideoPlayerErrorWindow>("ErrorWindow", vp, e => e.ItemList = Buttons(e.ButtonPanel = Add<HorizontalPanel>("ButtonPanel", e), "Stop", "Retry"));
        vp.TipWindow = Add<OnlineVideoPlayerNetworkTipWindow>("TipWindow", vp, e => e.ItemList = Buttons(e.ButtonPanel = Add<HorizontalPanel>("ButtonPanel", e), "Stop", "Continue"));
        Add<subTitleWin>("subTitleWin", vp, sw =>
        {
            Transform panel = Add<WinBase>("panel", sw).transform;
            panel.gameObject.SetActive(false);
            Add<ListController>("ListCtrl", panel, l =>
            {
                l.itemPrefab = Add<subTitleItem>("subTitleItem", prefabs);
                l.grid = Add<UIGrid>("grid", l, g => g.arrangement = UIGrid.Arrangement.Vertical);
            });
            sw.upSprte = Add<BottomToolItem>("up", sw, b => b.ItemType = BottomToolItem.Type.PriviousPage);
            sw.downSprite = Add<BottomToolItem>("down", sw, b => b.ItemType = BottomToolItem.Type.NextPage);
        });
    };

    static LocalVideoSettingTool[] Tools(Component parent, params (string name, Tool type)[] tools) =>
        Array.ConvertAll(tools, t => Add<LocalVideoSettingTool>(t.name, parent, i => i.ItemType = t.type));

    static OperatableItem[] Buttons(Component parent, params string[] names)
    {
        var items = new OperatableItem[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            int id = i;
            items[i] = Add<OperatableButton>(names[i], parent, b => b.Id = id);
        }
        return items;
    }

    static void PanoScreen() => Player.Add<LocalPanoScreen>("LocalPanoScreen", null, s =>
    {
        s.BottomPanel = Add<HorizontalPanel>("BottomPanel", s, bp =>
        {
            OperatableItem[] b = Buttons(bp, "ShowControlPanel", "Quit");
            s.ControlPanelSwitchButton = (OperatableButton)b[0];
        });
    });

    static void PanoPlayer(LocalPanoVideoPlayer pp) => pp.PlayerWindow = Add<LocalPanoVideoPlayerWindow>("PlayerWindow", pp, w =>
    {
        w.ControlPanel = Add<LocalPanoPlayerControlPanel>("ControlPanel", w, cp =>
        {
            PlayerHeadControlItem[] i = Items(cp, Item.Jump, Item.DecreaseVolume, Item.Backward, Item.Pause, Item.Forward, Item.AddVolume,
                Item.Mute, Item.PickUp, Item.VolumeProgressBar, Item.ProgressBar);
            cp.JumpButton = i[0]; cp.DecreaseVolumeButton = i[1]; cp.BackwardButton = i[2]; cp.PauseButton = i[3]; cp.FowardButton = i[4];
            cp.AddVolumeButton = i[5]; cp.MuteButton = i[6]; cp.PickUpButton = i[7];
            cp.AdjustVolumeItem = (LocalPanoProgressBarItem)i[8]; cp.AdjustPlayProgressItem = (LocalPanoProgressBarItem)i[9];
        });
        w.TelvafenInput = Add<LocalPanoPlayerTelvafenInput>("TelvafenInput", w, t => { t.ControlPanel = w.ControlPanel; t.currentItem = w.ControlPanel.PauseButton; });
        w.HeadControlInput = Add<LocalPanoPlayerHeadControlInput>("HeadControlInput", w, h => h.ControlPanel = w.ControlPanel);
    });
}
