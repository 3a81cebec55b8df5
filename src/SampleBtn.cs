/*
 * A selectable button that swaps a background graphic for a focus graphic and toggles a selection
 * marker on click, passing each change to the OnItemSelected and OnItemClicked callbacks it
 * inherits. Start hides the marker. Every graphic is null-checked, so any of the three may be left
 * unassigned.
 */
using UnityEngine;

public class SampleBtn : WinBase
{
    public GameObject m_Bg;
    public GameObject m_Focus;
    public GameObject m_Select;
    void Start ()
    {
		Init();
        if (m_Select != null) m_Select.SetActive(false);
    }

    public override void SetSelect(bool bFlag)
    {
        if (OnItemSelected != null)
        {
            OnItemSelected(this, bFlag);
        }
        if (bFlag)
        {
            if (m_Bg != null) m_Bg.SetActive(false);
            if (m_Focus != null) m_Focus.SetActive(true);
        }
        else
        {
            if (m_Bg != null) m_Bg.SetActive(true);
            if (m_Focus != null) m_Focus.SetActive(false);
        }
    }

    public override void SetFocus(bool isFocus)
    {
        //不用SetSelect，但需回调给管理器处理
        if (OnItemSelected != null)
        {
            OnItemSelected(this, isFocus);
        }
        // The focus graphic shows only when focus is requested and IsSelected is already true;
        // otherwise the background returns, though the callback still receives isFocus unchanged.
        if (isFocus && this.IsSelected)
        {
            if (m_Bg != null) m_Bg.SetActive(false);
            if (m_Focus != null) m_Focus.SetActive(true);
        }
        else
        {
            if (m_Bg != null) m_Bg.SetActive(true);
            if (m_Focus != null) m_Focus.SetActive(false);
        }
    }

    public override void OnClick()
    {
        //处理按钮自身状态
        if (m_Select != null)
        {

            // Each click flips the marker from its current activeSelf, and the click callback
            // fires after the marker has changed.
            if (m_Select.activeSelf)
            {
                m_Select.SetActive(false);
            }
            else
            {
                m_Select.SetActive(true);
            }
        }

        if (OnItemClicked != null)
        {
            OnItemClicked(this);
        }
    }
    public override bool OnOkButtonClick()
    {
        OnClick();
        return true;
    }
}
