/*
 * Live-stream info panel for head control, with volume tips and lock or unlock tips handled as in
 * OLHeadControlInfoPanel, but with no set buttons or quality label. Pause, forward and backward
 * tips are suppressed, and progress updates do nothing.
 */
using UnityEngine;


namespace ralrarex.onlinevideo
{
	public class OLLiveHeadControlInfoPanel : OLPlayerInfoPanelBase
	{
		public UILabel IncreaseVolumeTipLabel;
		public UILabel DecreaseVolumeTipLabel;
		public UILabel UnMuteTipLabel;
		
		
		public GameObject m_LockTip;
		public GameObject m_UnlockTip;

		public override void UpdateVolumeInfo (int currentVolume, int maxVolume)
		{
			base.UpdateVolumeInfo (currentVolume, maxVolume);
			
			string value = currentVolume.ToString ();	
			IncreaseVolumeTipLabel.text = value;
			DecreaseVolumeTipLabel.text = value;
			UnMuteTipLabel.text = value;
		}

		public override void UpdatePlayProgres(int nSeek, int nAllSeek)
		{
			
		}
		
		public override void UpdateTitle(string movieName, string quality)
		{
			// A null or empty name hides the label instead of showing blank text.
			if(!string.IsNullOrEmpty(movieName))
			{
				NameLabel.text = movieName;
                Util.LabelWarp(NameLabel);
				NameLabel.gameObject.SetActive(true);
			}
			else
			{
				NameLabel.gameObject.SetActive(false);
			}
		}

        public override void ShowTip(TipType? tipType)
        {
            if ((tipType == TipType.Pause && tipType != null )
                || (tipType == TipType.GoForward && tipType != null)
                || (tipType == TipType.GoBackward && tipType != null))
                return;
            base.ShowTip(tipType);
        }

		private void OnDisable()
		{
			// TitleTips is hidden so it does not linger when the panel is shown again.
			TitleTips.gameObject.SetActive(false);
		}


		protected override void CheckStatus()
		{
            if (_startHideBasicInfo && Time.time - _basicInfoShowTime > DelayTime)
            {
                BasicInfo.SetActive(false);
                if (GuideCallback != null)
                {
                    GuideCallback();
                }
            }
	
			if (_startHideTipInfo && Time.time - _tipInfoShowTime > DelayTime)
			{
                // ShowTip ignores Pause in this class, so a paused player leaves Tips untouched
                // after the delay. Only an unpaused player has them hidden.
                if (_paused)
				    ShowTip (OLPlayerInfoPanelBase.TipType.Pause);
                else
                    Tips.SetActive(false);
			}
		}
		
		
		
		public void IsShowLockTip(bool isChange)
		{
			// Only the first call ever shows the unlock tip. That call marks the guide finished,
			// so later calls switch to the lock tip.
			if(!PlayerData.IsGuideFinished(GuideType.OLHeadControlUnlock))
			{
				m_UnlockTip.SetActive(isChange);
				m_LockTip.SetActive(false);
				
				PlayerData.FinishGuide (GuideType.OLHeadControlUnlock);
			}
			else
			{
				m_LockTip.SetActive(isChange);
				m_UnlockTip.SetActive(false);
			}
		}


	}
}
