using System.Reflection;
using ralrarex.flyscreen;
using ralrarex.localvideo;
using UnityEngine;
using UnityEngine.Host;
using TitleItem = ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType;

public static partial class SceneTable
{
    /// <summary>
    /// The fly screen inside the local video scene: its four panels (search, device list, help, content) and its
    /// title bar, last so that the shown panel takes the keys first; the grids' cells; and the object the Android
    /// side sends its messages to. Help is hidden, as FlyScreen starts on search.
    /// </summary>
    static GameObject FlyScreenWin(LocalVideo lv, Transform prefabs)
    {
        Player.AddRoot<FlyScreenHandller>("FlyScreenHandller");
        GameObject cell = Add<FlyContentListItem>("FlyContentListItem", prefabs).gameObject;
        return Add<FlyScreen>("FlyScreen", lv, fs =>
        {
            FlyScreenTitleWin title = fs._TitleWin = Add<FlyScreenTitleWin>("TitleWin", fs, t =>
            {
                t._LocalTitle = lv._LocalList._TitleWin;
                WinBase prev = null;
                foreach (TitleItem type in new[] { TitleItem.Back, TitleItem.LocalVideo, TitleItem.FlyScreen, TitleItem.Refresh })
                {
                    LocalVideoToolItem item = Add<LocalVideoToolItem>(type.ToString(), t, i => i.ItemType = type);
                    if (prev != null) { prev.RightWin = item; item.LeftWin = prev; }
                    prev = item;
                }
                t.m_RefreshBtn = prev;
            });
            Add<FlyScreenSearch>("search_fly_screen", fs);
            Add<DeviceList>("DeviceList", fs, d => { d._TitleWin = title; d.PageManager = FlyGrid(d, title, cell); });
            Add<FlyHelp>("fly_help", fs, h => h._TitleWin = title).gameObject.SetActive(false);
            Add<FlyContent>("fly_content", fs, c => { c._TitleWin = title; c.PageManager = FlyGrid(c, title, cell); });
            title.transform.SetAsLastSibling();
        }).gameObject;
    }

    static FlyScreenContentPageManager FlyGrid(WinBase owner, WinBase title, GameObject cell) =>
        Add<FlyScreenContentPageManager>("PageManager", owner, pm =>
        {
            pm.parentWin = title;
            typeof(FlyScreenContentPageManager).GetField("_TitleWin", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pm, title);
            pm.PageMgr = Add<PageManager>("PageMgr", pm, m =>
            {
                m.ToolPanel = Add<HorizontalPanel>("ToolPanel", m);
                m.PagePanel = pm.PagePanel = Add<PageControllerPanel>("PagePanel", m, p =>
                {
                    p.grid = Add<UIScrollGrid>("grid", p, g => { g.maxPerLine = 4; g.PageShowNum = 8; });
                    p.ItemPrefab = cell;
                });
            });
        });
}
