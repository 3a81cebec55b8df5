using System;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoImage;
using ralrarex.Panorama.QJ.PanoRoaming;
using UnityEngine;
using UnityEngine.Host;

/// <summary>
/// The panorama viewer scenes, loaded by the names ParsePanoramaParameter.SenceName gives: the pictures, the
/// roaming and the videos, each with the VR rig, the scene's helpers and its manager.
/// </summary>
public static partial class SceneTable
{
    static void RegisterPanoramaViewers()
    {
        Player.Scenes["PanoImage"] = Player.Scenes["Pano3DImage"] = () =>
        {
            ViewerRig();
            Player.AddRoot<ImageDownLoad>("ImageDownLoad");
            Player.AddRoot<PanoImageSceneManager>("PanoImageSceneManager");
        };
        Player.Scenes["PanoRoaming"] = () =>
        {
            ViewerRig();
            Player.AddRoot<AssetsSetting>("AssetsSetting");
            Player.AddRoot<PanoRoamingSceneManager>("PanoRoamingSceneManager");
        };
    }

    /// <summary>
    /// What every viewer holds: the VR rig with its head under MojingMain (which SceneCtrl.SetViewAngle turns), the
    /// scene's Escape key and clean-up, and the remote's back key.
    /// </summary>
    static GameObject ViewerRig()
    {
        VrRig();
        MojingVRHead head = UnityEngine.Object.FindObjectOfType<MojingVRHead>();
        head.name = "MojingVRHead";
        head.transform.SetParent(new GameObject("MojingMain").transform, false);
        Player.Add<SceneEvent>("SceneEvent", null, e => e.mMojingVRHead = head);
        Player.AddRoot<ListenKeyBack>("ListenKeyBack");
        return head.gameObject;
    }
}
