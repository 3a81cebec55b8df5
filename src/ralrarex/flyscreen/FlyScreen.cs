/*
 * Top-level fly-screen window that keeps one of four child panels (help, device list, device
 * search, content) visible according to WinType, and can show a lock window over them. Awake
 * publishes the static Instance. Start finds the children by name and applies the starting
 * search_fly type, so WinType assignments from other panels depend on Start having run. Entering
 * the lock type remembers the previous type, which LockBtnCallBack restores when the lock window
 * calls back.
 */
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    public class FlyScreen : WinBase {
        static FlyScreen _instance;
        public static FlyScreen Instance {
            get {
                return FlyScreen._instance;
            }
        }

        public enum WINDOW_TYPE {
            fly_help = 0,
            device_list = 1,
            search_fly = 2,
            fly_content = 3,
            lock_panel = 4,

        }
        /// <summary>
        /// Changes only when moving into lock_panel from another type.
        /// </summary>
        WINDOW_TYPE winType = WINDOW_TYPE.search_fly;
        WINDOW_TYPE lastType = WINDOW_TYPE.search_fly;
        FlyHelp fly_help;
        DeviceList device_list;
        FlyScreenSearch search_fly;
        FlyContent fly_content;
        LockScreenWin lockWin;

        public FlyScreenTitleWin _TitleWin;

        public WINDOW_TYPE WinType {
            get {
                return winType;
            }
            set {
                // Saving only on the change into lock_panel keeps a second lock request from
                // overwriting the saved type: device_list followed by lock_panel stores
                // device_list, and another lock_panel leaves it unchanged.
                if (value == WINDOW_TYPE.lock_panel && winType != WINDOW_TYPE.lock_panel) {
                    lastType = winType;
                }
                winType = value;
                Debug.LogWarning(" winType " + winType.ToString());
                UpdateWin();
            }
        }
        public string deviceHandler;
        // Use this for initialization
        void Awake() {
            _instance = this;
        }

        void Start() {
            lockWin = LockScreenWin.Instance;
            fly_help = transform.Find("fly_help").gameObject.GetComponent<FlyHelp>();
            device_list = transform.Find("DeviceList").gameObject.GetComponent<DeviceList>();
            search_fly = transform.Find("search_fly_screen").gameObject.GetComponent<FlyScreenSearch>();
            fly_content = transform.Find("fly_content").gameObject.GetComponent<FlyContent>();
            UpdateWin();
        }

        /// <summary>
        /// Help and search also give focus to the title window. The lock case only shows the lock
        /// window and leaves every panel's active state as it was.
        /// </summary>
        void UpdateWin() {
            switch (winType) {
                case WINDOW_TYPE.fly_help:
                    fly_help.gameObject.SetActive(true);
                    device_list.gameObject.SetActive(false);
                    search_fly.gameObject.SetActive(false);
                    fly_content.gameObject.SetActive(false);
                    _TitleWin.IsSelected = true;
                    break;
                case WINDOW_TYPE.device_list:
                    fly_help.gameObject.SetActive(false);
                    device_list.gameObject.SetActive(true);
                    search_fly.gameObject.SetActive(false);
                    fly_content.gameObject.SetActive(false);
                    break;
                case WINDOW_TYPE.search_fly:
                    fly_help.gameObject.SetActive(false);
                    device_list.gameObject.SetActive(false);
                    search_fly.gameObject.SetActive(true);
                    fly_content.gameObject.SetActive(false);
                    _TitleWin.IsSelected = true;
                    break;
                case WINDOW_TYPE.fly_content:
                    fly_help.gameObject.SetActive(false);
                    device_list.gameObject.SetActive(false);
                    search_fly.gameObject.SetActive(false);
                    fly_content.gameObject.SetActive(true);
                    break;
                case WINDOW_TYPE.lock_panel:
                    lockWin.Show(LockBtnCallBack);
                    break;
            }
        }

        /// <summary>
        /// Restores the field directly rather than through WinType, so UpdateWin is not rerun and
        /// no panel is switched.
        /// </summary>
        public void LockBtnCallBack() {
            winType = lastType;
        }

    }

}
