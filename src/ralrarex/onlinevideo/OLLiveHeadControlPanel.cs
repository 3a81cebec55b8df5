/*
 * Control panel for live playback driven by head focus. Focusing items shows or hides the toolbar
 * and the center cross. Selecting items runs volume, mute, menu, refresh, view adjustment or view
 * locking. Locking the view polls head roll every half second until a tilt into set ranges unlocks
 * it, and then the one-time control guide may run.
 */
using UnityEngine;
using System.Collections;
namespace ralrarex.onlinevideo
{
	public class OLLiveHeadControlPanel : OLPlayerControlPanelBase
	{
		public UISprite MuteButtonSprite;
		public UISprite MuteButtonFocusSprite;
		
		public GameObject m_GuideObject;
		public OperatableItem[] ItemList;
		
		private bool m_IsShowToolbar = false;

		private void Start()
		{
			// Replaces any items with ItemList and hooks the guide to the info panel's
			// GuideCallback, which fires when basic info times out.
			m_playMode = PLAY_MODE.playLive;
			ClearItems();
			AddItems(ItemList);
			InfoPanel.GuideCallback = OnGuideCallback;
		}



		public override void Show (bool show, bool paused, bool mute)
		{
			base.Show(show, paused, mute);
			
			// Runs after base Show so the sprites match Mute.
			UpdateMuteButton();
		}

		public override void HideAllGuide()
		{
			m_GuideObject.SetActive(false);
		}


        public override void OnBackButtonClick()
        {
            // While the view is locked, back resets the view instead of confirming exit.
            if (IsLockView)
            {
                ResetView();
                return;
            }

            ConfirmAndBack();
        }

		protected override void OnItemSelected (OperatableItem operatableItem)
		{
			base.OnItemSelected (operatableItem);
			OLPlayerControlItem item = (OLPlayerControlItem)operatableItem;

			Debug.LogWarning("OnItemSelected" + item.Type.ToString());
			switch (item.Type) {
			case OLPlayerControlItemType.Cancel:
				Back();
				break;
			case OLPlayerControlItemType.RefreshPlay:
				Continue();
				break;
				
			case OLPlayerControlItemType.AddVolume:
				IncreaseVolume();
				break;
			case OLPlayerControlItemType.DecreaseVolume:
				DecreaseVolume();
				break;
			case OLPlayerControlItemType.Mute:
				ToggleMute();
				break;
			case OLPlayerControlItemType.Settings:
				ToggleMenu();
				break;
			case OLPlayerControlItemType.Guide:
				m_GuideObject.SetActive(false);
				break;
			case OLPlayerControlItemType.AdjustView:
                AdjustmentView.Instance.OnSelectCallback(item);
                    
				break;
			case OLPlayerControlItemType.LockView:
				ToggleLockView();
				break;
			default:
				break;
			}
		}
		
        /// <summary>
        /// 切换视角是否跟着头部的操作而转动
        /// </summary>
		private void ToggleLockView()
		{
			// This only ever locks. It locks and saves the view, turns the tracker on, hides basic
			// info, shows the unlock tip, then polls every 0.5 s for the unlock gesture.
			SceneInitializer.Instance.SetViewLock(true, false);
            PlayerData.SetViewLock(true);

			PlayerData.StartTracker = true;
			
			InfoPanel.BasicInfo.SetActive( false );
			StartCoroutine(ShowUnlockTip());
			
			InvokeRepeating ("HeadControlUnlockView", 0, .5f);
			
		}
		
		
		private IEnumerator ShowUnlockTip()
		{
			// InfoPanel must be an OLLiveHeadControlInfoPanel. The tip stays for five seconds. The
			// false call then hides both tips, because the first call already finished the guide.
			OLLiveHeadControlInfoPanel infoPanel = (OLLiveHeadControlInfoPanel)InfoPanel;
			
			infoPanel.IsShowLockTip(true);
			yield return new WaitForSeconds(5);
			infoPanel.IsShowLockTip(false);
		}
		
		private void HeadControlUnlockView()
		{
			bool flag = false;
			Vector3 eulerAngles = Mojing.SDK.headPose.Orientation.eulerAngles;
			
			if( PlayerData.ScreenFlipped )
			{
				// The flipped ranges are the normal ones shifted by 180 degrees. Ends are
				// exclusive: unflipped, z = 300 unlocks, but z = 270 never unlocks in either mode.
				if((eulerAngles.z > 210 && eulerAngles.z < 270) || (eulerAngles.z > 90 && eulerAngles.z < 150))
				{
					flag = true;
				}
			}
			else
			{
				if ((eulerAngles.z > 270 && eulerAngles.z < 330) || (eulerAngles.z > 30 && eulerAngles.z < 90))
				{
					flag = true;
				}
			}
			
			if(flag)
			{
				// After unlocking, the guide check runs and polling stops, so this fires only once
				// per lock.
				SceneInitializer.Instance.SetViewLock(false, true);
				PlayerData.SetViewLock(false);
				
				OnGuideCallback();
				CancelInvoke("HeadControlUnlockView");
			}
			
		}
		private void UpdateMuteButton()
		{
			if(Mute)
			{
				MuteButtonSprite.spriteName = "btn_nosound";
				MuteButtonFocusSprite.spriteName = "btn_nosound_focus";
			}
			else
			{
				MuteButtonSprite.spriteName = "btn_sound";
				MuteButtonFocusSprite.spriteName = "btn_sound_focus";
			}
		}

