/*
 * A paged-list cell holding its position in the whole list and its bound data; PagePanel creates
 * it via Initialize, fills it via SetData and reapplies selection via SetSelectedStatus.
 */
using UnityEngine;

public class PageItem : OperatableItem
{
    public int GlobalIndex
    {
        get;
        private set;
    }

    public object Data
    {
        get;
        private set;
    }

    public virtual void Initialize(int index)
    {
        this.GlobalIndex = index;
        this.ReSelectable = true;
    }

    public virtual void SetData(object data)
    {
        this.Data = data;
    }

    public virtual void SetSelectedStatus()
    {
        this.Selected = true;
        this.UpdateSelectedSprite();
    }

    public virtual void ClearData()
    {
        this.Data = null;
    }
}
