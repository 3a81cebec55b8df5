/*
 * Quit confirmation window: showing it activates the object and grabs input control, hiding it
 * releases control and deactivates it, and the back button just hides it. A focus change is
 * applied one frame later. Losing focus clears both buttons; gaining focus while selected
 * preselects OK, unless head control is on, in which case neither button is marked.
 */
using UnityEngine;
using System.Collections;
using NorteNor;

/// <summary>
/// 退出窗口控制脚本
/// </summary>
public class QuitWindow : SwitchableWin {

/// <summary>
/// 退出窗口确认按钮
/// </summary>
	public NodeControl mOkButton;

/// <summary>
/// 退出窗口取消按钮
/// </summary>
	public NodeControl mCancelButton;

	private void Awake()
	{
		initMgr();
	}

	// Update is called once per frame
	void Update () {
	}

	public override void Show()
	{
        gameObject.SetActive(true);
		
		GrabControl();
	}

	public override void Hide()
	{
		DropControl();

        gameObject.SetActive(false);
	}
	
	public override bool OnBackButtonClick()
	{
		Hide();
		return true;
	}

	/// <summary>
	/// 设置焦点
	/// </summary>
	/// <param name="isFocus">是否有焦点.</param>
	public override void SetFocus(bool isFocus)
	{
		// The coroutine only starts while this component is enabled.
		if (this.enabled)
			StartCoroutine(EnFocus(isFocus));
	}

    IEnumerator EnFocus(bool isFocus)
    {
        yield return null;
		
		if (!isFocus)
		{
			mOkButton.IsSelected = false;
			mCancelButton.IsSelected = false;
		}
		else if (IsSelected)
		{
			if (PlayerData.HeadControl)
			{
				mOkButton.IsSelected = false;
				mCancelButton.IsSelected = false;
			}
			else
			{
				mOkButton.m_bSelect = false;
				mOkButton.IsSelected = true;
				mCancelButton.IsSelected = false;
			}
		}
    }
}
