/*
 * Shows a quit hint attached to the VR head and hides it on its own about two seconds after
 * ShowMessage(true). Awake moves this object under the first MojingVRHead it finds. Each frame,
 * Update runs the hide timer and watches the head's roll, turning the message 180 degrees when the
 * view goes upside down and back again when it is upright.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalVideoQuitMessage : MonoBehaviour
    {
        private static LocalVideoQuitMessage _instance;

        private MojingVRHead _mojingVrHead;

        /// <summary>
        /// True while the message is turned for an upside-down head, so each flip happens once per
        /// transition.
        /// </summary>
        private bool _screenFlipped;

        private bool _startHideQuitMessage;

        private float _quitMessageShowTime;

        public GameObject Message;

        public static LocalVideoQuitMessage Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Falls back to a scene search when Awake has not run or the object was
                    // destroyed; the result is not cached.
                    return FindObjectOfType<LocalVideoQuitMessage>();
                }

                return _instance;
            }
        }

        private void Awake()
        {
            _instance = this;
            // Requires a MojingVRHead in the scene, because its transform becomes this object's
            // parent.
            _mojingVrHead = (MojingVRHead)FindObjectOfType(typeof(MojingVRHead));
            this.transform.SetParent(_mojingVrHead.transform);
        }

        private void Update()
        {
            CheckStatus();
            float z = _mojingVrHead.transform.localEulerAngles.z;
            if (!_screenFlipped)
            {
                // Hysteresis: a roll between 135 and 225 degrees flips the message, and only a
                // roll above 315 or below 45 flips it back. For example, 180 flips it, while 100
                // changes nothing in either state.
                if (z > 135f && z < 225f)
                {
                    _screenFlipped = true;
                    FlipMessage();
                }
            }
            else if (z > 315f || z < 45f)
            {
                _screenFlipped = false;
                FlipMessage();
            }
        }

        private void OnDestroy()
        {
            _instance = null;
        }

        public void ShowMessage(bool show)
        {
            Message.SetActive(show);
            if (show)
            {
                _startHideQuitMessage = true;
                _quitMessageShowTime = Time.time;
            }
            else
            {
                _startHideQuitMessage = false;
            }
        }

        public bool IsVisible()
        {
            return Message.activeSelf;
        }

        private void CheckStatus()
        {
            // Example: shown at 10.0 s, the message is hidden on the first frame after 12.0 s.
            if (_startHideQuitMessage && Time.time - _quitMessageShowTime > 2f)
            {
                ShowMessage(false);
            }
        }

        private void FlipMessage()
        {
            // The head's local rotation is zeroed so the turn about Z happens in the head's
            // unrotated frame; restoring it afterwards leaves the head pose unchanged.
            Quaternion localRotation = _mojingVrHead.transform.localRotation;
            _mojingVrHead.transform.localRotation = Quaternion.identity;
            this.transform.RotateAround(this.transform.position, new Vector3(0f, 0f, 1f), 180f);
            _mojingVrHead.transform.localRotation = localRotation;
        }
    }
}
