/*
 * Device-search panel. Each time it is enabled, it asks the Android activity to start or refresh
 * discovery, then waits for a flyDevice event. A device-list JSON switches the fly screen to the
 * device list. An empty reply, or no reply within five seconds, switches it to the help panel.
 */
using System.Collections.Generic;
using System.Collections;
using LitJson;
using ZiMuTest.LocalBookUtil;
using UnityEngine;
namespace ralrarex.flyscreen {
    public class FlyScreenSearch : WinBase {
        private static FlyScreenSearch _Instance;

        public static FlyScreenSearch Instance {
            get {
                return FlyScreenSearch._Instance;
            }
        }

        ISubject flyDeviceSubject;
        bool isGetData;
        [HideInInspector]
        public bool needInit = true;

        // Use this for initialization
        void Start() {
            _Instance = this;
            flyDeviceSubject = EventManager.Instance.Attach("flyDevice", flyDeviceCall);
            Init();
        }
		
        void OnEnable() {
            RefreshData();
        }

        /// <summary>
        /// Restarting by name drops any earlier wait, so only the newest five-second timeout can
        /// switch to help.
        /// </summary>
        public void RefreshData() {
            StopCoroutine("GetAddData");
            StartCoroutine("GetAddData");
        }

        IEnumerator GetAddData() {
            yield return 0;
            isGetData = false;
            Debug.LogWarning("flyScreenInit"); 
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                if (needInit) {
                    jo.CallStatic("flyScreenInit");
                    needInit = false;
                } else {
                    jo.CallStatic("freshDevlistClick");
                }
            }
            yield return new WaitForSeconds(5);
            if (!isGetData) {
                FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.fly_help;
            }
        }

        void OnDestroy() {
            if (flyDeviceSubject != null) {
                flyDeviceSubject.Deatch();
            }
        }

        /// <summary>
        /// Replies are ignored while the panel is inactive or the device list is already shown. A
        /// null, empty, "null" or "0" payload counts as no devices.
        /// </summary>
        void flyDeviceCall(params object[] param) {
            if (!gameObject.activeSelf) {
                return;
            }
            if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.device_list) {
                return;
            }
            string deviceJson = (string)param[0];
            if (deviceJson == null || deviceJson.Length <= 0 || deviceJson == "null" || deviceJson=="0") {
                FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.fly_help;
            }else {
                FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.device_list;
                isGetData = true;
                StopCoroutine("GetAddData");
            }
        }

        /// <summary>
        /// Back from the search panel leaves the fly screen by loading the local_video scene.
        /// </summary>
        void OnBackBtn() {
            Application.LoadLevel("local_video");
        }

        public override bool OnBackButtonClick() {
            OnBackBtn();
            return true;
        }
    }
}
