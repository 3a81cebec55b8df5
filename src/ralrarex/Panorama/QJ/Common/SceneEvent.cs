/*
 * Publishes itself as a static instance that holds the VR head reference, turns on rotation
 * tracking at start, and each frame asks the scene controller to handle the back key and
 * collection.
 */
using UnityEngine;
namespace ralrarex.Panorama.QJ.Common
{
    public class SceneEvent : MonoBehaviour
    {
        public MojingVRHead mMojingVRHead;
        public static SceneEvent Instance;
        public GameObject[] m_followGO;

        private void Awake()
        {
            Instance = this;
            if (!mMojingVRHead)
            {
                // Falls back to the interactive head when none was assigned.
                mMojingVRHead = InteractiveMethod.Instance;
            }
        }

        // Use this for initialization
        void Start()
        {
            PlayerData.TrackRotation = true;
        }

        // Update is called once per frame
        void Update()
        {
            SceneCtrl.CreateInstance().BackByESCKey();
            SceneCtrl.CreateInstance().GarbageCollection();
        }
    }
}
