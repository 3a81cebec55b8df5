using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoRoaming
{
    /// <summary>
    /// Logs the root's local pose on every frame.
    /// </summary>
    public class JustForDebug : MonoBehaviour
    {
        public Transform m_root;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            Debug.LogWarning("m_root.position="+m_root.localPosition + "m_root.localEulerAngles=" + m_root.localEulerAngles);
        }
    }
}
