/*
 * Wraps one launcher grid cell: it finds the cell's child widgets by name and hooks the cell's
 * NodeControl so that selection changes update what the cell shows.
 */
using UnityEngine;

public class LauncherGridInfo
{
    public Transform transform;

    public UISprite psprite;
    public UITexture ptexture;
    public OnlinePicture pictureLoad;
    public UISprite infos;
    public UISprite none;

    public UILabel nameLable;
    public UISprite selects;

    public NodeControl control;
    public bool Enable;
    public string SelectedPath;
    public string NormalPath;

    public UISprite Sprite_SefeMade;
    public LauncherGridInfo(Transform curItem)
    {
        transform = curItem;

        // Each child lookup expects these exact names under the cell.
        psprite = curItem.Find("Sprite").GetComponent<UISprite>();
        ptexture = curItem.Find("Texture").GetComponent<UITexture>();
        pictureLoad = curItem.Find("Texture").GetComponent<OnlinePicture>();
        infos = curItem.Find("Info").GetComponent<UISprite>();
        none = curItem.Find("None").GetComponent<UISprite>();
        nameLable = curItem.Find("Name").GetComponent<UILabel>();
        selects = curItem.Find("select").GetComponent<UISprite>();
        Sprite_SefeMade = curItem.Find("Sprite_SelfMade").GetComponent<UISprite>();


        control = curItem.GetComponent<NodeControl>();
        // The control is given the select sprite before the callback is attached.
        control.m_selectSprite = selects.gameObject;
        AddCallback();

        Enable = true;
    }

    public void SelectedCallback(bool bFlag)
    {
        // The online cinema entry shows its name label only while selected; game entries keep
        // their look; other entries swap between their two sprite names.
        if (control.m_eEventId == NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_ZaiXianYingYuan)
        {
            if (bFlag)
            {
                ObjectUtil.UpdateActive2Object(nameLable.gameObject, true);
            }
            else
            {
                ObjectUtil.UpdateActive2Object(nameLable.gameObject, false);
            }
        }
        else if (control.m_eEventId == NodeControl.LAUNCHER_EVENT.LAUNCHER_EVENT_OpenGame)
        {
            return;
        }
        else
        {
            // Without a normal sprite name there is nothing to swap back to, so the sprite is left
            // unchanged.
            if (string.IsNullOrEmpty(NormalPath))
            {
                return;
            }
            if (bFlag)
            {
                psprite.spriteName = SelectedPath;
            }
            else
            {
                psprite.spriteName = NormalPath;
            }
        }

    }
    public void AddCallback()
    {
        // Installs only when no callback is present, so an existing one is never replaced;
        // ClearCallback allows a later rebind.
        if (control.SelectedCallback == null)
        {
            control.SelectedCallback = SelectedCallback;
        }
    }

    public void ClearCallback()
    {
        control.SelectedCallback = null;
    }


}
