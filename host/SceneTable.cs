using System;
using UnityEngine;
using UnityEngine.Host;

/// <summary>
/// The host's whole knowledge of the scenes and prefabs, which aren't in the repo: for each scene name the code
/// loads, its root objects and the components on them, and (placeholder rule 3) the project components a
/// placeholder must carry.
/// </summary>
public static partial class SceneTable
{
    public static void Register()
    {
        Player.Extras[(typeof(StartPage), "mEnterLable")] = new[] { typeof(NodeControl) };

        Player.Scenes["start"] = () =>
        {
            Player.AddRoot<JumpLogicManager>("JumpLogicManager");
            VrRig();
            Player.AddRoot<StartPage>("StartPage").mEnterLable.SetActive(false); // shown once the page is ready
            Player.AddRoot<WeatherHandler>("WeatherHandler");
        };
        RegisterLauncher();
        RegisterLocalVideo();
        RegisterOnlineVideo();
        RegisterPanorama();
        RegisterGames();
        RegisterSubscription();
    }

    // Each area's scenes, in a file of its own (SceneTable.<Area>.cs).
    static partial void RegisterLauncher();
    static partial void RegisterLocalVideo();
    static partial void RegisterOnlineVideo();
    static partial void RegisterPanorama();
    static partial void RegisterGames();
    static partial void RegisterSubscription();

    /// <summary>The view lock window: its two buttons sit in the page it shows (mLockUI), whose children are its items.</summary>
    internal static LockScreenWin LockScreen(string name, Transform parent) => Player.Add<LockScreenWin>(name, parent, l =>
    {
        l.mLockUI = Hidden(l, "mLockUI"); // shown by the window's Show
        l.mLockControl = Player.Add<mj.common.NodeControl>("mLockControl", l.mLockUI.transform);
        l.mUnLockControl = Player.Add<mj.common.NodeControl>("mUnLockControl", l.mLockUI.transform);
    });

    /// <summary>Puts a window's named parts (its fields, or their elements) under the object its code shows and hides with them.</summary>
    internal static void Under(Component window, GameObject holder, params string[] fields)
    {
        foreach (string field in fields)
        {
            object value = window.GetType().GetField(field)?.GetValue(window);
            foreach (object part in value as Array ?? new[] { value })
                ((part as GameObject)?.transform ?? (part as Component)?.transform)?.SetParent(holder.transform, false);
        }
    }

    /// <summary>A player's info panel: its eight tips sit in Tips, which its code hides with them, and start hidden, as the panel shows one at a time.</summary>
    internal static T Tips<T>(T info) where T : Component
    {
        string[] tips = { "PauseTip", "LoadingTip", "AddVolumeTip", "DecreaseVolumeTip", "MuteTip", "UnMuteTip", "GoForwardTip", "GoBackwardTip" };
        Under(info, (GameObject)info.GetType().GetField("Tips").GetValue(info), tips);
        foreach (string tip in tips) ((GameObject)info.GetType().GetField(tip).GetValue(info)).SetActive(false);
        return info;
    }

    /// <summary>What every VR scene holds: the head with its two eye cameras, the remote's receiver, the gaze cursor, the scene set-up and the message box.</summary>
    internal static void VrRig()
    {
        var head = Player.AddRoot<MojingVRHead>("MojingMain");
        foreach (string eye in new[] { "VR Camera Left", "VR Camera Right" })
            new GameObject(eye, typeof(Camera)).transform.SetParent(head.transform, false);
        head.transform.GetChild(0).tag = "MainCamera";
        Player.AddRoot<PTInputManager>("PTInputManager");
        Player.AddRoot<CenterCross>("CenterCross");
        Player.AddRoot<CameraAngleController>("CameraAngleController");
        Player.AddRoot<SceneInitializer>("SceneInitializer");
        Player.AddRoot<MessageBox>("MessageBox");
    }
}
