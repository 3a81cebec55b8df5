/// <summary>
/// Info panel that runs the base volume update and then writes the current volume as plain text
/// into the increase, decrease and unmute tips; maxVolume reaches only the base.
/// </summary>
public class DYHeadControlInfoPanel : DYPlayerInfoPanelBase
{
    public UILabel IncreaseVolumeTipLabel;

    public UILabel DecreaseVolumeTipLabel;

    public UILabel UnMuteTipLabel;

    public override void UpdateVolumeInfo(int currentVolume, int maxVolume)
    {
        base.UpdateVolumeInfo(currentVolume, maxVolume);
        string str = currentVolume.ToString();
        IncreaseVolumeTipLabel.text = str;
        DecreaseVolumeTipLabel.text = str;
        UnMuteTipLabel.text = str;
    }
}
