/*
 * A text cell in the search filter pages that shows one filter and recolors itself from its own
 * focus, its selection and whether its panel has focus. Each state-changing override calls its
 * base first and then UpdateStatus, so the label colour and focus sprite follow the base state.
 */
using UnityEngine;

public class OnlineVideoSearchItem : PageItem
{
    /// <summary>
    /// Pairs a filter with the kind of list it belongs to.
    /// </summary>
    public class SearchItemData
    {
        public SearchItemData(SearchItemType type, SearchFilter filter)
        {
            Type = type;
            Filter = filter;
        }

        public SearchItemType Type { get; private set; }

        public SearchFilter Filter { get; private set; }
    }

    public enum SearchItemType
    {
        Category,
        Area,
        Year,
        Quality
    }

    public Color origColor;
    private UISprite FocusSprite;
    public UILabel TextLabel;

    public Color SelectColor;
    private Color OrigColor;

    public bool PanelFocused { get; private set; }

    void Awake()
    {
        if (TextLabel)
        {
            OrigColor = TextLabel.color;
        }
        // FocusedSprite comes from the base item and must carry a UISprite.
        FocusSprite = FocusedSprite.GetComponent<UISprite>();
    }

    public override void SetData(object data)
    {
        base.SetData(data);

        SearchItemData searchData = (SearchItemData)data;
        // Entries with Id 0 get a fixed label width of 135. Year entries add 30 to the label's
        // current width and quality entries add 70.
        if (searchData.Filter.Id == 0)
        {
            TextLabel.width = 135;
            FocusSprite.width = 165;
        }
        else if (searchData.Type == SearchItemType.Year)
        {
            TextLabel.width += 30;
        }
        else if (searchData.Type == SearchItemType.Quality)
        {
            TextLabel.width += 70;
        }
        TextLabel.text = searchData.Filter.Text;
        // The sprite width is recalculated from the printed text plus 100, replacing the 165
        // above. For example, a printed width of 82.4 rounds to 82, giving 182.
        FocusSprite.width = Mathf.RoundToInt(TextLabel.printedSize.x) + 100;
        UpdateStatus();
    }

    public override void GotFocus()
    {
        base.GotFocus();
        UpdateStatus();
    }

    public override void LostFocus()
    {
        base.LostFocus();
        UpdateStatus();
    }

    public override void Select()
    {
        base.Select();
        UpdateStatus();
    }

    public override void DeSelect()
    {
        base.DeSelect();
        UpdateStatus();
    }

    public void PanelGotFocus()
    {
        PanelFocused = true;
        UpdateStatus();
    }

    public void PanelLostFocus()
    {
        PanelFocused = false;
        UpdateStatus();
    }

    public override void SetSelectedStatus()
    {
        base.SetSelectedStatus();
        UpdateStatus();
    }

    public void UpdateStatus()
    {
        // The focus sprite is shown only while the item itself has focus.
        FocusSprite.gameObject.SetActive(Focused);

        Color color = origColor;
        // Colour priority: the selection colour first, then white for item focus or panel focus,
        // else origColor.
        if (Selected)
        {
            color = SelectColor;
        }
        else if (Focused)
        {
            color = Color.white;
        }
        else if (PanelFocused)
        {
            color = Color.white;
        }

        TextLabel.color = color;
    }
}
