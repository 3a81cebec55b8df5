/*
 * Overrides the shared player info panel so the name wraps, pause and seek tips are never shown,
 * and progress updates change nothing.
 */
using UnityEngine;
namespace ralrarex.onlinevideo
{
	public class OLLIveTelvafenInfoPanel : OLPlayerInfoPanelBase
	{
		/// <summary>
		/// Live panel for the Telvafen controller; shows volume as number and slider.
		/// </summary>
		public UILabel SoundLabel;
		public UISlider SoundSlider;

		public int ProgresChangeMult;
		
		public override void UpdateVolumeInfo (int currentVolume, int maxVolume)
		{
			base.UpdateVolumeInfo (currentVolume, maxVolume);
			
			SoundLabel.text = currentVolume.ToString ();
			// The slider shows the volume as a fraction of the maximum, so 7 of 15 gives about
			// 0.47.
			SoundSlider.value = (float)(currentVolume)/(float)(maxVolume);
		}


		public override void UpdateTitle(string movieName, string quality)
		{
			// A null or empty name hides the label.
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
            // Pause, GoForward and GoBackward stop here. Other types, and null, go on to the base
            // ShowTip.
            if ((tipType == TipType.Pause && tipType != null )
                || (tipType == TipType.GoForward && tipType != null)
                || (tipType == TipType.GoBackward && tipType != null))
                return;
            base.ShowTip(tipType);
        }

        private void OnDisable()
        {
			TitleTips.gameObject.SetActive(false);
        }

		public override void UpdatePlayProgres(int nSeek, int nAllSeek)
		{

		}
	}
}
