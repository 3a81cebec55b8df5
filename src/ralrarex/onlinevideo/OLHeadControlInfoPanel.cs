/*
 * Info panel for the head-controlled player. It shows the title with a set suffix and a quality
 * label, volume numbers on the tip labels, back and next set buttons, and lock or unlock tips.
 * CheckStatus hides basic info and tips once DelayTime has passed since they were shown.
 * IsShowLockTip chooses between the two tips by whether the unlock guide is finished.
 */
using UnityEngine;

namespace ralrarex.onlinevideo
{
    public class OLHeadControlInfoPanel : OLPlayerInfoPanelBase
	{
		public UILabel IncreaseVolumeTipLabel;
		public UILabel DecreaseVolumeTipLabel;
		public UILabel UnMuteTipLabel;

	
		public GameObject m_LockTip;
		public GameObject m_UnlockTip;

		public BoxCollider m_BackSetButton;
        public BoxCollider m_NextSetButton;


        public override void InitSetInfo(int curSet, int maxSet)
        {
            base.InitSetInfo(curSet, maxSet);

            // curSet is zero-based. With maxSet 10, curSet 0 disables and grays back, and curSet 9
            // disables and grays next. A disabled collider can no longer be hit.
            m_BackSetButton.enabled = curSet > 0;
            m_NextSetButton.enabled = curSet < maxSet - 1;

            UISprite backSprite = m_BackSetButton.gameObject.GetComponent<UISprite>();
            UISprite nextSprite = m_NextSetButton.gameObject.GetComponent<UISprite>();

            backSprite.color = (curSet > 0) ? Color.white : Color.gray;
            nextSprite.color = (curSet < maxSet - 1) ? Color.white : Color.gray;
        }


		public override void UpdateVolumeInfo (int currentVolume, int maxVolume)
		{
			base.UpdateVolumeInfo (currentVolume, maxVolume);
			
			// All three tip labels get the same number, whichever one is visible.
			string value = currentVolume.ToString ();	
			IncreaseVolumeTipLabel.text = value;
			DecreaseVolumeTipLabel.text = value;
			UnMuteTipLabel.text = value;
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
                // A paused player gets the pause tip again instead of an empty tip area.
                if (_paused)
				    ShowTip (OLPlayerInfoPanelBase.TipType.Pause);
                else
                    Tips.SetActive(false);
			}
		}
		
		public override void UpdateTitle (string movieName, string quality)
		{
			// A null name hides the label, but an empty string still shows it.
			if (movieName != null) {
				NameLabel.gameObject.SetActive (true);
				string set = string.Empty;
                // For detail types 2, 3 and 4, a one-based set suffix is appended, so CurrentSet 0
                // shows as 1.
                bool tvAndCartoonType = OnlineVideoPlayerWindow.Instance.Detail.TypeId == 2 || OnlineVideoPlayerWindow.Instance.Detail.TypeId == 3 || OnlineVideoPlayerWindow.Instance.Detail.TypeId == 4;
                if (tvAndCartoonType)
                {
                    if (OnlineVideoPlayerWindow.CurrentSet != null)
                        set = "  第" + (OnlineVideoPlayerWindow.CurrentSet.Value + 1).ToString() + "集";
                    else
                        set = string.Empty;
                }
               
				NameLabel.text = StringHelper.Truncate (movieName, 40) + set;
			} else {
				NameLabel.gameObject.SetActive (false);
			}
			
			if (quality == null) {
				QualityObj.SetActive (false);
			} else {
				// Quality is placed at the name's x plus its printed width plus 100. A name 230.4
				// wide puts it 330 to the right.
				int width = Mathf.RoundToInt (this.NameLabel.printedSize.x) + 100;
				QualityObj.transform.localPosition = new Vector3 (NameLabel.transform.localPosition.x + width, 0, 0);
				QualityObj.SetActive (true);
				switch (quality) {
				case "240":
					QualityLabel.text = "流畅";
					break;
				case "480":
					QualityLabel.text = "标清";
					break;			
				case "720":
					QualityLabel.text = "高清";
					break;
				case "1080":
					QualityLabel.text = "超清";
					break;			
				// Quality codes other than 240, 480, 720 and 1080 hide the quality object.
				default:
					QualityObj.SetActive (false);
					break;
				}
			}
		}
		
		/// <summary>
		/// Both tips are cleared so neither one reappears when the panel is enabled again.
		/// </summary>
		private void OnDisable()
		{
			m_LockTip.SetActive(false);
			m_UnlockTip.SetActive(false);
		}

		public void IsShowLockTip(bool isChange)
		{
			// The first call shows the unlock tip and marks the guide finished. Every later call,
			// including a hiding call with false, works on the lock tip and clears the unlock tip.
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
