/*
 * Shows volume as a percentage label and a slider, and switches the player's tip overlays. ShowTip
 * hides the individual tips, then shows the Tips container and toggles either the loading tip or
 * the basic info according to the tip kind.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
	public class TelvafenPlayerInfoPanel : PlayerInfoPanelBase
	{
		public UILabel SoundLabel;
		public UISlider SoundSlider;

		public override void UpdateVolumeInfo(int currentVolume, int maxVolume)
		{
			base.UpdateVolumeInfo (currentVolume, maxVolume);
			// The float ratio is truncated for the label: currentVolume 7 and maxVolume 15 give
			// 46.66, shown as "46%", while the slider gets 0.4667.
			int value = (int)((float)currentVolume / (float)maxVolume * 100);
			SoundLabel.text = value + "%";
			SoundSlider.value = (float)currentVolume / (float)maxVolume;
		}

		public override void ShowTip(PlayerInfoPanelBase.TipType? tipType)
		{
			// LoadingTip is not in this reset, so it changes only through the Loading and
			// HideLoading cases.
			Tips.SetActive(false);
			PauseTip.SetActive(false);
			AddVolumeTip.SetActive(false);
			DecreaseVolumeTip.SetActive(false);
			MuteTip.SetActive(false);
			UnMuteTip.SetActive(false);
			GoForwardTip.SetActive(false);
			GoBackwardTip.SetActive(false);
			// A null tip leaves the Tips container hidden and keeps the previous _currentTip.
			if (!tipType.HasValue)
			{
				return;
			}
			_currentTip = tipType;
			Tips.SetActive(true);
			if (tipType.HasValue)
			{
				switch (tipType.Value)
				{
				// Pause hides the basic info, while the volume, seek and mute tips show it.
				case PlayerInfoPanelBase.TipType.Pause:
					ShowBasicInfo(false);
					break;
				case PlayerInfoPanelBase.TipType.Loading:
					LoadingTip.SetActive(true);
					break;
				case PlayerInfoPanelBase.TipType.HideLoading:
					LoadingTip.SetActive(false);
					break;
				case PlayerInfoPanelBase.TipType.AddVolume:
					ShowBasicInfo(true);
					break;
				case PlayerInfoPanelBase.TipType.DecreaseVolume:
					ShowBasicInfo(true);
					break;
				case PlayerInfoPanelBase.TipType.GoForward:
					ShowBasicInfo(true);
					break;
				case PlayerInfoPanelBase.TipType.GoBackward:
					ShowBasicInfo(true);
					break;
				case PlayerInfoPanelBase.TipType.Mute:
					ShowBasicInfo(true);
					break;
				case PlayerInfoPanelBase.TipType.UnMute:
					ShowBasicInfo(true);
					break;
				}
			}
		}
	}
}
