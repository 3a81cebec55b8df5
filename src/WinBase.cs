/*
 * Builds a tree of selectable UI nodes from the transform hierarchy and routes key input through
 * it. Every key handler first requires canDoEvent, then offers the key to each eligible child in
 * order and stops at the first one that returns true; an arrow key that no child takes moves
 * selection to the linked neighbour in that direction. Setting IsSelected also selects the
 * ancestors and, on first selection, picks a default child, so selection flows both up and down.
 * Click and select callbacks are pushed down to leaf nodes. Init must fill parent and _Childs
 * before keys can reach children.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WinBase : CrossNodeBase, IOperableObject
{
    /// <summary>
    /// Serialized so a node can start selected; ChangeSelected writes it directly on ancestors,
    /// bypassing the IsSelected setter and its SetSelect, SetFocus and child-choice steps.
    /// </summary>
    [SerializeField]
    protected bool _isSelected = false;
    /// <summary>
    /// True once a default child has been chosen; while it stays true and NeedReSelectDefault is
    /// false, selecting this node again leaves the children's selection as it was.
    /// </summary>
    protected bool _isSelectedChild = false;
    public bool NeedReSelectDefault = false;
    /// <summary>
    /// Direct WinBase children only, in transform order; Init rebuilds it and AddChild appends to
    /// it.
    /// </summary>
    protected List<WinBase> _Childs = new List<WinBase>();
    [SerializeField]
    protected WinBase defaultFocus;
    protected WinBase parent;

    public virtual IOperableObject LeftLink { get; set; }

    public virtual IOperableObject RightLink { get; set; }

    public virtual IOperableObject UpLink { get; set; }

    public virtual IOperableObject DownLink { get; set; }

    public virtual IOperableObject ParentLink { get; set; }

    /// <summary>
    /// Neighbours used by ChangeSelected when no child consumes a direction key; a chain may loop
    /// back on itself.
    /// </summary>
    public WinBase LeftWin = null; //item when PageLeft
    public WinBase RightWin = null; //item when PageRight
    public WinBase TopWin = null; //item when PageUp
    public WinBase BottomWin = null; //item when PageDown

    public WinBase parentWin = null;

    /// <summary>
    /// Stored on leaf nodes by SetOnClickCallback; when it is set on a parent, Init routes its
    /// children's clicks through ItemClick.
    /// </summary>
    public Action<WinBase> OnItemClicked;
    public Action<WinBase, bool> OnItemSelected;
    public enum DIRECTION_KEY_TYPE
    {
        NONE,
        LEFT,
        RIGTH,
        UP,
        DOWN,
    }

    /// <summary>
    /// Explicit enable flag; IsEnable also requires the GameObject to be active.
    /// </summary>
    private bool _isEnable = true;

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Resolves the parent from the transform, then rebuilds the child list and may auto-select a
    /// child. If the parent has no children recorded yet, the parent is initialised first, which
    /// also walks up through its own ancestors, so the tree above is built before this node relies
    /// on it.
    /// </summary>
    protected void Init()
    {
        if (parent == null && transform.parent != null)
        {
            WinBase pare = transform.parent.GetComponent<WinBase>();
            if (pare != null)
            {
                parent = pare;
                if (parent._Childs.Count <= 0)
                {
                    pare.Init();
                }
            }
        }
        // Clearing first keeps repeated calls from duplicating entries, but it also drops any
        // child that AddChild added without it being a transform child.
        _Childs.Clear();
        for (int i = 0; i < transform.childCount; ++i)
        {
            var child = transform.GetChild(i);
            WinBase win = child.GetComponent<WinBase>();
            if (win != null)
            {
                win.parent = this;
                _Childs.Add(win);
            }
        }
        // Auto-selection happens only when this node is already selected, has not chosen a child
        // yet, and the static connection flag is true.
        if (IsSelected && !_isSelectedChild && PTInputManager.isConnectBlueTooth)
        {
            foreach (var item in _Childs)
            {
                // With defaultFocus set, every child is visited and only that one is selected:
                // children A, B, C with defaultFocus B end as false, true, false. Without it, the
                // first child is selected whether or not it is enabled, and the loop stops.
                if (defaultFocus)
                {
                    _isSelectedChild = true;
                    if (item == defaultFocus)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                else
                {
                    _isSelectedChild = true;
                    item.IsSelected = true;
                    break;
                }
            }
        }

        // Children receive ItemClick rather than the raw callback, so siblings of the clicked item
        // get UnClick before OnItemClicked runs.
        if (OnItemClicked != null)
        {
            foreach (var item in _Childs)
            {
                item.SetOnClickCallback(ItemClick);
            }
        }

        if (OnItemSelected != null)
        {
            foreach (var item in _Childs)
            {
                item.SetOnSelectCallback(OnItemSelected);
            }
        }
    }

    /// <summary>
    /// Walks the link chain in the given direction from this node's neighbour, skipping nodes that
    /// are not IsEnable, until it reaches an enabled node, null, or the first neighbour again.
    /// Example: A's LeftWin is B, B's is C, C's is A; with B and C disabled the walk reaches A,
    /// which is this node, so nothing changes and false is returned.
    /// </summary>
    protected bool ChangeSelected(DIRECTION_KEY_TYPE type)
    {
        WinBase tempWin = null;
        switch (type)
        {
            case DIRECTION_KEY_TYPE.LEFT:
                tempWin = LeftWin;
                while (tempWin != null && !tempWin.IsEnable)
                {
                    tempWin = tempWin.LeftWin;
                    if (tempWin == LeftWin)
                    {
                        break;
                    }
                }
                break;
            case DIRECTION_KEY_TYPE.RIGTH:
                tempWin = RightWin;
                while (tempWin != null && !tempWin.IsEnable)
                {
                    tempWin = tempWin.RightWin;
                    if (tempWin == RightWin)
                    {
                        break;
                    }
                }
                break;
            case DIRECTION_KEY_TYPE.UP:
                tempWin = TopWin;
                while (tempWin != null && !tempWin.IsEnable)
                {
                    tempWin = tempWin.TopWin;
                    if (tempWin == TopWin)
                    {
                        break;
                    }
                }
                break;
            case DIRECTION_KEY_TYPE.DOWN:
                tempWin = BottomWin;
                while (tempWin != null && !tempWin.IsEnable)
                {
                    tempWin = tempWin.BottomWin;
                    if (tempWin == BottomWin)
                    {
                        break;
                    }
                }
                break;
            default:
                break;
        }
        if (tempWin != null && tempWin != this)
        {
            Debug.LogWarning("ChangeSelected " + type + " tempWin " + tempWin.transform.name);
            // Selecting the target through the setter also selects its ancestors and may choose
            // its default child, all before this node is deselected.
            tempWin.IsSelected = true;
            if (tempWin.parent != null && !tempWin.parent._isSelected)
            {
                tempWin.parent._isSelected = true;
            }
            IsSelected = false;
            // Old ancestors that do not also contain the target are cleared, so only one branch
            // keeps receiving keys.
            for (WinBase old = parent; old != null && old != tempWin && !old.IsAncestorOf(tempWin); old = old.parent)
            {
                // Cleared through the field so the ancestor's SetSelect and SetFocus do not run.
                // Example: this node sits under P under G and the target sits under G; P is
                // cleared, and the loop stops at G because G is an ancestor of the target.
                old._isSelected = false;
            }
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Walks up from win's parent, so a node never counts as its own ancestor.
    /// </summary>
    private bool IsAncestorOf(WinBase win)
    {
        for (WinBase p = win.parent; p != null; p = p.parent)
        {
            if (p == this)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Depth-first: returns this node's callback if set, else the first one found among descendants
    /// in child order, else null.
    /// </summary>
    public Action<WinBase> GetOnClickCallback()
    {
        if (OnItemClicked != null)
        {
            return OnItemClicked;
        }
        else
        {
            foreach (var item in _Childs)
            {
                Action<WinBase> action = item.GetOnClickCallback();
                if (action != null)
                {
                    return action;
                }
            }
            return null;
        }
    }
    public Action<WinBase, bool> GetOnSelectCallback()
    {
        if (OnItemSelected != null)
        {
            return OnItemSelected;
        }
        else
        {
            foreach (var item in _Childs)
            {
                Action<WinBase, bool> action = item.GetOnSelectCallback();
                if (action != null)
                {
                    return action;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Interior nodes forward the callback and leave their own field unchanged; only nodes without
    /// children store it, so it ends up on every leaf.
    /// </summary>
    public virtual void SetOnClickCallback(Action<WinBase> clickCallback)
    {
        if (_Childs.Count > 0)
        {
            foreach (var item in _Childs)
            {
                item.SetOnClickCallback(clickCallback);
            }
        }
        else
        {
            OnItemClicked = clickCallback;
        }
    }

    public virtual void SetOnSelectCallback(Action<WinBase, bool> selectCallback)
    {
        if (_Childs.Count > 0)
        {
            foreach (var item in _Childs)
            {
                item.SetOnSelectCallback(selectCallback);
            }
        }
        else
        {
            OnItemSelected = selectCallback;
        }
    }

    /// <summary>
    /// Deselects every direct child, then selects the given one; passing null leaves all children
    /// deselected.
    /// </summary>
    public void SetSelectChild(WinBase defaultFocusWin)
    {
        foreach (var child in _Childs)
        {
            child.IsSelected = false;
        }
        if (defaultFocusWin != null)
        {
            defaultFocusWin.IsSelected = true;
        }
    }

    /// <summary>
    /// Recursively clears selection and the chosen-child record in the whole subtree, so the next
    /// selection picks a default child afresh.
    /// </summary>
    void DeSelectChild()
    {//cansel select childre
        _isSelectedChild = false;
        IsSelected = false;
        foreach (var child in _Childs)
        {
            child.DeSelectChild();
        }
    }
    /// <summary>
    /// On a selected node, chooses defaultFocus or the first enabled child and then recurses into
    /// every child, so unselected children clear their own subtrees; on an unselected node,
    /// deselects the whole subtree. Unlike the setter, it ignores _isSelectedChild and always
    /// chooses again.
    /// </summary>
    public void SelectDefault()
    {
        bool hasChildSelected = false;
        if (IsSelected)
        {
            foreach (var item in _Childs)
            {
                if (defaultFocus)
                {
                    _isSelectedChild = true;
                    if (item == defaultFocus)
                    {
                        item.IsSelected = true;
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                else
                {
                    if (!hasChildSelected)
                    {
                        if (item.IsEnable)
                        {
                            _isSelectedChild = true;
                            item.IsSelected = true;
                            hasChildSelected = true;
                        }
                    }
                    else
                    {
                        item.IsSelected = false;
                    }
                }
                item.SelectDefault();
            }
        }
        else
        {
            DeSelectChild();
        }
    }
    public bool IsSelected
    {
        get
        {
            return _isSelected;
        }
        set
        {
            // Order matters: the state is stored and shown through SetSelect and SetFocus,
            // ancestors are selected next, and only then is a default child chosen for this node.
            _isSelected = value;
            SetSelect(_isSelected);
            SetFocus(value);
            if (_isSelected && parent && !parent.IsSelected)
            {
                parent.IsSelected = true;
            }

            if (_isSelected)//可以选中
            {
                bool hasChildSelected = false;
                // Children are chosen only on the first selection or when NeedReSelectDefault is
                // set. Without defaultFocus, disabled children are deselected until the first
                // enabled one is selected: children A (disabled), B, C end as false, true, false.
                if ((!_isSelectedChild) || (NeedReSelectDefault))
                {//没有记录过
                    foreach (var item in _Childs)
                    {
                        if (defaultFocus)
                        {
                            _isSelectedChild = true;
                            if (item == defaultFocus)
                            {
                                item.IsSelected = true;
                            }
                            else
                            {
                                item.IsSelected = false;
                            }
                        }
                        else
                        {
                            if (!hasChildSelected)
                            {
                                if (item.IsEnable)
                                {
                                    _isSelectedChild = true;
                                    item.IsSelected = true;
                                    hasChildSelected = true;
                                }
                                else
                                {
                                    item.IsSelected = false;
                                }
                            }
                            else
                            {
                                item.IsSelected = false;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True only when the flag is set and the GameObject itself is active; activeSelf ignores
    /// whether parent objects are active, and the setter changes just the flag.
    /// </summary>
    public bool IsEnable
    {
        get
        {
            return _isEnable && IsShowing;
        }
        set
        {
            _isEnable = value;
        }
    }

    public bool IsShowing
    {
        get
        {
            return this.gameObject.activeSelf;
        }
    }

    /// <summary>
    /// Every key handler starts with this gate, so keys never reach a disabled, hidden or
    /// unselected node or its subtree.
    /// </summary>
    public bool canDoEvent
    {
        get
        {
            if (!IsEnable)
            {
                return false;
            }
            if (!IsSelected)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Leaf click callback installed by Init: calls UnClick on every other direct child, then
    /// passes the clicked item to this node's OnItemClicked.
    /// </summary>
    void ItemClick(WinBase item)
    {
        foreach (var child in _Childs)
        {
            if (item != child)
            {
                child.UnClick();
            }
        }
        if (OnItemClicked != null)
        {
            OnItemClicked(item);
        }
    }
    public virtual void UnClick()
    {

    }

    /// <summary>
    /// Skips disabled children; focus true flows down only while this node is selected, while focus
    /// false always flows to enabled children.
    /// </summary>
    public virtual void SetFocus(bool isFocus)
    {
        foreach (var child in _Childs)
        {
            if (!child.IsEnable)
            {
                continue;
            }
            if (isFocus)
            {
                if (IsSelected)
                {
                    child.SetFocus(isFocus);
                }
            }
            else
            {
                child.SetFocus(isFocus);
            }
        }
    }

    /// <summary>
    /// Back, OK and Menu consume nothing in the base class: the result is true only if some
    /// descendant's override returns true, so in a tree of plain WinBase nodes these keys always
    /// return false.
    /// </summary>
    public virtual bool OnBackButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnBackButtonClick())
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnOkButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnOkButtonClick())
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnMenuButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnMenuButtonClick())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// After every eligible child declines, this node tries to move selection to its upper
    /// neighbour, so the deepest selected node with a usable link moves first.
    /// </summary>
    public virtual bool OnUpButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnUpButtonClick())
            {
                return true;
            }
        }
        if (ChangeSelected(DIRECTION_KEY_TYPE.UP))
        {
            return true;
        }
        return false;
    }
    public virtual bool OnDownButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnDownButtonClick())
            {
                return true;
            }
        }
        if (ChangeSelected(DIRECTION_KEY_TYPE.DOWN))
        {
            return true;
        }
        return false;
    }
    public virtual bool OnRightButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnRightButtonClick())
            {
                return true;
            }
        }
        if (ChangeSelected(DIRECTION_KEY_TYPE.RIGTH))
        {
            return true;
        }
        return false;
    }
    public virtual bool OnLeftButtonClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnLeftButtonClick())
            {
                return true;
            }
        }
        if (ChangeSelected(DIRECTION_KEY_TYPE.LEFT))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Release handlers only forward to children and never change selection.
    /// </summary>
    public virtual bool OnRightButtonUpClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnRightButtonUpClick())
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnLeftButtonUpClick()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnLeftButtonUpClick())
            {
                return true;
            }
        }

        return false;
    }

    public virtual bool OnUpButtonPressUp()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnUpButtonPressUp())
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnDownUpButtonPressUp()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnDownUpButtonPressUp())
            {
                return true;
            }
        }
        return false;
    }

    public virtual bool OnOkButtonPressUp()
    {
        if (!canDoEvent)
        {
            return false;
        }
        foreach (var child in _Childs)
        {
            if (!child.canDoEvent)
            {
                continue;
            }
            if (child.OnOkButtonPressUp())
            {
                return true;
            }
        }
        return false;
    }

    public virtual void SetSelected(bool flag)
    {
        IsSelected = flag;
    }


    //win link
    public bool HasChild(WinBase win)
    {
        foreach (var item in _Childs)
        {
            if (item == win)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ignores duplicates; only the parent field and the child list change, not the transform
    /// hierarchy, so a later Init rebuild drops this entry.
    /// </summary>
    public virtual void AddChild(WinBase win)
    {
        if (!HasChild(win))
        {
            win.parent = this;
            _Childs.Add(win);
        }
    }
}
