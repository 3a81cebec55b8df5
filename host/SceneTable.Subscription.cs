/*
 * Registers the subscription scene. Its builder adds the shared roots and a hidden cell prefab,
 * then wires the manager's windows through the Add helper, which takes the parent component.
 * DetailWindow and DetailParts build the three media detail windows the same way, reaching their
 * fields through dynamic because only OperatableWindow is known at compile time. DYPlayer fills
 * the player window with its two control panels and its media controllers.
 */
using ralrarex.localvideo;
using ralrarex.sdk;
using UnityEngine;
using UnityEngine.Host;
using Item = DYPlayerHeadControlItemType;

public static partial class SceneTable
{
    /// <summary>
    /// The subscription scene: the Android bridge, the HTTP client and the window manager with its windows (the album
    /// list with its title bar, the detail windows, the player), wired as the scene would.
    /// </summary>
    static partial void RegisterSubscription()
    {
        Player.Scenes["Subscription"] = () =>
        {
            VrRig();
            Player.AddRoot<UITipBar>("UITipBar");
            Player.AddRoot<DYAndroidInterface>("DYAndroidInterface");
            Player.AddRoot<HttpNetwork>("HttpNetwork");
            // The cell's four badge flags are switched off on the prefab itself, so its copies
            // start without them.
            DYTableItem cell = Prefab<DYTableItem>().GetComponent<DYTableItem>();
            foreach (GameObject flag in new[] { cell.HdFlag, cell.H3DFlag, cell.PanoVideoFlag, cell.NewFlag }) flag.SetActive(false);
            Player.Add<DYManager>("DYManager", null, m =>
            {
                m.LockScreenWindow = LockScreen("LockScreenWindow", m.transform);
                m.mHeadControl = CenterCross.Instance;
                m.BusyFlag = new GameObject("BusyFlag");
                m.BusyFlag.transform.SetParent(m.transform, false);
                m.BusyFlag.SetActive(false);
                Add<DYWin>("DYWin", m, w =>
                {
                    w.titlePanel = Add<DYTitlePanel>("titlePanel", w, t => t.mDefaultItem = Add<DYTitleItem>("订阅", t));
                    // One page controller is stored on both the content panel and the window, and
                    // the title panel's NextPanel points to it once both exist.
                    w.dyContentPanel = Add<DYContentPanel>("dyContentPanel", w, c => c.pageControllerPanel = w.pageControllerPanel =
                        Add<PageControllerPanel>("pageControllerPanel", c, p =>
                        {
                            p.ItemPrefab = cell.gameObject;
                            p.grid = Add<UIScrollGrid>("grid", p, g => { g.maxPerLine = 4; g.PageShowNum = 8; });
                        }));
                    w.titlePanel.NextPanel = w.pageControllerPanel;
                });
                DetailWindow<DYLocalVideoDetailWin>(m);
                DetailWindow<DYPanoramaVideoDetailWin>(m);
                DetailWindow<DYOnlineVideoDetailWin>(m);
                // The game detail window is added bare, without DetailParts.
                Add<DYGameDetailWin>("DYGameDetailWin", m);
                Add<DYVideoWin>("DYVideoWin", m, v =>
                {
                    v.HeadCtrl = CenterCross.Instance;
                    v.videoPlayerManager = Add<DYVideoPlayerManager>("videoPlayerManager", v, pm => pm.m_PlayerWindow = v.videoPlayerWindow =
                        Add<DYVideoPlayerWindow>("PlayerWindow", pm, DYPlayer));
                    // The player window starts hidden; its two control panels, filled in by
                    // DYPlayer, are also handed to the video window.
                    v.videoPlayerWindow.gameObject.SetActive(false);
                    v.HeadControlPanel = v.videoPlayerWindow.HeadControlPanel;
                    v.TelvafenControlPanel = v.videoPlayerWindow.TelvafenControlPanel;
                });
            });
        };
    }

    /// <summary>
    /// A detail window: its action button in the button panel (which takes the focus before the reply), a back item in
    /// the tool panel, five rating stars; what a reply fills sits in the panel shown with it.
    /// </summary>
    static void DetailWindow<T>(Component manager) where T : OperatableWindow
    {
        T window = Add<T>(typeof(T).Name, manager, DetailParts);
        // Because window is used as dynamic, NormalPanel is resolved at run time; a detail window
        // type without it would throw a RuntimeBinderException here rather than fail to compile.
        Under(window, ((dynamic)window).NormalPanel, "TitleLabel", "TypeLabel", "HdFlag", "H3DFlagLable", "RateObject", "RateLabel", "Stars",
            "TimeObject", "StartTimeLabel", "EndTimeLabel", "DescriptionLabel", "DownloadTitleLabel", "DownloadLabel", "OnlinePicture");
    }

    static void DetailParts(OperatableWindow d)
    {
        dynamic w = d;
        w.ButtonPanel = Add<HorizontalPanel>("ButtonPanel", d);
        w.DetailButton = Add<DYDetailButton>("DetailButton", w.ButtonPanel);
        w.ToolPanel = Add<HorizontalPanel>("ToolPanel", d);
        Buttons(w.ToolPanel, "Back");
        // Unlike in the panorama detail window, these five stars sit directly under the window,
        // not under a RateObject.
        var stars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            stars[i] = new GameObject("Star" + i);
            stars[i].transform.SetParent(d.transform, false);
        }
        w.Stars = stars;
    }

    static void DYPlayer(DYVideoPlayerWindow w)
    {
        w.HeadController = CenterCross.Instance;
        w.HeadControlPanel = Add<DYHeadControlPlayerControlPanel>("HeadControlPanel", w, hp =>
        {
            hp.InfoPanel = Tips(Add<DYHeadControlInfoPanel>("InfoPanel", hp));
            // Nine head-control items in this order, each named after its type; ConvertAll turns
            // them into the OperatableItem array the panel holds.
            Item[] types = { Item.Backward, Item.Pause, Item.Forward, Item.DecreaseVolume, Item.AddVolume, Item.Mute, Item.Settings, Item.Cancel, Item.HidePanel };
            hp.ItemList = System.Array.ConvertAll(types, t => (OperatableItem)Add<DYPlayerHeadControlItem>(t.ToString(), hp, i => i.Type = t));
        });
        w.TelvafenControlPanel = Add<DYTelvafenPlayerControlPanel>("TelvafenControlPanel", w, tp => tp.InfoPanel = Tips(Add<DYTelvafenPlayerInfoPanel>("InfoPanel", tp)));
        // Both media controllers share one child named Player under the window.
        Transform media = new GameObject("Player").transform;
        media.SetParent(w.transform, false);
        Player.Add<SoftMediaController>("SoftMedia", media);
        Player.Add<HardMediaController>("HardMedia", media);
    }
}
