/*
 * Abstract MonoBehaviour base; each subclass does its setup in Init.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoVideo.Base
{
    /// <summary>
    /// 播放场景的功能命令，由产品控制打开并初始化
    /// </summary>
    public abstract class FunctionCommanderBase : MonoBehaviour
    {
        internal abstract void Init();
    }
}
