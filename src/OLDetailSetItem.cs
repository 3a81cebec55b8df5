/*
 * Shows one episode tile. SetData reads an OLDetailSetItemData, keeps its zero-based SetIndex,
 * passes both urls to the picture loader and labels the tile with the one-based number, so
 * SetIndex 0 shows as episode 1. ClearData blanks the picture and label. Focus swaps the label
 * colour and tweens the scale between 1.2 and 1 over 0.2 seconds.
 */
using UnityEngine;

public class OLDetailSetItem : PageItem
{
    public override void SetData(object data)
    {
        base.SetData(data);
        OLDetailSetItemData setItemData = (OLDetailSetItemData)data;
        SetIndex = setItemData.SetIndex;
        OnlinePicture.SetPictureUrl(setItemData.PictureUrl, setItemData.RetryUrl);
        TitleLabel.text = string.Format("第{0}集", SetIndex + 1);
    }
    public override void ClearData()
    {
        base.ClearData();
        OnlinePicture.SetPictureUrl(null, null);
        TitleLabel.text = string.Empty;
    }
    public override void GotFocus()
    {
        base.GotFocus();
        TitleLabel.color = SelectColor;
        TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
    }

    public override void LostFocus()
    {
        base.LostFocus();
        TitleLabel.color = OrigColor;
        TweenScale.Begin(gameObject, 0.2f, Vector3.one);
    }

    public int MovieId;
    public UITexture Texture;
    public ralrarex.onlinevideo.OLOnlinePicture OnlinePicture;
    public UILabel TitleLabel;
    public Color OrigColor;
    public Color SelectColor;

    /// <summary>
    /// Null until SetData first runs. OLDetailSetWindow reads .Value from it, so a tile that was
    /// never filled must not reach those handlers.
    /// </summary>
    public int? SetIndex;
}
