/*
 * Builds the local video scene: a paged list under a title bar, the fly screen, a flat player with
 * its settings, error, tip and subtitle windows, and a panorama player with its screen. Add
 * parents each new component under another and runs a wiring callback on it; the callbacks nest,
 * so a child is wired while its parent's callback is still running. List and subtitle cells share
 * one inactive prefab holder. The neighbour links LeftWin, RightWin, TopWin and BottomWin are what
 * the arrow keys follow, so each helper chains its items in order.
 */
using System;
using System.Collections.Generic;
using ralrarex.localvideo;
using ralrarex.sdk;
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
        // Order matters inside this delegate: FlyScreenWin reads lv._LocalList._TitleWin, so the
        // list is wired before it.
        Player.Scenes["local_video"] = () =>
        {
            VrRig();
            Player.AddRoot<UITipBar>("UITipBar");
            Player.AddRoot<PlayVideoHandle>("PlayVideoHandle");
            Player.AddRoot<LocalVideoQuitMessage>("LocalVideoQuitMessage").Message.SetActive(false); // shown when a player asks
            // Children of an inactive holder are inactive in the hierarchy, so the prefabs run no
            // scripts while grids copy them.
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
                        // The page manager sits below the title bar, so the down key moves from
                        // the title into the grid.
                        list._TitleWin.BottomWin = pm;
                        pm.PageMgr = Add<PageManager>("PageMgr", pm, m =>
                        {
                            m.ToolPanel = Add<HorizontalPanel>("ToolPanel", m);
                            m.PagePanel = Add<PageControllerPanel>("PagePanel", m, p =>
                            {
                                // Four cells a line and eight a page gives two lines per page.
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

    /// <summary>
    /// Shorthand over Player.Add taking the parent as a component; unlike the Player.Add calls with
    /// null, it cannot add a root, as parent.transform needs a non-null parent.
    /// </summary>
    static T Add<T>(string name, Component parent, Action<T> wire = null) where T : Component =>
        Player.Add(name, parent.transform, wire);

    /// <summary>
    /// Chains the five title items left to right; Setting is a SampleMenu holding the Folder and
    /// File items, which stay out of the chain. Back, LocalVideo and Commit are then found again by
    /// child name, which equals type.ToString(), so renaming those enum values breaks the lookups.
    /// </summary>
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
            // Example: Back.RightWin is LocalVideo and LocalVideo.LeftWin is Back; Back has no
            // left neighbour and Setting no right one.
            if (prev != null) { prev.RightWin = item; item.LeftWin = prev; }
            prev = item;
        }
        t._BackWin = t.transform.Find("Back").GetComponent<WinBase>();
        t._LocalWin = t.transform.Find("LocalVideo").GetComponent<WinBase>();
        t._CommitBtn = t.transform.Find("Commit").GetComponent<SampleBtn>();
    }

    /// <summary>
    /// One item per type, in argument order, chained left to right; the two progress-bar types are
    /// made as LocalPanoProgressBarItem, so callers may cast those entries, and result indices
    /// match argument indices.
    /// </summary>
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
        // Captured so the PlayerSetting callback below can hand the window to s.m_pVideoPlayer; it
        // is assigned while the VideoPlayer is wired, which comes first.
        VideoPlayerWindow window = null;
        vp.m_VideoPlayer = Add<VideoPlayerManager>("VideoPlayer", vp, m => m.m_PlayerWindow = window = Add<VideoPlayerWindow>("PlayerWindow", m, w =>
        {
            w.HeadController = CenterCross.Instance;
            w.HeadControlPanel = Add<HeadControlPlayerControlPanel>("HeadControlPanel", w, hp =>
            {
                hp.InfoPanel = Tips(Add<PlayerInfoPanelBase>("InfoPanel", hp, i => i.PlayerControlPanel = hp));
                Items(hp, Item.Backward, Item.Pause, Item.Forward, Item.DecreaseVolume, Item.AddVolume, Item.Mute, Item.Settings, Item.Cancel, Item.Jump);
            });
            w.TelvafenControlPanel = Add<TelvafenPlayerControlPanel>("TelvafenControlPanel", w, tp =>
            {
                tp.InfoPanel = Tips(Add<TelvafenPlayerInfoPanel>("InfoPanel", tp, i => i.PlayerControlPanel = tp));
                PlayerHeadControlItem[] row = Items(tp, Item.Jump, Item.DecreaseVolume, Item.Backward, Item.Pause, Item.Forward, Item.AddVolume);
                // Indices follow Items' argument order: row[0] is Jump, which gets no named field;
                // Pause is also the starting current item, so the remote's focus begins on it.
                tp.DecreaseVolumeButton = row[1]; tp.BackwardButton = row[2]; tp.PauseButton = tp.currentItem = row[3];
                tp.FowardButton = row[4]; tp.AddVolumeButton = row[5];
            });
            Transform media = new GameObject("Player").transform;
            media.SetParent(w.transform, false);
            // Entries keep their positions, with index 2 null, so the hard-plus controller stays
            // at index 3; all three controllers share the Player holder.
            w.listMediaController = new List<IMediaController>
            {
                Player.Add<SoftMediaController>("SoftMedia", media), Player.Add<HardMediaController>("HardMedia", media),
                null, Player.Add<HardPlusMediaController>("HardPlusMedia", media),
            };
        }));
        vp.PlayerSetting = Add<VideoPlayerSetting>("PlayerSetting", vp, s =>
        {
            s.m_pVideoPlayer = window;
            // Two columns: the left one's buttons top to bottom; the right one's rows (3D: subtitle and font size,
            // brightness, view, decoder) top to bottom, each row's buttons left to right.
            WinBase content = Add<WinBase>("content", s), left = Add<WinBase>("left", content), right = Add<WinBase>("right", content);
            WinBase d3 = Add<WinBase>("3d", right), subtitle = Add<WinBase>("Subtitle", d3), font = Add<WinBase>("font", d3);
            WinBase brightness = Add<WinBase>("Brightness", right), view = Add<WinBase>("view", right), decode = Add<WinBase>("decode", right);
            // Link(false) chains top to bottom and Link(true) left to right; here Theatre's
            // BottomWin is Mode and Mode's TopWin is Theatre.
            Link(false, Tools(left, ("Button_Theatre", Tool.Theatre), ("Button_Mode", Tool.PlayMode), ("Button_Rotation", Tool.Rotation)));
            Tools(subtitle, ("Button_Subtitle", Tool.PlaySubtitle));
            Link(true, Tools(font, ("Checkbox_Small", Tool.PlaySmall), ("Checkbox_Middle", Tool.PlayMiddle), ("Checkbox_Big", Tool.PlayBig)));
            Link(true, Tools(brightness, ("Button_Sub", Tool.PlaySub), ("Button_Add", Tool.PlayAdd)));
            Link(true, Tools(view, ("Checkbox_Lock", Tool.PlayLock), ("Checkbox_Unlock", Tool.PlayUnLock)));
            Link(true, Tools(decode, ("Button_Hard", Tool.PlayHard), ("Button_Soft", Tool.PlaySoft), ("Button_HardPlus", Tool.PlayHardPlus)));
            // The groups are then linked as containers: subtitle above font, the 3D block above
            // brightness, view and decode, and the left column beside the right.
            Link(false, subtitle, font);
            Link(false, d3, brightness, view, decode);
            Link(true, left, right);
            s.closeBtn = Tools(s, ("Button_Close", Tool.Close))[0];
            // Moved first among the player's children; as the fly screen's title bar shows,
            // sibling order decides which window takes the keys first.
            s.transform.SetAsFirstSibling();
        });
        // The two windows take the remote's keys from the player's WinBase tree through the bridge beside them.
        vp.ErrorWindow = Add<OnlineVideoPlayerErrorWindow>("ErrorWindow", vp, e =>
        {
            // Buttons numbers by position, so Stop is Id 0 and Retry Id 1; the tip window below
            // has Stop 0 and Continue 1.
            e.ItemList = Buttons(e.ButtonPanel = Add<HorizontalPanel>("ButtonPanel", e), "Stop", "Retry");
            e.gameObject.AddComponent<WinBaseToOperatableWindow>();
        });
        vp.TipWindow = Add<OnlineVideoPlayerNetworkTipWindow>("TipWindow", vp, e =>
        {
            e.ItemList = Buttons(e.ButtonPanel = Add<HorizontalPanel>("ButtonPanel", e), "Stop", "Continue");
            e.gameObject.AddComponent<WinBaseToOperatableWindow>();
        });
        Add<subTitleWin>("subTitleWin", vp, sw =>
        {
            Transform panel = Add<WinBase>("panel", sw).transform;
            panel.gameObject.SetActive(false);
            // Subtitle rows are copies of a prefab under the inactive holder, stacked vertically
            // inside a panel that starts hidden.
            Add<ListController>("ListCtrl", panel, l =>
            {
                l.itemPrefab = Add<subTitleItem>("subTitleItem", prefabs);
                l.grid = Add<UIGrid>("grid", l, g => g.arrangement = UIGrid.Arrangement.Vertical);
            });
            sw.upSprte = Add<BottomToolItem>("up", sw, b => b.ItemType = BottomToolItem.Type.PriviousPage);
            sw.downSprite = Add<BottomToolItem>("down", sw, b => b.ItemType = BottomToolItem.Type.NextPage);
        });
    };

    /// <summary>Links neighbours for the arrow keys, as their layout has them: left to right in a row, else top to bottom.</summary>
    static void Link(bool row, params WinBase[] wins)
    {
        // Links each pair of neighbours both ways; with fewer than two windows nothing changes.
        // For A, B, C in a row: A.RightWin is B, B.LeftWin is A, B.RightWin is C, C.LeftWin is B;
        // the ends keep their outer links.
        for (int i = 1; i < wins.Length; i++)
            if (row) (wins[i - 1].RightWin, wins[i].LeftWin) = (wins[i], wins[i - 1]);
            else (wins[i - 1].BottomWin, wins[i].TopWin) = (wins[i], wins[i - 1]);
    }

    /// <summary>
    /// One setting tool per name and type pair, in order, which s.closeBtn's index 0 relies on.
    /// </summary>
    static LocalVideoSettingTool[] Tools(Component parent, params (string name, Tool type)[] tools) =>
        Array.ConvertAll(tools, t => Add<LocalVideoSettingTool>(t.name, parent, i => i.ItemType = t.type));

    static OperatableItem[] Buttons(Component parent, params string[] names)
    {
        var items = new OperatableItem[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // The copy gives each callback its own index; the loop variable itself would be shared
            // by all of them.
            int id = i;
            items[i] = Add<OperatableButton>(names[i], parent, b => b.Id = id);
        }
        return items;
    }

    /// <summary>The panorama player's screens, hidden until a panorama plays, and its bottom panel.</summary>
    static void PanoScreen()
    {
        LocalPanoScreen screen = Player.Add<LocalPanoScreen>("LocalPanoScreen", null, s =>
        {
            s.BottomPanel = Add<HorizontalPanel>("BottomPanel", s, bp =>
            {
                OperatableItem[] b = Buttons(bp, "ShowControlPanel", "Quit");
                s.ControlPanelSwitchButton = (OperatableButton)b[0];
            });
        });
        // LocalPanoScreen must hold all three sphere screens once added; they start inactive until
        // a panorama plays.
        foreach (BFScreenSphereInside sphere in new[] { screen.TwoDScreen, screen.ThreeDLeftScreen, screen.ThreeDRightScreen }) sphere.gameObject.SetActive(false);
    }

    static void PanoPlayer(LocalPanoVideoPlayer pp) => pp.PlayerWindow = Add<LocalPanoVideoPlayerWindow>("PlayerWindow", pp, w =>
    {
        w.ControlPanel = Add<LocalPanoPlayerControlPanel>("ControlPanel", w, cp =>
        {
            // Ten items; the fields below are taken by these indices, and only i[8] and i[9] can
            // be cast, as Items made just those two as progress bars.
            PlayerHeadControlItem[] i = Items(cp, Item.Jump, Item.DecreaseVolume, Item.Backward, Item.Pause, Item.Forward, Item.AddVolume,
                Item.Mute, Item.PickUp, Item.VolumeProgressBar, Item.ProgressBar);
            cp.JumpButton = i[0]; cp.DecreaseVolumeButton = i[1]; cp.BackwardButton = i[2]; cp.PauseButton = i[3]; cp.FowardButton = i[4];
            cp.AddVolumeButton = i[5]; cp.MuteButton = i[6]; cp.PickUpButton = i[7];
            cp.AdjustVolumeItem = (LocalPanoProgressBarItem)i[8]; cp.AdjustPlayProgressItem = (LocalPanoProgressBarItem)i[9];
        });
        // Both inputs drive the same control panel; the remote's focus starts on Pause.
        w.TelvafenInput = Add<LocalPanoPlayerTelvafenInput>("TelvafenInput", w, t => { t.ControlPanel = w.ControlPanel; t.currentItem = w.ControlPanel.PauseButton; });
        w.HeadControlInput = Add<LocalPanoPlayerHeadControlInput>("HeadControlInput", w, h => h.ControlPanel = w.ControlPanel);
    });
}
