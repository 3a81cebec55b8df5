/*
 * Looks up the scene's VR head on every access and returns null when the scene has none.
 */
using UnityEngine;

namespace ralrarex.Panorama.QJ.Common
{
    /// <summary>
    /// 交互方式：当前场景的VR头
    /// </summary>
    public static class InteractiveMethod
    {
        public static MojingVRHead Instance
        {
            get { return Object.FindObjectOfType<MojingVRHead>(); }
        }
    }
}
