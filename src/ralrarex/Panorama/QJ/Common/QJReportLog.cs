namespace ralrarex.Panorama.QJ.Common
{
    /// <summary>
    /// 播放场景的上报；上报由SceneCtrl.CountOffByType发出
    /// </summary>
    public class QJReportLog
    {
    }
}
