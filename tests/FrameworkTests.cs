/*
 * Builds small WinBase and paging setups straight from code, without a scene. It then calls their
 * key handlers directly, checking where focus goes, which callbacks run and what the tip bar says.
 * Each test opens a bare Session and resets the Player before making objects, and it runs a frame
 * before the first key.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

/// <summary>The rules the jobs rest on: the WinBase key routing and link walk, paging.</summary>
public class FrameworkTests
{
    /// <summary>
    /// The node is parented with worldPositionStays false, so it keeps its default local values
    /// under the window.
    /// </summary>
    static NodeControl Node(WinBase parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<NodeControl>();
    }

    [Fact]
    public void KeysFollowTheSelectedPathAndArrowsSkipDisabledLinks()
    {
        using var s = new Session();
        Player.Reset();
        var root = new GameObject("root").AddComponent<WinBase>();
        NodeControl a = Node(root, "a"), b = Node(root, "b"), c = Node(root, "c");
        // The links run a↔b↔c, but b is deactivated, so moving right from a has to skip b and
        // reach c.
        a.RightWin = b; b.RightWin = c; c.LeftWin = b; b.LeftWin = a;
        b.gameObject.SetActive(false);
        var clicked = new List<string>();
        foreach (NodeControl n in new[] { a, b, c }) n.ClickCallback = () => clicked.Add(n.name);
        Player.Frame();

        root.IsSelected = true;
        // The first OK goes to a, the first node, which starts selected.
        Assert.True(root.OnOkButtonClick());
        Assert.True(root.OnRightButtonClick());
        Assert.True(c.IsSelected && !a.IsSelected);
        root.OnOkButtonClick();
        // c has no right link, so the key is not handled. Left then skips the inactive b back to
        // a, which gives the clicks a, c, a.
        Assert.False(root.OnRightButtonClick());
        Assert.True(root.OnLeftButtonClick());
        root.OnOkButtonClick();
        Assert.Equal(new[] { "a", "c", "a" }, clicked);

        root.IsSelected = false;
        // Once the window is not selected, OK is not handled and no node is clicked.
        Assert.False(root.OnOkButtonClick());
    }

    [Fact]
    public void ThePagedGridTurnsPagesAndKeepsTheFocusOnAnItem()
    {
        using var s = new Session();
        Player.Reset();
        var tip = new GameObject("tip").AddComponent<UITipBar>();
        tip.mTipLabel = new GameObject("label").AddComponent<UILabel>();
        var item = new GameObject("item");
        item.AddComponent<PageItem>();
        var go = new GameObject("panel");
        // The panel is built while inactive and turned on only after the grid's settings and the
        // prefab are set, so its components first run with them in place.
        go.SetActive(false);
        var grid = go.AddComponent<UIScrollGrid>();
        go.AddComponent<TweenPosition>();
        grid.arrangement = UIGrid.Arrangement.Vertical;
        grid.scrollType = UIScrollGrid.ScrollType.Vertical;
        grid.maxPerLine = 2;
        grid.PageShowNum = 4;
        grid.UsePool = false;
        var panel = go.AddComponent<PageControllerPanel>();
        panel.ItemPrefab = item;
        go.SetActive(true);
        Player.Frame();
        // The total is set before the data is added.
        panel.SetTotalCount(5);
        panel.AddData(Enumerable.Range(0, 5).Cast<object>().ToList());
        panel.SetSelected(true);

        Player.Run(0.4f);
        panel.GotoPreviousPage();
        // Paging back from the first page shows the "already the first page" tip instead of
        // moving.
        Assert.Equal("已经是第一页啦~", tip.mTipLabel.text);
        foreach (int expected in new[] { 1, 3 })
        {
            Player.Run(0.4f);
            panel.OnRightButtonClick();
            Assert.Equal(expected, panel.FocusedItemIndex);
        }
        Assert.Equal(1, grid.CurrentLineIndex);
        Player.Run(0.4f);
        panel.GotoNextPage();
        Assert.Equal("已经是最后一页啦~", tip.mTipLabel.text);
    }
}
