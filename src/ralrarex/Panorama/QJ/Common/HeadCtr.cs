using System.Collections.Generic;
using UnityEngine;

namespace ralrarex.Panorama.QJ.Common
{
    /// <summary>
    /// 头控：每帧从头部正前方发射射线，射中带触发标签的物体时逐帧发出onGaze并填充UILoading(满即点击)，移开时发出outGaze
    /// </summary>
    public class HeadCtr : MonoBehaviour
    {
        public static HeadCtr Instance;

        // Seconds the gaze rests on an object before UILoading is full.
        private const float DwellTime = 1.5f;

        public List<EventDelegate> onGaze = new List<EventDelegate>();
        public List<EventDelegate> outGaze = new List<EventDelegate>();

        public UISprite UICross;
        public UISprite UILoading;

        /// <summary>
        /// Hidden while the back key is gazed at; ResetHead shows it again.
        /// </summary>
        public GameObject m_Sence;

        private readonly List<string> _triggers = new List<string>();
        private Transform _head;
        private GameObject _hit;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            _head = InteractiveMethod.Instance.transform;
        }

        public void AddTriggers(List<string> tags)
        {
            foreach (string tag in tags)
            {
                if (!_triggers.Contains(tag))
                {
                    _triggers.Add(tag);
                }
            }
        }

        /// <summary>
        /// During outGaze this is still the object the gaze left (null if it was destroyed).
        /// </summary>
        public GameObject GetCurHitObj()
        {
            return _hit;
        }

        public void ResetHead()
        {
            UILoading.fillAmount = 0;
            m_Sence.SetActive(true);
        }

        void Update()
        {
            GameObject hit = null;
            RaycastHit info;
            if (Physics.Raycast(new Ray(_head.position, _head.forward), out info) && _triggers.Contains(info.transform.tag))
            {
                hit = info.transform.gameObject;
            }
            if (!ReferenceEquals(hit, _hit))
            {
                // A destroyed object still ends its gaze, so the listeners' click latches are released.
                if (!ReferenceEquals(_hit, null))
                {
                    EventDelegate.Execute(outGaze);
                }
                _hit = hit;
                UILoading.fillAmount = 0;
            }
            if (_hit != null)
            {
                UILoading.fillAmount += Time.deltaTime / DwellTime;
                EventDelegate.Execute(onGaze);
            }
        }
    }
}
