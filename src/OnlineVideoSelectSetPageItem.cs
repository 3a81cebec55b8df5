/*
 * Page tab for a range of episodes, labelled with 1-based inclusive bounds. A focus sprite follows
 * the focus state, and the label color marks the selected tab.
 */
using UnityEngine;
public class OnlineVideoSelectSetPageItem : PageItem
{
    public UISprite FocusSprite;
    public UILabel TextLabel;

    /// <summary>
    /// Position of this tab's range in the page list, copied from the data's DataIndex.
    /// </summary>
    public int ItemIndex;

    /// <summary>
    /// Label color captured in Awake, restored when the tab is deselected.
    /// </summary>
    private Color OrigColor;
    public Color SelectColor;

    private void Awake()
    {
        if (TextLabel)
        {
            OrigColor = TextLabel.color;
        }
    }

    public override void Select()
    {
        base.Select();
        if (TextLabel)
        {
            TextLabel.color = SelectColor;
        }
    }

    public override void DeSelect()
    {
        base.DeSelect();
        if (TextLabel)
        {
            TextLabel.color = OrigColor;
        }
    }

    public override void SetData(object data)
    {
        base.SetData(data);
        OnlineVideoSelectSetPageItemData itemData = (OnlineVideoSelectSetPageItemData)data;
        ItemIndex = itemData.DataIndex;
        // The range is zero-based and inclusive, so (21, 41) shows "22-42" and a descending (44,
        // 24) shows "45-25".
        TextLabel.text = string.Format("{0}-{1}", itemData.StartIndex + 1, itemData.EndIndex + 1);
    }

    public override void GotFocus()
    {
        base.GotFocus();
        // Reads Focused after the base call has updated it, so the sprite matches the new state.
        FocusSprite.gameObject.SetActive(Focused);
    }

    public override void LostFocus()
    {
        base.LostFocus();
        FocusSprite.gameObject.SetActive(Focused);
    }

    /// <summary>
    /// Sets the selected state and recolors the label without calling Select or DeSelect.
    /// </summary>
    public void SetSelectState(bool select)
    {
        Selected = select;
        if (TextLabel)
        {
            TextLabel.color = select ? SelectColor : OrigColor;
        }
    }
}
