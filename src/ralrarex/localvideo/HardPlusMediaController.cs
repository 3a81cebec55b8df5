/*
 * Hard decoding as in HardMediaController, reporting decode type 3 instead of 1.
 */
namespace ralrarex.localvideo
{
    /// <summary>
    /// 硬解+(decodeType 3)
    /// </summary>
    public class HardPlusMediaController : HardMediaController
    {
        public override int GetDecodeType() { return 3; }
    }
}
