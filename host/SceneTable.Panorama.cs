using System;
using ralrarex.Panorama.List.Scripts;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.List.Scripts.Panels;
using ralrarex.Panorama.List.Scripts.Windows;
using UnityEngine;
using UnityEngine.Host;

/// <summary>
/// The panorama list scenes, one a resource type, as the launcher's tiles load them: the window manager with the
/// list window (tabs, tables, the downloaded tab's edit bar) and the detail window, and the list cells' prefabs.
/// </summary>
public static partial class SceneTable
{
    static partial void RegisterPanorama()
    {
        // The panels the scene has where a field names only the abstract OperatablePanel, and its edit buttons.
        Player.Extras[(typeof(PanoramaTableWindow), "TitlePanel")] = new[] { typeof(PanoramaTitlePanel) };
        foreach (var owner in new[] { (typeof(PanoramaDownloadedTablePanel), "EditPanel"), (typeof(PageManager), "ToolPanel"),
                                      (typeof(PanoramaDetailWindow), "ButtonPanel"), (typeof(PanoramaDetailWindow), "ToolPanel") })
            Player.Extras[owner] = new[] { typeof(HorizontalPanel) };
        foreach (string button in new[] { "StartEditButton", "DeleteButton", "CancelButton" })
            Player.Extras[(typeof(PanoramaDownloadedTablePanel), button)] = new[] { typeof(PanoramaEditButton) };

        Player.Scenes["PanoramaVideo"] = () => PanoramaList(PanoramaResourceType.PanoramaVideo, typeof(PanoramaVideoTableWindow), "全部", "直播", "已下载");
        Player.Scenes["PanoramaPicture"] = () => PanoramaList(PanoramaResourceType.PanoramaPicture, typeof(PanoramaTableWindow), "全部", "已下载");
        Player.Scenes["PanoramaRoaming"] = () => PanoramaList(PanoramaResourceType.PanoramaRoam, typeof(PanoramaTableWindow), "全部", "已下载");
    }

    static void PanoramaList(PanoramaResourceType type, Type window, params string[] tabs)
    {
        VrRig();
        Player.AddRoot<UITipBar>("UITipBar");
        Player.Extras[(typeof(PanoramaWindowManager), "TableWindow")] = new[] { window }; // this scene's list window
        GameObject cell = Prefab<PanoramaTableItem>();
        Player.AddRoot<PanoramaWindowManager>("PanoramaWindowManager", m =>
        {
            // Hidden at the start: the busy flag and the detail window.
            m.BusyFlag.SetActive(false);
            m.DetailWindow.gameObject.SetActive(false);
            // The list window: its type, its tabs, its tables; the downloaded tab's edit bar above its table.
            PanoramaTableWindow w = m.TableWindow;
            w.WindowType = type;
            for (int i = 0; i < tabs.Length; i++)
            {
                var tab = Part<PanoramaTitleItem>(w.TitlePanel.transform, tabs[i]);
                tab.Id = i;
                tab.Label = Part<UILabel>(tab.transform, "Label");
                tab.Label.text = tabs[i];
            }
            Table(w.NormalTablePanel, cell);
            Table(w.DownloadedTablePanel, cell);
            if (w is PanoramaVideoTableWindow v) Table(v.LiveTablePanel, Prefab<PanoramaLiveTableItem>());
            PanoramaDownloadedTablePanel d = w.DownloadedTablePanel;
            d.EditPanel.NextPanel = d.PagePanel;
            foreach (OperatableItem button in new[] { d.StartEditButton, d.DeleteButton, d.CancelButton })
                button.transform.SetParent(d.EditPanel.transform, false);
            d.CancelButton.Id = 1;

            // The detail's buttons: online play (videos only) and the main one.
            PanoramaDetailWindow detail = m.DetailWindow;
            detail.DetailButton.Id = 1;
            detail.DetailButton.transform.SetParent(detail.ButtonPanel.transform, false);
            if (w is PanoramaVideoTableWindow)
                detail.DetailButton_OnlinePlay.transform.SetParent(detail.ButtonPanel.transform, false);
            else
                UnityEngine.Object.DestroyImmediate(detail.DetailButton_OnlinePlay.gameObject);
            detail.Stars = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                detail.Stars[i] = new GameObject("Star" + i);
                detail.Stars[i].transform.SetParent(detail.RateObject.transform, false);
            }
        });
    }

    /// <summary>A table's cells (the prefab the grid copies), its page buttons' grid and its layout: two lines of four to a page.</summary>
    static void Table(PanoramaTablePanelBase table, GameObject cell)
    {
        UnityEngine.Object.DestroyImmediate(table.PagePanel.ItemPrefab);
        UnityEngine.Object.DestroyImmediate(table.PageManager.PagePanel.gameObject);
        table.PageManager.PagePanel = table.PagePanel;
        table.PagePanel.ItemPrefab = cell;
        table.PagePanel.grid.maxPerLine = 4;
        table.PagePanel.grid.PageShowNum = 8;
    }

    static GameObject Prefab<T>() where T : Component
    {
        GameObject prefab = Player.AddRoot<T>(typeof(T).Name).gameObject;
        prefab.SetActive(false);
        return prefab;
    }

    static T Part<T>(Transform parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<T>();
    }
}
