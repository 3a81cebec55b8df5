/*
 * Registers three list scenes that share one generic builder and differ only in their table window
 * type and tab labels, then registers the viewer scenes. PanoramaList adds the rig, the tip bar
 * and the cell prefab. It then creates the window manager, whose setup builds the table window
 * (calling Table once per table) and the detail window. Table fills in each table's paging parts
 * before running the caller's extra wiring. Prefab supplies the hidden source objects that the
 * page panels copy.
 */
using System;
using ralrarex.Panorama.List.Scripts;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.List.Scripts.Panels;
using ralrarex.Panorama.List.Scripts.Windows;
using UnityEngine;
using UnityEngine.Host;

/// <summary>
/// The panorama list scenes, one a resource type, as the launcher's tiles load them: the window manager with the
/// list window (tabs, tables, the downloaded tab's edit bar) and the hidden detail window, and the cells' prefabs.
/// </summary>
public static partial class SceneTable
{
    static partial void RegisterPanorama()
    {
        // Only the video list uses the video table window and gets three tabs; picture and roaming
        // share the plain window with two.
        Player.Scenes["PanoramaVideo"] = () => PanoramaList<PanoramaVideoTableWindow>(PanoramaResourceType.PanoramaVideo, "全部", "直播", "已下载");
        Player.Scenes["PanoramaPicture"] = () => PanoramaList<PanoramaTableWindow>(PanoramaResourceType.PanoramaPicture, "全部", "已下载");
        Player.Scenes["PanoramaRoaming"] = () => PanoramaList<PanoramaTableWindow>(PanoramaResourceType.PanoramaRoam, "全部", "已下载");
        RegisterPanoramaViewers();
    }

    static void PanoramaList<W>(PanoramaResourceType type, params string[] tabs) where W : PanoramaTableWindow
    {
        VrRig();
        Player.AddRoot<UITipBar>("UITipBar");
        // One hidden root cell serves as the copy source for both the normal and the downloaded
        // tables.
        GameObject cell = Prefab<PanoramaTableItem>();
        Player.Add<PanoramaWindowManager>("PanoramaWindowManager", null, m =>
        {
            m.LockScreenWindow = LockScreen("LockScreenWindow", m.transform);
            // The busy flag is a plain child of the manager and starts switched off.
            m.BusyFlag = new GameObject("BusyFlag");
            m.BusyFlag.transform.SetParent(m.transform, false);
            m.BusyFlag.SetActive(false);
            m.TableWindow = Player.Add<W>("TableWindow", m.transform, w =>
            {
                w.WindowType = type;
                w.TitlePanel = Player.Add<PanoramaTitlePanel>("TitlePanel", w.transform);
                for (int i = 0; i < tabs.Length; i++)
                    Player.Add<PanoramaTitleItem>(tabs[i], w.TitlePanel.transform, tab => tab.Id = i).Label.text = tabs[i];
                w.NormalTablePanel = Table<PanoramaTablePanel>("NormalTablePanel", w.transform, cell);
                // This extra wiring runs after Table has set the page panel, which is why the edit
                // bar can point its NextPanel at it; only the cancel button is given Id 1 here.
                w.DownloadedTablePanel = Table<PanoramaDownloadedTablePanel>("DownloadedTablePanel", w.transform, cell, d =>
                {
                    // The edit bar above the downloaded table.
                    d.EditPanel = Player.Add<HorizontalPanel>("EditPanel", d.transform, e => e.NextPanel = d.PagePanel);
                    d.StartEditButton = Player.Add<PanoramaEditButton>("StartEditButton", d.EditPanel.transform);
                    d.DeleteButton = Player.Add<PanoramaEditButton>("DeleteButton", d.EditPanel.transform);
                    d.CancelButton = Player.Add<PanoramaEditButton>("CancelButton", d.EditPanel.transform, b => b.Id = 1);
                });
                // Only the video window gets a live table, and that table uses its own cell
                // prefab.
                if (w is PanoramaVideoTableWindow v)
                    v.LiveTablePanel = Table<PanoramaLiveTablePanel>("LiveTablePanel", w.transform, Prefab<PanoramaLiveTableItem>());
            });
            m.DetailWindow = Player.Add<PanoramaDetailWindow>("DetailWindow", m.transform, d =>
            {
                // Its buttons: online play (videos only) and the main one; five rating stars.
                d.ToolPanel = Player.Add<HorizontalPanel>("ToolPanel", d.transform);
                d.ButtonPanel = Player.Add<HorizontalPanel>("ButtonPanel", d.transform);
                // The online-play button is made only for videos; the main button is always made,
                // with Id 1.
                if (type == PanoramaResourceType.PanoramaVideo)
                    d.DetailButton_OnlinePlay = Player.Add<PanoramaDetailButton>("DetailButton_OnlinePlay", d.ButtonPanel.transform);
                d.DetailButton = Player.Add<PanoramaDetailButton>("DetailButton", d.ButtonPanel.transform, b => b.Id = 1);
                d.RateObject = new GameObject("RateObject");
                d.RateObject.transform.SetParent(d.transform, false);
                d.Stars = new GameObject[5];
                for (int i = 0; i < 5; i++)
                {
                    d.Stars[i] = new GameObject("Star" + i);
                    d.Stars[i].transform.SetParent(d.RateObject.transform, false);
                }
            });
            // The detail window starts hidden, so the table window is the visible one.
            m.DetailWindow.gameObject.SetActive(false);
            if (type != PanoramaResourceType.PanoramaVideo)
                UnityEngine.Object.DestroyImmediate(m.DetailWindow.DetailButton_OnlinePlay.gameObject);
        });
    }

    /// <summary>A table: its grid of two lines of four cells to a page, copied from the cell prefab, and its page buttons.</summary>
    static T Table<T>(string name, Transform window, GameObject cell, Action<T> wire = null) where T : PanoramaTablePanelBase =>
        Player.Add<T>(name, window, table =>
        {
            table.PagePanel = Player.Add<PageControllerPanel>("PagePanel", table.transform, page =>
            {
                page.ItemPrefab = cell;
                page.grid = Player.Add<UIScrollGrid>("grid", page.transform, grid => { grid.maxPerLine = 4; grid.PageShowNum = 8; });
            });
            table.PageManager = Player.Add<PageManager>("PageManager", table.transform, pages =>
            {
                pages.PagePanel = table.PagePanel;
                pages.ToolPanel = Player.Add<HorizontalPanel>("ToolPanel", pages.transform);
            });
            // wire is optional and runs last, once PagePanel and PageManager are set; a null wire
            // is skipped.
            wire?.Invoke(table);
        });

    static GameObject Prefab<T>() where T : Component
    {
        // Named after the type (PanoramaTableItem, for example) and made inactive so that only its
        // copies are live; the caller gets the GameObject.
        GameObject prefab = Player.AddRoot<T>(typeof(T).Name).gameObject;
        prefab.SetActive(false);
        return prefab;
    }
}
