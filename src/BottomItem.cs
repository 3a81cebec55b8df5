/*
 * Makes a bottom-bar launcher item that moves to local z -30 when selected and back to 0 when
 * deselected. On a click it deselects itself and, depending on its event id, opens the quit prompt
 * or moves the launcher container one page back or forward.
 */
using UnityEngine;
using LaunchMemuManager;
using Calrobex.Net;
using LitJson;

[RequireComponent(typeof(BoxCollider))]
public class BottomItem : NodeControl
{
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public override void SetSelect(bool bFlag)
	{
		base.SetSelect(bFlag);
		if(bFlag)
		{
			TweenPosition.Begin(gameObject,0.1f,new Vector3(transform.localPosition.x, transform.localPosition.y, -30));
		}
		else
		{
			TweenPosition.Begin(gameObject,0.1f,new Vector3(transform.localPosition.x, transform.localPosition.y, 0));
		}
	}

	public override void OnClick()
	{
		if(IsEnable && m_canDoEvent)
		{
			OnOkButtonClick();
		}
	}

	public override bool OnOkButtonClick ()
	{
		// Only a selected item acts. Otherwise it returns false and the click does nothing.
		if(!m_bSelect)
		{
			return false;
		}
		
		SetSelect(false);
		switch(m_eEventId)
		{
		case LAUNCHER_EVENT.LAUNCHER_EVENT_Quit:
			launcherMgr.Instance.ShowQuit(true);
			break;
		case LAUNCHER_EVENT.LAUNCHER_EVENT_PageLast:
			LauncherContainer.Instance.prePage();
			break;
		case LAUNCHER_EVENT.LAUNCHER_EVENT_PageNext:
			LauncherContainer.Instance.nextPage();
			break;
		}
		
		return true;
	}
}
