/*
 * Fills one page of launcher tiles from a list of item infos and tracks which tile is selected.
 * setPageInfo must run first: on first use it builds the LauncherGridInfo array by instantiating
 * the prefab PAGE_NUM times. It then styles each tile by item type, places it on a two-row grid
 * and sets its clickability from the page position. pos 0 is the centre page, drawn in front at
 * full colour and counted into the static LauncherContainer.Line1_NUM and Line2_NUM. pos -1 and 1
 * are neighbour pages, drawn behind in grey, whose edge column turns the page. Selection changes
 * go through curSelect, which applies them one frame later in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using NorteNor;

public class LauncherPage : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned once per tile slot whenever the page has fewer than PAGE_NUM children.
    /// </summary>
    public GameObject LancherItemPerfeb;
    public UIWidget widget;
    /// <summary>
    /// One entry per tile slot, in item-list order. It is null until setPageInfo builds it.
    /// SetCurFoucs checks for that, but EnSelect, OKBtnDo and setFront index it directly.
    /// </summary>
    private LauncherGridInfo[] mGridInfo;
    /// <summary>
    /// Index of the selected tile. EnSelect only overwrites it with a valid, enabled index, so a
    /// rejected request leaves the old value in place.
    /// </summary>
    private int mSelectIndex;
    private Transform mTrans;
    /// <summary>
    /// Copy of the items last given to setPageInfo. setPageControl reads each tile's event from
    /// this copy.
    /// </summary>
    private List<LuncherItemInfo> mItemList = new List<LuncherItemInfo>();

    /// <summary>
    /// The setter does not store the value. It starts the delayed EnSelect, so a read straight
    /// after a write still returns the previous index until the next frame.
    /// </summary>
    public int curSelect
    {
        get { return mSelectIndex; }
        set
        {
            SetSelect(value);
        }
    }

    void AWake()
    {
        mTrans = this.transform;
    }

    /// <summary>
    /// The page is activated first because Unity cannot start a coroutine on an inactive
    /// GameObject.
    /// </summary>
    private void SetSelect(int index)
    {
        this.gameObject.SetActive(true);
        StartCoroutine(EnSelect(index));
    }
    /// <summary>
    /// Toggles only the highlight of the current tile and leaves mSelectIndex unchanged. It does
    /// nothing before the grid exists or while the index is out of range.
    /// </summary>
    public void SetCurFoucs(bool isshow)
    {
        if (mGridInfo != null && mSelectIndex >= 0 && mSelectIndex < mGridInfo.Length)
        {
            mGridInfo[mSelectIndex].control.SetSelect(isshow);
        }
    }
    /// <summary>
    /// Waits one frame, then highlights the requested tile if it is in range and enabled, and
    /// clears the old tile whenever the index differs. Example: mSelectIndex 3 and index -1 selects
    /// nothing, keeps mSelectIndex at 3 and still unhighlights tile 3. lastSelect is used as an
    /// array index, so mSelectIndex must already lie between 0 and PAGE_NUM-1.
    /// </summary>
    protected IEnumerator EnSelect(int index)
    {
        yield return null;
        int lastSelect = mSelectIndex;
        if (index > -1 && index < LauncherContainer.PAGE_NUM && mGridInfo[index].Enable)
        {
            mGridInfo[index].control.SetSelect(true);
            mSelectIndex = index;
        }
        if (index != lastSelect)
        {
            mGridInfo[lastSelect].control.SetSelect(false);
        }

    }
    /// <summary>
    /// Passes the confirm press to the selected tile's control.
    /// </summary>
    public void OKBtnDo()
    {
        mGridInfo[mSelectIndex].control.OnClick();
    }
    /// <summary>
    /// front
    /// </summary>
    /// <param name="front">If set to <c>true</c> front.</param>
    public void setFront(bool front)
    {
        // While the page is inactive in the hierarchy, the depths and tints are left as they were.
        if (!this.gameObject.activeInHierarchy)
        {
            return;
        }
        for (int i = 0; i < LauncherContainer.PAGE_NUM; ++i)
        {
            LauncherGridInfo grid = mGridInfo[i];
            setFront(grid, front);
        }
    }
    /// <summary>
    /// The front values sit above the back values, so the centre page draws over its neighbours.
    /// Within a tile the order is kept as icon 5, badge 6, info bar 7, name 8, selection frame 9;
    /// in the back layout they are 0, 0, 1, 2, 3. Icons are tinted white in front and gray behind.
    /// </summary>
    private void setFront(LauncherGridInfo grid, bool front)
    {
        if (front)
        {
            grid.psprite.depth = 5;
            grid.ptexture.depth = 5;
            grid.infos.depth = 7;
            grid.nameLable.depth = 8;
            grid.selects.depth = 9;
            grid.Sprite_SefeMade.depth = 6;
            grid.psprite.color = Color.white;
            grid.ptexture.color = Color.white;
        }
        else
        {
            grid.psprite.depth = 0;
            grid.ptexture.depth = 0;
            grid.infos.depth = 1;
            grid.nameLable.depth = 2;
            grid.selects.depth = 3;
            grid.Sprite_SefeMade.depth = 0;
            grid.psprite.color = Color.gray;
            grid.ptexture.color = Color.gray;
        }
    }
    /// <summary>
    /// select is the tile to highlight, or -1 for none. A null list clears the stored items, hides
    /// the page and returns before any tile is touched.
    /// </summary>
    public void setPageInfo(List<LuncherItemInfo> items, int pos, int select = -1)
    {
        bool isGame = false;
        mItemList.Clear();
        if (items == null)
        {
            this.gameObject.SetActive(false);
            return;
        }
        float width = LauncherContainer.PAGE_YNUM * (LauncherContainer.ITEM_HEIGHT + LauncherContainer.ITEM_SPACEY);
        mTrans = this.transform;
        // Reactivates the page in case an earlier null call hid it.
        ObjectUtil.UpdateActive2Object(this.gameObject,true);
        // Side pages take LauncherContainer.ANIM_SCALE, while the centre page stays at unit scale.
        if (pos != 0)
        {
            mTrans.localScale = LauncherContainer.ANIM_SCALE;
        }
        else
        {
            mTrans.localScale = Vector3.one;
        }
        mItemList.AddRange(items);
        // Tiles are only rebuilt when the page has fewer than PAGE_NUM children. DetachChildren
        // unparents (does not destroy) any existing children, so the new tiles match the new
        // mGridInfo indices.
        if (mTrans.childCount < LauncherContainer.PAGE_NUM)
        {
            mGridInfo = new LauncherGridInfo[LauncherContainer.PAGE_NUM];
            mTrans.DetachChildren();
            for (int i = 0; i < LauncherContainer.PAGE_NUM; ++i)
            {
                Transform grid = (Instantiate(LancherItemPerfeb, Vector3.zero, Quaternion.identity) as GameObject).transform;
                grid.parent = mTrans;
                grid.name = "item" + i;
                mGridInfo[i] = new LauncherGridInfo(grid);
            }
        }

        // Only the centre page resets the row counters before recounting them below. Side pages
        // leave them alone.
        if (pos == 0)
        {
            LauncherContainer.Line1_NUM = 0;
            LauncherContainer.Line2_NUM = 0;
        }

        for (int i = 0; i < LauncherContainer.PAGE_NUM; ++i)
        {
            LauncherGridInfo grid = mGridInfo[i];
            // A missing slot ends the whole setup early, including the curSelect assignment at the
            // end.
            if ( grid == null) return;

            if (pos != 0)
            {
                setFront(grid, false);
            }
            else
            {
                setFront(grid, true);
            }
            if (i < mItemList.Count)
            {
                if (pos == 0)
                {
                    // Even indices fall in the top row and odd ones in the bottom row. The
                    // counters therefore give the number of filled tiles per row, e.g. 5 items
                    // give Line1_NUM 3 and Line2_NUM 2.
                    if (i % 2 == 0)
                    {
                        LauncherContainer.Line1_NUM += 1;
                    }
                    else{
                        LauncherContainer.Line2_NUM += 1;
                    }
                }
                LuncherItemInfo item = mItemList[i];
                ObjectUtil.UpdateActive2Object(grid.transform.gameObject,true);
                grid.Enable = true;
                // Type 0 draws its icon from an atlas sprite, hides the self-made badge, and keeps
                // both the selected and the normal sprite names on the grid info. Its click event
                // comes from item.nevent.
                if (item.type == 0)    //  apk
                {
                    ObjectUtil.UpdateActive2Object(grid.nameLable.gameObject, true);
                    grid.ptexture.gameObject.SetActive(false);
                    grid.psprite.gameObject.SetActive(true);

                    grid.psprite.spriteName = item.texPath;
                    grid.SelectedPath = item.SelectedPath;
                    grid.NormalPath = item.texPath;
                    grid.infos.gameObject.SetActive(true);
                    grid.infos.spriteName = "sysbottom";

                    grid.none.gameObject.SetActive(false);
                    grid.control.m_eEventId = item.nevent;
                    grid.nameLable.fontSize = 36;
                    grid.infos.transform.parent = grid.transform;
                    grid.nameLable.text = item.name;
                    isGame = true;
                    grid.control.m_eEventId = item.nevent;
                    ObjectUtil.UpdateActive2Object(grid.Sprite_SefeMade.gameObject, false);
                }
                else if (item.type == 2)    //   game
                {
                    grid.infos.gameObject.SetActive(true);
                    grid.infos.spriteName = "gamebottom";
                    grid.ptexture.gameObject.SetActive(true);
                    grid.psprite.gameObject.SetActive(false);
                    grid.nameLable.text = item.name;
                    ObjectUtil.UpdateActive2Object(grid.nameLable.gameObject, true);
                    grid.control.m_eEventId = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_OpenGame;
                    grid.none.gameObject.SetActive(false);
                    grid.ptexture.mainTexture = item.texture;
                    grid.control.gameItem = item;
                    ObjectUtil.UpdateActive2Object(grid.Sprite_SefeMade.gameObject, true);
                    if (item.Is_SelfMade)
                    {
                        grid.Sprite_SefeMade.spriteName = "jiao0";
                    }
                    else
                    {
                        grid.Sprite_SefeMade.spriteName = "jiao1";
                    }
                }
                else        //  资源服务器返回的游戏
                {
                    // When appIcoUrl is set, the icon texture is loaded from it through
                    // pictureLoad. Otherwise a fixed fallback sprite from the atlas is shown.
                    if (!string.IsNullOrEmpty(item.appIcoUrl))
                    {
                        grid.ptexture.gameObject.SetActive(true);
                        grid.psprite.gameObject.SetActive(false);
                        grid.pictureLoad.SetPictureUrl(item.appIcoUrl);
                        grid.ptexture.mainTexture = item.texture;
                    }
                    else
                    {
                        grid.ptexture.gameObject.SetActive(false);
                        grid.psprite.gameObject.SetActive(true);
                        grid.psprite.spriteName = "默认图";
                    }
                    ObjectUtil.UpdateActive2Object(grid.Sprite_SefeMade.gameObject, true);
                    if (item.Is_SelfMade)
                    {
                        grid.Sprite_SefeMade.spriteName = "jiao0";
                    }
                    else
                    {
                        grid.Sprite_SefeMade.spriteName = "jiao1";
                    }

                    grid.nameLable.fontSize = 36;
                    grid.none.gameObject.SetActive(false);
                    grid.infos.gameObject.SetActive(true);
                    grid.infos.spriteName = "gamebottom";
                    grid.nameLable.text = item.name;
                    ObjectUtil.UpdateActive2Object(grid.nameLable.gameObject, true);
                    grid.control.m_eEventId = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_OpenGame;
                    grid.control.gameItem = item;
                }
            }
            else
            {
                // Slots past the end of the list are hidden and disabled, and skip the position
                // and control setup below.
                ObjectUtil.UpdateActive2Object(grid.transform.gameObject,false);
                grid.Enable = false;
                continue;
            }

            // On this side page only the last column, the final two slots top and bottom, stays
            // clickable. It fires PageLast with shorter hover and click times (0.5 s and 1.0 s)
            // than centre tiles (1.0 s and 1.5 s).
            if (pos == -1)  //  未来
            {
                if (i == LauncherContainer.PAGE_NUM - 2 || i == LauncherContainer.PAGE_NUM - 1)
                {
                    grid.control.IsEnable = true;
                    grid.control.Clickable = true;
                    grid.control.m_eEventId = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_PageLast;

                    grid.control.HoverTime = 0.5f;
                    grid.control.ClickTime = 1.0f;
                }
                else
                {
                    grid.control.IsEnable = false;
                    grid.control.Clickable = false;
                }
            }
            else if (pos == 1)   // 历史
            {
                if (i == 0 || i == 1)
                {
                    grid.control.IsEnable = true;
                    grid.control.Clickable = true;
                    grid.control.m_eEventId = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_PageNext;
                    grid.control.HoverTime = 0.5f;
                    grid.control.ClickTime = 1.0f;
                }
                else
                {
                    grid.control.IsEnable = false;
                    grid.control.Clickable = false;
                }
            }
            else
            {
                // The event set by the type branch above is kept here.
                grid.control.IsEnable = true;
                grid.control.Clickable = true;

                grid.control.HoverTime = 1.0f;
                grid.control.ClickTime = 1.5f;
            }

            // Tiles are laid out column by column: j is the row and m the column. Example: i = 5
            // gives j = 1 and m = 2, so x = 2*(ITEM_WIDTH+ITEM_SPACEX) and y =
            // -(ITEM_HEIGHT+ITEM_SPACEY).
            int j = i % 2;
            int m = (i - j) / 2;
            grid.transform.localPosition = new Vector3(m * (LauncherContainer.ITEM_WIDTH + LauncherContainer.ITEM_SPACEX),
                                                        -j * (LauncherContainer.ITEM_HEIGHT + LauncherContainer.ITEM_SPACEY));
            grid.transform.localScale = Vector3.one;

            // Every tile is cleared before the preselected one is marked, so no highlight carries
            // over from the page's earlier contents.
            grid.control.SetSelect(false);
            if (select == i)
            {
                grid.control.SetSelect(true);
            }
        }
        // Routed through SetSelect, which next frame unhighlights the previous mSelectIndex and
        // stores select only if it is valid.
        curSelect = select;
    }

    /// <summary>
    /// Reapplies events and clickability to the existing tiles without touching visuals. It
    /// branches on the sign of pos rather than the exact values -1 and 1. It loops over items.Count
    /// but indexes mGridInfo and mItemList, so items must not be longer than either of them. Each
    /// tile's event is first reset to its item's nevent before the position rules may override it.
    /// </summary>
    public void setPageControl(List<LuncherItemInfo> items, int pos, int select = -1)
    {
        if (pos == 0)
        {
            LauncherContainer.Line1_NUM = 0;
            LauncherContainer.Line2_NUM = 0;
        }
        for (int i = 0; i < items.Count; ++i)
        {
            mGridInfo[i].control.m_eEventId = mItemList[i].nevent;
            if (pos < 0)    //  未来
            {
                if (i == LauncherContainer.PAGE_NUM - 2 || i == LauncherContainer.PAGE_NUM - 1)
                {
                    mGridInfo[i].control.IsEnable = true;
                    mGridInfo[i].control.Clickable = true;
                    mGridInfo[i].control.m_eEventId = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_PageLast;

                    mGridInfo[i].control.HoverTime = 0.5f;
                    mGridInfo[i].control.ClickTime = 1.0f;
                }
                else
                {
                    mGridInfo[i].control.IsEnable = false;
                    mGridInfo[i].control.Clickable = false;
                }
            }
            else if (pos > 0)   // 历史
            {
                if (i == 0 || i == 1)
                {
                    mGridInfo[i].control.IsEnable = true;
                    mGridInfo[i].control.Clickable = true;
                    mGridInfo[i].control.m_eEventId = NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_PageNext;
                    mGridInfo[i].control.HoverTime = 0.5f;
                    mGridInfo[i].control.ClickTime = 1.0f;
                }
                else
                {
                    mGridInfo[i].control.IsEnable = false;
                    mGridInfo[i].control.Clickable = false;
                }
            }
            else
            {
                mGridInfo[i].control.IsEnable = true;
                mGridInfo[i].control.Clickable = true;

                mGridInfo[i].control.HoverTime = 1.0f;
                mGridInfo[i].control.ClickTime = 1.5f;
                // Counts centre tiles per row the same way setPageInfo does, after the reset above
                // for pos 0.
                if (i % 2 == 0)
                {
                    LauncherContainer.Line1_NUM += 1;
                }
                else
                {
                    LauncherContainer.Line2_NUM += 1;
                }
            }
        }
    }
}