		protected override void OnItemGotFocus (OperatableItem operatableItem)
		{
			base.OnItemGotFocus (operatableItem);
            OLPlayerControlItem item = (OLPlayerControlItem)operatableItem;

            // m_IsShowToolbar is set when focus leaves the ShowToolbar item. While it is set,
            // focusing any typed item first hides basic info at once.
            if (item.Type != OLPlayerControlItemType.None && m_IsShowToolbar)
                InfoPanel.HideBasicInfoNow();
		
			
			switch (item.Type) {
			case OLPlayerControlItemType.Guide:
				break;
			case OLPlayerControlItemType.ShowToolbar:
                // While the view is locked, the toolbar items do nothing.
                if (!OnlineVideoManager.Instance.IsViewLock())
                {
				    m_IsShowToolbar = false;
				    InfoPanel.ShowBasicInfo(false);
                }
				break;
			case OLPlayerControlItemType.HideToolbar:
                if (!OnlineVideoManager.Instance.IsViewLock())
                {
                    InfoPanel.HideBasicInfoNow();
                }
				break;
			case OLPlayerControlItemType.HidePanel:
				// The center cross hides while HidePanel has focus, unless playback is paused.
				// Losing focus shows it again.
				if(OnlineVideoPlayerWindow.Status != OLVideoPlayStatus.Paused)
				{
					CenterCross.Instance.Show( false );
				}
				break;
			case OLPlayerControlItemType.Continue:
				break;
			case OLPlayerControlItemType.None:
				
				break;
			default:
				InfoPanel.ShowBasicInfo(false);
				break;	
			} 
		}	
		protected override void OnItemLostFocus (OperatableItem operatableItem)
		{
			base.OnItemLostFocus (operatableItem);
			OLPlayerControlItem item = (OLPlayerControlItem)operatableItem;
			
			switch (item.Type) {
			case OLPlayerControlItemType.Guide:
				break;
			case OLPlayerControlItemType.HidePanel:
				CenterCross.Instance.Show( true );
				break;
			case OLPlayerControlItemType.ShowToolbar:
				m_IsShowToolbar = true;
				break;
			default:
				// Basic info stays up while the menu is open or playback is paused.
				if (!IsShowingMenu && !Paused)
				{	
					InfoPanel.HideBasicInfo();	
				}	
				break;	
			} 
			
		}		
		/// <summary>
		/// Skips the base method. It pauses MediaController if present, sets Paused and fires
		/// PauseCallback.
		/// </summary>
		public override void Pause ()
		{
			
				Debug.LogWarning(string.Format("pause----------------"));
			if(MediaController)
			{
				MediaController.Pause ();
			}
			Paused = true;
			if(PauseCallback != null)
			{
				PauseCallback ();
			}
		}
		
		
		public override void Continue ()
		{
			// Unlike Pause, this makes no MediaController call.
			Debug.LogWarning(string.Format("continue--------------------"));
			InfoPanel.ShowPauseTip(false);
			Paused = false;
            if (ContinueCallback != null)
            {
                ContinueCallback();
            }
		}
		
		public override void IncreaseVolume ()
		{
			base.IncreaseVolume();
			UpdateMuteButton();
		}
		
		public override void DecreaseVolume ()
		{
			base.DecreaseVolume();
			UpdateMuteButton();
		}
		
		public override void ToggleMute ()
		{
			base.ToggleMute();
			UpdateMuteButton();
		}



		private void OnGuideCallback()
		{
            // Does nothing while the view is locked. HeadControlUnlockView calls it again after
            // unlocking.
            if(OnlineVideoManager.Instance.IsViewLock())
                return;
			// The guide shows once, for three seconds. After that, the callback detaches itself
			// from InfoPanel.
			if(!PlayerData.IsGuideFinished(GuideType.OLPlayerControl))
			{
				StartCoroutine(DelayGuideHide());
				PlayerData.FinishGuide (GuideType.OLPlayerControl);
			}
			else
			{
				InfoPanel.GuideCallback=null;
			}
		}
		
		private IEnumerator DelayGuideHide()
		{
			m_GuideObject.SetActive(true);
			yield return new WaitForSeconds(3);	
			m_GuideObject.SetActive(false);
		}
	}
}
