/*
 * Registers two scenes with the host player, the launcher home and the peep camera. Before either
 * scene is built, Player.Extras entries name extra components to put on named children of given
 * types, so those children carry them when the scene code reaches for them. Each scene delegate
 * builds the VR rig first, then its roots, and wires the references a scene file would otherwise
 * hold.
 */
using UnityEngine;
using UnityEngine.Host;

public static partial class SceneTable
{
    /// <summary>The launcher home and the peep camera.</summary>
    static partial void RegisterLauncher()
    {
        // Keyed by a component type and a child path under it; Page below reads the tile prefab's
        // NodeControl with GetComponent, so this entry has to be in place when the launcher scene
        // runs.
        Player.Extras[(typeof(LauncherPage), "LancherItemPerfeb")] = new[] { typeof(NodeControl) };
        Player.Extras[(typeof(LauncherPage), "LancherItemPerfeb/Texture")] = new[] { typeof(OnlinePicture) };
        Player.Extras[(typeof(PeepManager), "mBackPanel")] = new[] { typeof(PeepButton) };

        Player.Scenes["launcher"] = () =>
        {
            VrRig();
            Player.AddRoot<launcherMgr>("launcherMgr");
            Player.AddRoot<UITipBar>("UITipBar");
            Player.AddRoot<StateBarMgr>("StateBarMgr");
            LockScreen("LockScreenWin", null);
            Player.AddRoot<TipsPanel>("TipsPanel");
            // The view being recentred holds the item whose selection starts it.
            Player.Add<AdjustmentView>("AdjustmentView", null, a =>
            {
                a.m_AdjustObject = Panel("m_AdjustObject", a.transform);
                a.m_AdjustItems = new OperatableItem[] { Player.Add<OperatableButton>("AdjustItem", a.m_AdjustObject.transform) };
            });
            // The three page containers are the pages themselves.
            Player.Add<LauncherContainer>("LauncherContainer", null, c =>
            {
                (c.LeftPage, c.MidPage, c.RightPage) = (Page(c, "LeftPage"), Page(c, "MidPage"), Page(c, "RightPage"));
                (c.mLeftTf, c.mMidTf, c.mRightTf) = (c.LeftPage.transform, c.MidPage.transform, c.RightPage.transform);
            });
        };

        // A page of tiles: its tile prefab's focus frame (select) shows only on the focused tile.
        static LauncherPage Page(LauncherContainer c, string name)
        {
            var page = Player.Add<LauncherPage>(name, c.transform);
            var tile = page.LancherItemPerfeb.GetComponent<NodeControl>();
            // The tile's own focus frame is destroyed and replaced by the prefab's child named
            // select, which starts hidden.
            Object.DestroyImmediate(tile.m_selectSprite);
            tile.m_selectSprite = page.LancherItemPerfeb.transform.Find("select").gameObject;
            tile.m_selectSprite.SetActive(false);
            return page;
        }

        Player.Scenes["PeepCamera"] = () =>
        {
            VrRig();
            // The rig built by VrRig must hold this head object; its first two children are taken
            // as the left and right cameras, so their order decides which eye each camera serves.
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
