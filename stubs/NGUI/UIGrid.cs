// Stand-in for NGUI's UIGrid (a stand-in, not NGUI's code): Reposition lays the active children out in
// child order on a grid of cellWidth x cellHeight cells, maxPerLine to a line (0: one line), lines running
// down (Horizontal) or across (Vertical).
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool keepWithinPanel;

    protected UIPanel mPanel;

    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public virtual void Reposition()
    {
        if (mPanel == null) mPanel = NGUITools.FindInParents<UIPanel>(gameObject);
        ResetPosition(GetChildList());
        if (keepWithinPanel) ConstrainWithinPanel();
    }

    protected void ResetPosition(List<Transform> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            int place = maxPerLine > 0 ? i % maxPerLine : i;
            float x = arrangement == Arrangement.Horizontal ? place * cellWidth : line * cellWidth;
            float y = arrangement == Arrangement.Horizontal ? -line * cellHeight : -place * cellHeight;
            list[i].localPosition = new Vector3(x, y, list[i].localPosition.z);
        }
    }

    // NGUI moves the grid back inside its panel's clip area. The stand-in's panels have no clip area or
    // screen size (nothing is drawn), so there is nothing to move it into.
    public void ConstrainWithinPanel()
    {
    }
}
