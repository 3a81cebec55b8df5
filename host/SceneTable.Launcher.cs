using UnityEngine;
using UnityEngine.Host;

public static partial class SceneTable
{
    /// <summary>The launcher home and the peep camera.</summary>
    static partial void RegisterLauncher()
    {
        Player.Extras[(typeof(LauncherPage), "LancherItemPerfeb")] = new[] { typeof(NodeControl) };
        Player.Extras[(typeof(LauncherPage), "LancherItemPerfeb/Texture")] = new[] { typeof(OnlinePicture) };
        Player.Extras[(typeof(PeepManager), "mBackPanel")] = new[] { typeof(PeepButton) };

        Player.Scenes["launcher"] = () =>
        {
            VrRig();
            Player.AddRoot<launcherMgr>("launcherMgr");
            Player.AddRoot<UITipBar>("UITipBar");
            Player.AddRoot<StateBarMgr>("StateBarMgr");
            Player.AddRoot<LockScreenWin>("LockScreenWin");
            Player.AddRoot<TipsPanel>("TipsPanel");
            Player.AddRoot<AdjustmentView>("AdjustmentView");
            Player.AddRoot<LauncherContainer>("LauncherContainer");
        };

        Player.Scenes["PeepCamera"] = () =>
        {
            VrRig();
            Transform head = Object.FindObjectOfType<MojingVRHead>().transform;
            var ui = Player.AddRoot<UIRoot>("UI Root(3d)");
            Player.Add<PeepManager>("PeepManager", ui.transform, peep =>
            {
                peep.leftVR = head.GetChild(0).GetComponent<Camera>();
                peep.rightVR = head.GetChild(1).GetComponent<Camera>();
                peep.mHeadControl = CenterCross.Instance;
            });
        };
    }
}
