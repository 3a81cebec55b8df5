using UnityEngine;

namespace ralrarex.Panorama.QJ.PanoVideo.Other
{
    /// <summary>
    /// 沉浸影院 播放进度条显示层面向相机
    /// </summary>
    public class LookAtCamera : MonoBehaviour
    {
        public GameObject m_VRHead;

        Transform trans;

        // Use this for initialization
        void Start()
        {
            trans = gameObject.GetComponent<Transform>();
        }

        // Update is called once per frame
        void Update()
        {
            // m_VRHead must be assigned, or this throws every frame.
            trans.LookAt(m_VRHead.transform);
        }
    }
}
