/*
 * Builds the online players under the given parent and returns the manager and the settings
 * window. The Theatres array is reused in order for the screen slots, the window's theatre
 * textures, the mode button's children and the switch items, whose index becomes both Id and
 * theatre type. The player window gets two gaze panels of typed items and two remote panels whose
 * classes are found by name through reflection. The settings panels are chained with NextPanel and
 * PreviousPanel, then the window is hidden.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ralrarex.localvideo;
using ralrarex.sdk;
using ralrarex.onlinevideo;
using UnityEngine;
using UnityEngine.Host;
using Item = OLPlayerControlItemType;

public static partial class SceneTable
{
    /// <summary>
    /// Position matters: index i becomes a theatre Id and is cast to OLTheaterModeType, so
    /// reordering this array changes which theatre each item selects.
    /// </summary>
    static readonly string[] Theatres = { "Theater", "None", "Forest", "Moon", "Plants" };

    /// <summary>
    /// The online players under PlayerWindows: the theatres with a slot for the screen, the player window with its
    /// decoders and its four control panels (remote or gaze, on demand or live), the settings overlay and the manager.
    /// </summary>
    static (OnlineVideoPlayerWindow, OnlineVideoPlayerSettingsWindow) OnlinePlayers(Transform players)
    {
        // The rig built earlier must hold an object of this name; Find returns null otherwise and
        // reading its transform throws.
        Player.Add<OLPlayerSceneManager>("SceneRig", players, r => r.VRHeadTrans = GameObject.Find("MojingMain").transform);
        Transform theatres = Holder("Theatres", players).transform;
        Transform screen = Holder("VideoScreen", players).transform;
        // Each theatre holder gets one child named Screen, and slots[i] is theatre i's screen
        // parent; slots[2], for example, sits under Forest.
        Transform[] slots = Theatres.Select(t => Holder("Screen", Holder(t, theatres).transform).transform).ToArray();
        Player.Add<OnlineVideoUIVideoPlayerManager>("OnlineVideoUIVideoPlayerManager", null, m => { m.VideoScreen = screen; m.TheatreScreenParents = slots; });

        var window = Player.Add<OLVideoPlayerWindow>("PlayerWindow", players, w =>
        {
            w.HeadController = CenterCross.Instance;
            w.m_TheatreTextures = Theatres.Select(t => new Texture2D(1, 1) { name = t }).ToArray();
            w.HeadControlPanel = Player.Add<OLPlayerHeadControlPanel>("HeadControlPanel", w.transform, p =>
            {
                var info = InfoPanel<OLHeadControlInfoPanel>(p);
                // ControlItems sets each Id to its position and the drag bar is appended last, so
                // ItemList[1] is Backward and ItemList[3] is Forward, whose colliders the info
                // panel takes as its back and next set buttons.
                p.ItemList = ControlItems(p, Item.Cancel, Item.Backward, Item.Pause, Item.Forward, Item.DecreaseVolume, Item.AddVolume,
                    Item.Mute, Item.Settings, Item.Guide, Item.AdjustView, Item.LockView, Item.ShowToolbar, Item.HideToolbar, Item.HidePanel)
                    .Append(Player.Add<OLPlayerProgressDragItem>("ProgressBar", p.transform, b =>
                    {
                        b.PlayerControlPanel = p;
                        b.HeadController = CenterCross.Instance;
                        b.gameObject.AddComponent<UISprite>().width = 800;
                    })).ToArray();
                info.m_BackSetButton = p.ItemList[1].GetComponent<BoxCollider>();
                info.m_NextSetButton = p.ItemList[3].GetComponent<BoxCollider>();
            });
            w.LiveHeadControlPanel = Player.Add<OLLiveHeadControlPanel>("LiveHeadControlPanel", w.transform, p =>
            {
                InfoPanel<OLLiveHeadControlInfoPanel>(p);
                p.ItemList = ControlItems(p, Item.Cancel, Item.RefreshPlay, Item.DecreaseVolume, Item.AddVolume, Item.Mute, Item.Settings,
                    Item.Guide, Item.AdjustView, Item.LockView, Item.ShowToolbar, Item.HideToolbar, Item.HidePanel);
            });
            // The first string is the class name looked up by reflection, the second the object's
            // name in the scene.
            w.TelvafenControlPanel = RemotePanel<OLTelvafenControlInfoPanel>("OLTelvafenPlayerControlPanel", "TelvafenControlPanel", w);
            w.LiveTelvafenControlPanel = RemotePanel<OLLIveTelvafenInfoPanel>("OLLiveZeemotControlPanel", "LiveTelvafenControlPanel", w);
            Transform media = Holder("Player", w.transform).transform;
            // Same four-slot layout as the flat player: index 2 null, hard-plus at 3.
            w.listMediaController = new List<IMediaController>
            {
                Player.Add<SoftMediaController>("SoftMedia", media), Player.Add<HardMediaController>("HardMedia", media),
                null, Player.Add<HardPlusMediaController>("HardPlusMedia", media),
            };
        });

        var settings = Player.Add<OnlineVideoPlayerSettingsWindow>("PlayerSettingsWindow", players, s =>
        {
            s.PlayerWindow = window;
            s.TopPanel = Player.Add<HorizontalPanel>("TopPanel", s.transform, p =>
            {
                // Choice sets each Id; here Mode is 0, Previous 1, Next 2, and the mode button
                // holds one child per theatre in Theatres order.
                s.ModeButton = Choice<OperatableItem>(p, "ModeButton", 0);
                s.m_ThreatreModes = Theatres.Select(t => Holder(t, s.ModeButton.transform)).ToArray();
                s.PreviousButton = Choice<OperatableButton>(p, "PreviousButton", 1);
                s.NextButton = Choice<OperatableButton>(p, "NextButton", 2);
            });
            s.QualityPanel = Player.Add<HorizontalPanel>("QualityPanel", s.transform, p =>
            {
                s.QualityTable = p.gameObject.AddComponent<UITable>();
                // Quality Ids run 0 to 3, from 240 up to 1080.
                s.LowQualityButton = Choice<OperatableItem>(p, "240", 0);
                s.NormalQualityButton = Choice<OperatableItem>(p, "480", 1);
                s.HightQualityButton = Choice<OperatableItem>(p, "720", 2);
                s.SuperQualityButton = Choice<OperatableItem>(p, "1080", 3);
            });
            s.BrightnessPanel = Player.Add<HorizontalPanel>("BrightnessPanel", s.transform, p =>
            {
                s.DecreaseBrightnessButton = Choice<OperatableButton>(p, "DecreaseBrightnessButton", 1);
                s.IncreaseBrightnessButton = Choice<OperatableButton>(p, "IncreaseBrightnessButton", 2);
            });
            s.ViewPanel = Player.Add<HorizontalPanel>("ViewPanel", s.transform, p =>
            {
                s.RefreshButton = Choice<OperatableItem>(p, "RefreshButton", 0);
                s.LockViewButton = Choice<OLOperatableItem>(p, "LockViewButton", 1);
                s.UnlockViewButton = Choice<OLOperatableItem>(p, "UnlockViewButton", 2);
            });
            var theatre = Player.Add<HorizontalPanel>("TheatrePanel", s.transform);
            // Each switch item's Id and theatre type both come from its index; Forest, for
            // example, is Id 2 and theatre type 2.
            s.m_TheatrePanelAndItems = new OnlineVideoPlayerSettingsWindow.PanelAndItems
            {
                m_OP = theatre,
                m_OIs = Theatres.Select((t, i) => Player.Add<OnlineVideoSwitchCinemaItem>(t, theatre.transform, c => { c.Id = i; c.m_TheatreType = (OLTheaterModeType)i; })).ToArray(),
            };
            // Next runs Top, Quality, Brightness, View; Previous is set only from Quality to Top
            // and from View to Brightness.
            s.TopPanel.NextPanel = s.QualityPanel;
            s.QualityPanel.PreviousPanel = s.TopPanel;
            s.QualityPanel.NextPanel = s.BrightnessPanel;
            s.BrightnessPanel.NextPanel = s.ViewPanel;
            s.ViewPanel.PreviousPanel = s.BrightnessPanel;
            // Four empty holders, one per pairing of remote or gaze with on-demand or live.
            Player.Add<OnlineVideoUITableManager>("Layouts", s.transform, m =>
                m.Tables = new[] { "RemoteVideo", "HeadVideo", "RemoteLive", "HeadLive" }.Select(n => Holder(n, m.transform)).ToArray());
        });
        // The settings window starts hidden; the manager gets both it and the player window.
        settings.gameObject.SetActive(false);
        var manager = Player.Add<OnlineVideoPlayerWindow>("PlayerManager", players, p => { p.SettingsWindow = settings; p.PlayerWindow = window; });
        return (manager, settings);
    }

    /// <summary>
    /// Adds an item of type T under the panel, its Id the number given.
    /// </summary>
    static T Choice<T>(Component panel, string name, int id) where T : OperatableItem => Player.Add<T>(name, panel.transform, i => i.Id = id);

    /// <summary>The gaze panel's buttons, each named after the action it does.</summary>
    static OperatableItem[] ControlItems(Component panel, params Item[] types) =>
        types.Select((t, i) => (OperatableItem)Player.Add<OLPlayerControlItem>(t.ToString(), panel.transform, c => { c.Type = t; c.Id = i; })).ToArray();

    /// <summary>A remote's control panel: its classes are internal to the scripts, so the host names them as Unity would, by name.</summary>
    static OLPlayerControlPanelBase RemotePanel<TInfo>(string type, string name, Component parent) where TInfo : OLPlayerInfoPanelBase =>
        (OLPlayerControlPanelBase)typeof(SceneTable).GetMethod(nameof(ControlPanelOf), BindingFlags.NonPublic | BindingFlags.Static)
            .MakeGenericMethod(typeof(OLPlayerControlPanelBase).Assembly.GetType("ralrarex.onlinevideo." + type), typeof(TInfo))
            .Invoke(null, new object[] { name, parent.transform });

    /// <summary>
    /// Generic target of RemotePanel's reflection, with TPanel the type found by name and TInfo its
    /// info panel; GetType returns null for an unknown name, and MakeGenericMethod then throws.
    /// </summary>
    static TPanel ControlPanelOf<TPanel, TInfo>(string name, Transform parent) where TPanel : OLPlayerControlPanelBase where TInfo : OLPlayerInfoPanelBase =>
        Player.Add<TPanel>(name, parent, p => InfoPanel<TInfo>(p));

    /// <summary>A control panel's info panel, its name label as wide as the screen's.</summary>
    static T InfoPanel<T>(OLPlayerControlPanelBase panel) where T : OLPlayerInfoPanelBase => (T)(panel.InfoPanel = Tips(Player.Add<T>("InfoPanel", panel.transform, i =>
    {
        // The result of Tips is stored on the panel and cast back to T, which holds when Tips
        // returns the object it was given.
        i.PlayerControlPanel = panel;
        i.NameLabel = Player.Add<UILabel>("NameLabel", i.transform, l => l.width = 1200);
    })));
}
