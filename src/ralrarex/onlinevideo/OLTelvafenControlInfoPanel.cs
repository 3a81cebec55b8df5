/*
 * Extends the base info panel with a volume label and slider. It also rewrites the seek tips to
 * show a direction word and the current seek multiplier in place of the time. ProgresChangeMult is
 * set by the control panel, with positive meaning forward and negative meaning backward.
 */
using UnityEngine;
using com.mobject.mediacore;
using com.Mobject.EasyVR;

namespace ralrarex.onlinevideo
{
    public class OLTelvafenControlInfoPanel : OLPlayerInfoPanelBase
    {
        public UILabel SoundLabel;
        public UISlider SoundSlider;

        public int ProgresChangeMult = 0;
        public override void UpdateVolumeInfo(int currentVolume, int maxVolume)
        {
            base.UpdateVolumeInfo(currentVolume, maxVolume);
            SoundLabel.text = currentVolume.ToString();
            // The slider shows current over max as a fraction.
            SoundSlider.value = (float)currentVolume / maxVolume;
        }

        public override void UpdatePlayProgres(int nSeek, int nAllSeek)
        {
            base.UpdatePlayProgres(nSeek, nAllSeek);
            string temp = "快进";
            if (ProgresChangeMult < 0)
                temp = "快退";
            // The base call first writes the time into both tip labels. These lines then replace
            // it with the direction word and the absolute multiplier. For example, -3 gives the
            // backward word followed by "  X 3".
            GoForwardTipLabel.text = temp + "  X " + Mathf.Abs(ProgresChangeMult);
            GoBackwardTipLabel.text = temp + "  X " + Mathf.Abs(ProgresChangeMult);
        }
    }
}
