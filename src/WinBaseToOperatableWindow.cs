/*
 * Adapts WinBase key routing to an OperatableWindow on the same GameObject: each handler override
 * passes its key to that component and returns true, so keys are always consumed here and never
 * reach children or neighbour moves. Start builds the tree before it looks the component up.
 */
using UnityEngine;


public class WinBaseToOperatableWindow: WinBase
{
    private OperatableWindow _Window;
    public bool SelectOnEnable =true;

    void Start()
    {
        Init();
        this._Window = this.GetComponent<OperatableWindow>();
    }

    /// <summary>
    /// Unity calls OnEnable before the first Start, so the first selection runs before Init has
    /// filled _Childs; later activations select with the children already known.
    /// </summary>
    void OnEnable()
    {
        if (SelectOnEnable)
        {
            IsSelected = true;
        }
    }

    public override bool OnBackButtonClick()
    {
        _Window.OnBackButtonClick();
        return true;
    }

    public override bool OnOkButtonClick()
    {
        _Window.OnOkButtonClick();
        return true;
    }

    public override bool OnMenuButtonClick()
    {
        _Window.OnMenuButtonClick();
        return true;
    }

    public override bool OnUpButtonClick()
    {
        _Window.OnUpButtonClick();
        return true; ;
    }

    public override bool OnDownButtonClick()
    {
        _Window.OnDownButtonClick();
        return true;
    }

    public override bool OnRightButtonClick()
    {
        _Window.OnRightButtonClick();
        return true; ;
    }

    public override bool OnLeftButtonClick()
    {
        _Window.OnLeftButtonClick();
        return true;
    }

    public override bool OnRightButtonUpClick()
    {
        // The release names differ here: this maps to OnRightButtonUp on the window.
        _Window.OnRightButtonUp();
        return true;
    }

    public override bool OnLeftButtonUpClick()
    {
        _Window.OnLeftButtonUp();
        return true;
    }

    public override bool OnUpButtonPressUp()
    {
        _Window.OnUpButtonPressUp();
        return true;
    }

    public override bool OnDownUpButtonPressUp()
    {
        _Window.OnDownButtonPressUp();
        return true;
    }

    public override bool OnOkButtonPressUp()
    {
        _Window.OnOkButtonPressUp();
        return true;
    }
}
