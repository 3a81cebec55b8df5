/*
 * Page indicator dots under a grid: Init creates missing dots, hides spare ones and lays them out,
 * then RefrashBar gives each dot its on or off sprite.
 */
using UnityEngine;

/// <summary>
/// 翻页指示点：每页一个点，当前页的点高亮
/// </summary>
public class UIPageScrollBar : MonoBehaviour
{
    public UIGrid mGrid;

    public void Init(int pageCount, int pageIndex)
    {
        Transform dots = mGrid.transform;
        // Existing children are reused, so 3 dots and 5 pages adds only dot3 and dot4.
        for (int i = dots.childCount; i < pageCount; i++)
        {
            GameObject dot = new GameObject("dot" + i);
            dot.transform.parent = dots;
            dot.AddComponent<UISprite>();
        }
        for (int i = 0; i < dots.childCount; i++)
        {
            // Dots beyond pageCount stay as children but are hidden.
            dots.GetChild(i).gameObject.SetActive(i < pageCount);
        }
        mGrid.Reposition();
        RefrashBar(pageIndex);
    }

    public void RefrashBar(int pageIndex)
    {
        Transform dots = mGrid.transform;
        for (int i = 0; i < dots.childCount; i++)
        {
            // A pageIndex outside the range leaves every dot off.
            dots.GetChild(i).GetComponent<UISprite>().spriteName = i == pageIndex ? "page_on" : "page_off";
        }
    }
}
