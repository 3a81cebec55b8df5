/*
 * Names the kind of roaming asset to load: hotspot texture, surround texture, audio.
 */
namespace ralrarex.Panorama.QJ.Common
{
    /// <summary>
    /// 漫游资源类型
    /// </summary>
    public class AllTypeEnum
    {
        public enum AssetType
        {
            TypeHotSpotTexture,
            TypeAroundTexture,
            TypeAudio
        }
    }
}
