/*
 * Adds two things to UIScrollGrid. One is a timed scroll, one line every HeadMoveTime seconds
 * until stopped. The other is a jump that moves the grid so a given item's line sits at the top.
 */
using UnityEngine;

/// <summary>
/// 选集列表的格子：头控时注视翻页按钮连续滚动，并能把指定元素所在的行滚到第一行
/// </summary>
public class OLUIScrollGrid : UIScrollGrid
{
    /// <summary>
    /// 头控连续滚动时每滚一行的间隔(秒)
    /// </summary>
    public float HeadMoveTime = 0.5f;

    private bool _headMoveForward;

    public void HeadMoveFree(bool forward)
    {
        _headMoveForward = forward;
        // Cancelling first keeps repeated calls from stacking several repeating invokes; the first
        // step runs at once.
        CancelInvoke("HeadMoveStep");
        InvokeRepeating("HeadMoveStep", 0f, HeadMoveTime);
    }

    public void HeadMoveStop()
    {
        CancelInvoke("HeadMoveStep");
    }

    void HeadMoveStep()
    {
        if (_headMoveForward)
        {
            NextLine(1);
        }
        else
        {
            PreviousLine(-1);
        }
    }

    /// <summary>
    /// 滚到index所在的行，最后一页不留空行
    /// </summary>
    public void FocusToPageIn(int index)
    {
        int line = Mathf.Clamp(index / maxPerLine, 0, Mathf.Max(0, TotalLineNum - PageShowNum / maxPerLine));
        int lines = line - CurrentLineIndex;
        if (lines == 0)
        {
            return;
        }
        if (arrangement == Arrangement.Horizontal)
        {
            transform.localPosition += new Vector3(0, cellHeight * lines, 0);
        }
        else
        {
            transform.localPosition -= new Vector3(cellWidth * lines, 0, 0);
        }
        CurrentLineIndex = line;
        LoadPageItem();
        if (PageChanged != null)
        {
            PageChanged();
        }
        HidePreItem();
    }
}
