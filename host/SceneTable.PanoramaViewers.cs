using System;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoImage;
using ralrarex.Panorama.QJ.PanoRoaming;
using ralrarex.Panorama.QJ.PanoVideo.Controller;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online.GazeController;
using ralrarex.Panorama.QJ.PanoVideo.Pano3DVideo_360;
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
        Player.Scenes["Pano2DVideo"] = () =>
        {
            GameObject head = VideoRig();
            Player.Add<Pano2DVideoSceneManager>("Pano2DVideoSceneManager", null, m =>
            {
                (m.MojingMain, m.VRhead) = (head.transform.parent.gameObject, head);
                m.VirtualKey = BackKey(m.transform);
                m.ppL = PlayPause(m.transform, out m.m_PlayPause);
                m.VirtualKey.SetActive(false); // the gaze back key: shown under head control (m_PlayPause is found at Start)
            });
        };
        // The local 3D viewer; a 180 video plays in it too.
        Player.Scenes["Pano3DVideo_360"] = Player.Scenes["Pano3DVideo_180"] = () =>
        {
            GameObject head = VideoRig();
            Player.Add<Pano3DVideo_360SceneManager>("Pano3DVideo_360SceneManager", null, m =>
            {
                (m.MojingMain, m.VRhead) = (head.transform.parent.gameObject, head);
                m.VirtualKey = BackKey(m.transform);
                m.ppL = PlayPause(m.transform, out m.m_PlayPause);
                m.VirtualKey.SetActive(false); // the gaze back key: shown under head control (m_PlayPause is found at Start)
                // The definition menu: its toggle slides the menu up, then the three choices.
                m.m_ToggleKey = Panel("m_ToggleKey", m.transform);
                Transform menu = Panel("Toggle", m.m_ToggleKey.transform).transform;
                foreach (string key in new[] { "Toggle", "Puqing", "Biaoqing", "Gaoqing" })
                    Player.Add<BoxCollider>("Btn_" + key, menu).tag = "Definition_" + key;
            });
        };
        // The online and live viewer, which the online 3D scenes share.
        Player.Scenes["Pano2DVideo_Online"] = Player.Scenes["Pano3DVideo_180_Online"] = Player.Scenes["Pano3DVideo_360_Online"] = () =>
        {
            GameObject head = VideoRig();
            Player.AddRoot<VKeyBackCommander>("VKeyBackCommander");
            var prefabs = new GameObject("Prefabs");
            prefabs.SetActive(false);
            GameObject resolution = ResolutionPrefab(prefabs.transform);
            GameObject error = Player.Add<NetworkErrorPlCMD>("NetworkError", prefabs.transform, e =>
            {
                e.btn_Load = Gazed<NetworkLoadLogic>("btn_Load", e.transform).GetComponent<UIButton>();
                e.btn_Bakc = Gazed<NetworkBackLogic>("btn_Bakc", e.transform).GetComponent<UIButton>();
            }).gameObject;
            Player.Add<Pano2DVideo_OnlineSceneManager>("Pano2DVideo_OnlineSceneManager", null, m =>
            {
                (m.MojingMain, m.VRhead, m.m_MojingVrHead) = (head.transform.parent.gameObject, head, head);
                (m.m_PreResolutionGO, m.Prefab_NetworkError) = (resolution, error);
                m.m_VirtualKey = BackKey(m.transform);
                m.ppL = PlayPause(m.transform, out m.m_PlayPause);
                m.m_ToggleResolution = Panel("m_ToggleResolution", m.transform);
                Gazed<ToggleItemLogic>("Btn_Toggle", m.m_ToggleResolution.transform, t => (t.m_VRHead, t.m_PreResolutionGO) = (head, resolution));
            });
        };
    }

    /// <summary>A video viewer's rig: with the head-locked tips and the gaze.</summary>
    static GameObject VideoRig()
    {
        GameObject head = ViewerRig();
        Player.AddRoot<TipsController>("TipsController");
        Player.AddRoot<HeadCtr>("HeadCtr");
        return head;
    }

    static GameObject Panel(string name, Transform parent)
    {
        var panel = new GameObject(name);
        panel.transform.SetParent(parent, false);
        return panel;
    }

    /// <summary>A button the gaze clicks (tag OnGazeItem).</summary>
    static T Gazed<T>(string name, Transform parent, Action<T> wire = null) where T : Component
    {
        T button = Player.Add(name, parent, wire);
        button.tag = "OnGazeItem";
        return button;
    }

    /// <summary>The gaze back key (tag Virtual_key) in its panel, whose animation raises it.</summary>
    static GameObject BackKey(Transform owner)
    {
        GameObject panel = Player.Add<Animation>("VirtualKey", owner).gameObject;
        Player.Add<BoxCollider>("Btn_Back", panel.transform).tag = "Virtual_key";
        return panel;
    }

    /// <summary>The play/pause gaze button in its panel, as the managers find it by name.</summary>
    static PlayPauseLogic PlayPause(Transform owner, out GameObject panel)
    {
        panel = Panel("m_PlayPause", owner);
        return Gazed<PlayPauseLogic>("PlayPauseLogicGO", panel.transform);
    }

    /// <summary>The quality popup: its current quality (which opens the list), the three choices and the back button.</summary>
    static GameObject ResolutionPrefab(Transform prefabs)
    {
        GameObject root = Player.Add<UIPanel>("Resolution", prefabs).gameObject;
        Transform popup = root.transform.Find("Pl_Resolution/Popup");
        UIPanel list = Player.Add<UIPanel>("List", popup);
        Gazed<PopuplistItemLogic>("Lbl_Choose", popup, l => l.m_List = list);
        Gazed<PuqingLogic>("Btn_Puqing", list.transform, b => b.m_PreResolutionGO = root);
        Gazed<BiaoqingLogic>("Btn_Biaoqing", list.transform, b => b.m_PreResolutionGO = root);
        Gazed<GaoqingLogic>("Btn_Gaoqing", list.transform, b => b.m_PreResolutionGO = root);
        Gazed<ToggleCloseBackLogic>("Btn_Back", popup.parent, b => b.m_PreResolutionGO = root);
        return root;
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
