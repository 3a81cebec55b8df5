/*
 * Title bar of the fly screen. Its tool items and the back key act on the FlyScreen and LocalVideo
 * windows according to the fly screen's current panel. Back from help or the device list returns
 * to the local video list and resets the fly screen to search; back from content returns to the
 * device list. Refresh reloads the device list or the content, or restarts search from help. The
 * up key hands focus to the list when it holds items.
 */
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    public class FlyScreenTitleWin : WinBase {
        public WinBase m_RefreshBtn;
        public ralrarex.localvideo.TitleWin _LocalTitle;
        // Use this for initialization
        void Start() {
            Init();
            SetOnClickCallback(OnClickItem);
            SetOnSelectCallback(OnSelectItem);

            IsSelected = true;
        }

        void OnEnable() {
            SelectDefault();
        }

        /// <summary>
        /// The argument is not read. Each call marks Back on the local title, shows the local list
        /// and resets the fly screen to search for the next visit.
        /// </summary>
        private void QuitToLocal(ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType from) {
            _LocalTitle.SetSelectWin(ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Back);
            ralrarex.localvideo.LocalVideo.Instance.WinType = ralrarex.localvideo.LocalVideo.WINDOW_TYPE.local_list;
            FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.search_fly;
        }

        /// <summary>
        /// In search_fly and lock_panel nothing changes, but true is still returned.
        /// </summary>
        public override bool OnBackButtonClick() {
            if (FlyScreen.Instance.WinType==FlyScreen.WINDOW_TYPE.fly_help) {
                QuitToLocal(ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Back);
            } else if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.fly_content) {
                FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.device_list;
            } else if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.device_list) {                
                QuitToLocal(ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Back);
            }
            return true;
        }

        void OnSelectItem(WinBase winItem, bool isShow) {
            ralrarex.localvideo.LocalVideoToolItem item = (ralrarex.localvideo.LocalVideoToolItem)winItem;
            if (!PTInputManager.isConnectBlueTooth) {
            }
        }

        /// <summary>
        /// Items are cast to LocalVideoToolItem. Commit, Setting, File and Folder do nothing here.
        /// </summary>
        void OnClickItem(WinBase winItem) {
            ralrarex.localvideo.LocalVideoToolItem item = (ralrarex.localvideo.LocalVideoToolItem)winItem;
            switch (item.ItemType) {
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Back:
                    OnBackButtonClick();
                    break;
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.LocalVideo:
                    QuitToLocal(ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.LocalVideo);
                    break;
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.FlyScreen:
                    ralrarex.localvideo.LocalVideo.Instance.WinType = ralrarex.localvideo.LocalVideo.WINDOW_TYPE.fly_screen;
                    break;
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Commit:
                    break;
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Setting:
                    break;
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.File:
                    break;
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Folder:
                    break;
                // From the help panel, refresh means searching again for devices.
                case ralrarex.localvideo.LocalVideoToolItem.LocalVideoToolItemType.Refresh:
                    if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.device_list) {
                        DeviceList.Instance.OnRefreshBtn();
                    } else if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.fly_content) {
                        FlyContent.Instance.OnRefreshBtn();
                    } else if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.fly_help) {
                        FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.search_fly;
                    }

                    break;
            }
        }

        /// <summary>
        /// In the two list panels, true is returned even when the list is empty, so the base
        /// handler never runs there. Focus moves only when the count is above zero, and then both
        /// the outer window and its page manager are selected.
        /// </summary>
        public override bool OnUpButtonClick() {
            if (FlyScreen.Instance.WinType== FlyScreen.WINDOW_TYPE.device_list) {
                if (DeviceList.Instance.GetCount() > 0) {
                    DeviceList.Instance.IsSelected = true;
                    DeviceList.Instance.PageManager.IsSelected = true;
                    IsSelected = false;
                }
                return true;
            }else if (FlyScreen.Instance.WinType == FlyScreen.WINDOW_TYPE.fly_content) {
                if (FlyContent.Instance.GetCount() > 0) {
                    FlyContent.Instance.IsSelected = true;
                    FlyContent.Instance.PageManager.IsSelected = true;
                    IsSelected = false;
                }
                return true;
            }
            return base.OnUpButtonClick();
        }
    }
}
