/*
 * Holds joint page items; Items searches the children afresh on each read, inactive ones included.
 */
using UnityEngine;

namespace ralrarex.onlinevideo
{
    /// <summary>
    /// 拼接首页的一块，放着若干JointPageItem
    /// </summary>
    public class JointPagePanel : MonoBehaviour
    {
        public JointPageItem[] Items
        {
            get { return GetComponentsInChildren<JointPageItem>(true); }
        }
    }
}
