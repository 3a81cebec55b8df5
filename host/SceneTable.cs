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
            Player.AddRoot<StartPage>("StartPage");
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
