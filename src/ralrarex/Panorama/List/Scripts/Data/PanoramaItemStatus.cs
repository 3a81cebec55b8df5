/*
 * Lifecycle states of a panorama resource from purchase through download, plus Waited, which
 * DYItemStatus does not have.
 */
namespace ralrarex.Panorama.List.Scripts.Data
{
    /// <summary>
    /// 资源状态
    /// </summary>
    public enum PanoramaItemStatus
    {
        None,
        NotBuy,
        NotDownloaded,
        Downloading,
        Pause,
        Downloaded,
        Waited
    }

}
