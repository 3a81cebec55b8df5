using System;
using ralrarex.game;
using UnityEngine;
using UnityEngine.Host;

public static partial class SceneTable
{
    /// <summary>
    /// The game scene the launcher's 游戏 tile loads: the CMS requester and the window manager with the list window
    /// (tabs, the two tables), the detail window and the preview. What the scene and its prefabs would give is
    /// wired here: the panels' items and their ids, the arrays of pictures, stars and digits, the list cell's
    /// prefab, the grid's size, the parts the scene holds hidden.
    /// </summary>
    static partial void RegisterGames()
    {
        Player.Scenes["Game"] = () =>
        {
            VrRig();
            Player.AddRoot<UITipBar>("UITipBar");
            Player.AddRoot<GameRequestInterface>("GameRequestInterface");
            GameObject cell = Prefab<GameTableItem>();
            // The tabs wake before the list window, whose Awake lays them out (Unity sets no order of Awake among
            // a scene's objects; this scene's must wake them first).
            GameTitlePanel tabs = Player.Add<GameTitlePanel>("TitlePanel", null, t =>
            {
                t.title_MyGame = Add<GameTitleItem>("title_MyGame", t).gameObject;
                t.title_Suggested = Add<GameTitleItem>("title_Suggested", t, i => i.Id = 1).gameObject;
            });
            Player.Add<GameUIManager>("GameUIManager", null, m =>
            {
                m.LockScreenWindow = LockScreen("LockScreenWindow", m.transform);
                m.BusyFlag = Hidden(m, "BusyFlag");
                m.TableWindow = Add<GameTableWindow>("TableWindow", m, w =>
                {
                    tabs.transform.SetParent(w.transform, false);
                    w.TitlePanel = tabs;
                    w.MyGameTablePanel = Add<GameTablePanelBase>("MyGameTablePanel", w, p => GameTable(p, cell));
                    w.SuggestedTablePanel = Add<GameTablePanelBase>("SuggestedTablePanel", w, p => GameTable(p, cell));
                });
                m.DetailWindow = Add<GameDetailWindow>("DetailWindow", m, GameDetail);
                Under(m.DetailWindow, m.DetailWindow.NormalUI, "OnlinePicture_bjpic", "Sprite_Selfmade", "game_Title", "game_Size", "game_Type",
                    "game_Rate", "game_downloadtimes", "game_Describe", "playmode_HandObj", "playmode_HeadObj", "Label_handname",
                    "bottomTex1PayIcon", "Sprite_Score_Star", "Panel_Btns", "Panel_bottom");
                m.PreviewWindow = Add<DetailPreview>("PreviewWindow", m, p =>
                {
                    p.PreviewPanelBj = Add<HorizontalPanel>("PreviewPanelBj", p, bj =>
                    {
                        p.btnBJ = Add<OperatableButton>("btnBJ", bj);
                        p.btnPlayPause = Add<OperatableButton>("btnPlayPause", bj, b => b.Id = 1);
                    });
                    p.Sprite_num = Array.ConvertAll(new int[6], _ => Add<UISprite>("num", p));
                    p.normalMat = new Material((Shader)null);
                });
                m.DetailWindow.gameObject.SetActive(false);
                m.PreviewWindow.gameObject.SetActive(false);
            });
        };
    }

    /// <summary>A table's cells (the prefab the grid copies), its page buttons and its layout: two lines of four to a page.</summary>
    static void GameTable(GameTablePanelBase table, GameObject cell)
    {
        table.PagePanel = Add<PageControllerPanel>("PagePanel", table, p =>
        {
            p.grid = Add<UIScrollGrid>("grid", p, g => { g.maxPerLine = 4; g.PageShowNum = 8; });
            p.ItemPrefab = cell;
        });
        table.PageManager = Add<PageManager>("PageManager", table, pm =>
        {
            pm.ToolPanel = Add<HorizontalPanel>("ToolPanel", pm);
            pm.PagePanel = table.PagePanel;
        });
    }

    /// <summary>
    /// The detail's button row (one of start, refresh, download, install shows), the four screenshots (each holding
    /// its button; item.Id is the picture's index), the stars, and the hidden download message (0 closes, 1 goes on).
    /// </summary>
    static void GameDetail(GameDetailWindow d)
    {
        d.Panel_Btns = Add<HorizontalPanel>("Panel_Btns", d, b =>
        {
            d.btn_ToStart = Add<GameDetailButton>("btn_ToStart", b).gameObject;
            d.btn_ToRefresh = Add<GameDetailButton>("btn_ToRefresh", b).gameObject;
            d.btn_ToDownload = Add<GameDetailButton>("btn_ToDownload", b).gameObject;
            d.btn_ToInstall = Add<GameDetailButton>("btn_ToInstall", b).gameObject;
        });
        d.Panel_bottom = Add<HorizontalPanel>("Panel_bottom", d, b =>
        {
            d.OnlinePicture_bottomtex = new OnlinePicture[4];
            for (int i = 0; i < 4; i++)
            {
                int id = i;
                d.OnlinePicture_bottomtex[i] = Add<OnlinePicture>("bottomtex" + i, b, pic => Add<DetailbottomItem>("item", pic, item => item.Id = id));
            }
        });
        d.Sprite_Score_Star = Array.ConvertAll(new int[5], _ => new GameObject("star"));
        foreach (GameObject star in d.Sprite_Score_Star) star.transform.SetParent(d.transform, false);
        d.Panel_GameMessage = Add<HorizontalPanel>("Panel_GameMessage", d, g =>
        {
            Add<OperatableButton>("close", g);
            Add<OperatableButton>("go", g, b => b.Id = 1);
        });
        d.Panel_GameMessage.gameObject.SetActive(false);
        d.ContDown = Hidden(d, "ContDown");
    }

    static GameObject Hidden(Component parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.SetActive(false);
        return go;
    }
}
