/*
 * Shows or hides the title row's filter, title menu, delete and voice search objects to match the
 * current title type. UpdateToolbar stores the last type other than VoiceSearch, with its item
 * flag, in m_LastOnlineVideoTitleType. A later call with a null type restores that toolbar.
 * BackToTitle finds a title item by type and can move focus to it.
 */
using UnityEngine;

public class OnlineVideoTitlePanel : HorizontalPanel {
	public struct LastOnlineVideoTitleType
	{
		public OnlineVideoTitleType? m_LastOnlineVideoTitleType;
		public bool m_Addition;

	}
	
	public OperatableItem mDefaultItem;
	public GameObject m_Filter;
	public GameObject VoiceSearchButton;
	public GameObject m_TitleMenu;
	public GameObject m_Delete;
	
	public LastOnlineVideoTitleType m_LastOnlineVideoTitleType;
	
	public override void SetSelected(bool selected)
	{
		base.SetSelected(selected);
		// When the panel gains selection and no item is picked yet, the default item is selected
		// so focus has a target.
		if(!SelectedItemIndex.HasValue && mDefaultItem != null && selected)
		{
			mDefaultItem.SetSelect(selected);
			mDefaultItem.Select();
		}
	}
	
	public void UpdateFocus(OnlineVideoTitleItem item) {
	}
	
	public OnlineVideoTitleItem BackToTitle(OnlineVideoTitleType titleType, bool focus) {
		foreach(OperatableItem item in Items) {
			// Every item must be an OnlineVideoTitleItem, because the cast throws otherwise.
			OnlineVideoTitleItem titleItem = (OnlineVideoTitleItem)item;
			if(titleItem.TitleType == titleType) {
				if(focus) {
					// The old focused item loses focus before the match gains it. The first match
					// is returned, or null if no item matches.
					if(FocusedItemIndex.HasValue)
						Items[FocusedItemIndex.Value].LostFocus();
					titleItem.GotFocus();
				}
				return titleItem;
			}
		}
		return null;
	}
	
	public void UpdateToolbar(OnlineVideoTitleType? titleType,bool hasItem = true)
	{
			if(!titleType.HasValue)
			{
				titleType = m_LastOnlineVideoTitleType.m_LastOnlineVideoTitleType;
				hasItem = m_LastOnlineVideoTitleType.m_Addition;
			}
		
			if(titleType.HasValue)
			{
				switch(titleType.Value)
				{
					case OnlineVideoTitleType.TV:
					case OnlineVideoTitleType.Movie:
					// Any type not listed in another case also gets the full toolbar.
					default:
						m_Filter.SetActive(true);
						m_TitleMenu.SetActive(true);
						m_Delete.SetActive(false);
						VoiceSearchButton.SetActive(true);
						break;
					
					// Filter and delete are left in whatever state they already had.
					case OnlineVideoTitleType.ThreeD:
					case OnlineVideoTitleType.HD:
						m_TitleMenu.SetActive(false);
						VoiceSearchButton.SetActive(true);
						break;
					
					case OnlineVideoTitleType.Partner:
						m_TitleMenu.SetActive(false);
						m_Delete.SetActive(false);
						VoiceSearchButton.SetActive(true);
						break;
					
					case OnlineVideoTitleType.VoiceSearch:
						m_TitleMenu.SetActive(false);
						VoiceSearchButton.SetActive(true);
						break;
					
					case OnlineVideoTitleType.History:
						// With no items, filter and delete keep their state and only the menu and
						// voice search are hidden.
						if(!hasItem)
						{
							m_TitleMenu.SetActive(false);
							VoiceSearchButton.SetActive(false);
						}
						else
						{
							m_Filter.SetActive(false);
							m_TitleMenu.SetActive(true);
							m_Delete.SetActive(true);
							VoiceSearchButton.SetActive(false);
						}
						break;
				}
			}
			else
			{
				m_Filter.SetActive(true);
				m_TitleMenu.SetActive(true);
				m_Delete.SetActive(false);
				VoiceSearchButton.SetActive(true);
			}
			
			// A null titleType also passes, because null != VoiceSearch is true. Skipping
			// VoiceSearch keeps the earlier type for a later UpdateToolbar(null).
			if((titleType != OnlineVideoTitleType.VoiceSearch || !titleType.HasValue))
			{
				m_LastOnlineVideoTitleType.m_LastOnlineVideoTitleType = titleType;
				m_LastOnlineVideoTitleType.m_Addition = hasItem;
			}
		
	}
}
