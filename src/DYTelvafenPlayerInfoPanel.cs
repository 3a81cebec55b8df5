/*
 * Adds a numeric label and a slider to the base volume display.
 */
using UnityEngine;

public class DYTelvafenPlayerInfoPanel : DYPlayerInfoPanelBase
{
    public UILabel SoundLabel;
    public UISlider SoundSlider;

    public override void UpdateVolumeInfo(int currentVolume, int maxVolume)
    {
        base.UpdateVolumeInfo(currentVolume, maxVolume);
        this.SoundLabel.text = currentVolume.ToString();
        // The slider shows a fraction: 7 of 15 gives about 0.47.
        this.SoundSlider.value = (float)currentVolume / (float)maxVolume;
    }
}
