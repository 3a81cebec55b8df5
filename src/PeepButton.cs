/*
 * Selectable back button that grows slightly when selected and, when clicked while enabled and
 * selected, returns to the launcher through PeepManager. m_bSelect, IsEnable and the overridden
 * methods come from WinBase.
 */
using UnityEngine;


[RequireComponent(typeof(BoxCollider))]
public class PeepButton : WinBase {
	

	
	public enum PEEP_EVENT{
				PEEP_EVENT_Back,
		}
	 
	
	
	//button选择光圈
	public GameObject m_selectSprite;
	
	public PEEP_EVENT m_eEventId = PEEP_EVENT.PEEP_EVENT_Back;
	
	private Vector3 SCALE_SIZE = new Vector3(0.1f,0.1f,0);
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void SetSelect(bool bFlag)
	{
		if(m_bSelect == bFlag)
			return;
		if(bFlag)
		{
			// Grows by 0.1 on x and y from the current scale over 0.2 s, e.g. from (1,1,1) to
			// (1.1,1.1,1). Deselecting tweens back to exactly one rather than subtracting the same
			// amount.
			TweenScale.Begin (this.gameObject, 0.2f, this.transform.localScale + SCALE_SIZE);
			if(m_selectSprite)
				m_selectSprite.SetActive(true);
		}
		else
		{
			TweenScale.Begin (this.gameObject, 0.2f, Vector3.one);
			if(m_selectSprite)
				m_selectSprite.SetActive(false);
		}
		m_bSelect = bFlag;
		
	}
	public override void	OnClick()
	{
		if(IsEnable)
			OnOkButtonClick();
	}

	public override bool	OnOkButtonClick()
	{
		// A click only acts on a selected button: it returns false when not selected and true
		// otherwise.
		if(!m_bSelect)
			return false;
		
		switch (m_eEventId)
		{
		case PEEP_EVENT.PEEP_EVENT_Back:
			
			PeepManager.Instance.BackLuncher();
			
			break;
		
			
		
		default:
			break;
		}
		return true;
	}
	
}
