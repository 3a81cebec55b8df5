using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    /// <summary>
    /// The PCs found on the network, from "flyDevice" and, after a refresh, "refreshRet": a JSON
    /// array of {"name"}. Each PC shows as a folder cell; choosing one opens its share in
    /// fly_content.
    /// </summary>
    public class DeviceList : WinBase {
        static DeviceList _Instance;
        public static DeviceList Instance {
            get {
                return _Instance;
            }
        }

        public FlyScreenContentPageManager PageManager;
        public WinBase _TitleWin;

        List<object> devices = new List<object>();
        int index;
        ISubject flyDeviceSubject;
        ISubject refreshRetSubject;

        /// <summary>
        /// Subscribes before FlyScreenSearch does, so the list is filled before search switches to
        /// it.
        /// </summary>
        void Awake() {
            _Instance = this;
            flyDeviceSubject = EventManager.Instance.Attach("flyDevice", OnDevices);
            refreshRetSubject = EventManager.Instance.Attach("refreshRet", OnDevices);
            PageManager.ItemSelected = OnDeviceSelected;
        }

        void OnDestroy() {
            flyDeviceSubject.Deatch();
            refreshRetSubject.Deatch();
        }

        /// <summary>
        /// "", "null" and "0" mean that no PC was found, as in FlyScreenSearch.
        /// </summary>
        void OnDevices(params object[] param) {
            devices = new List<object>();
            string deviceJson = (string)param[0];
            if (!string.IsNullOrEmpty(deviceJson) && deviceJson != "null" && deviceJson != "0") {
                JsonData jdata = JsonMapper.ToObject(deviceJson);
                for (int i = 0; i < jdata.Count; i++) {
                    FlyContentData device = new FlyContentData();
                    device.name = DataUtil.JsonToString(jdata[i], "name");
                    device.bDir = "True";
                    devices.Add(device);
                }
            }
            PageManager.SetDatas(devices);
        }

        void OnDeviceSelected(FlyContentData device) {
            index = devices.IndexOf(device);
            FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.fly_content;
            FlyContent.Instance.SetName(device.name);
            FlyContent.Instance.OnRefreshBtn();
        }

        public int GetIndex() {
            return index;
        }

        public int GetCount() {
            return PageManager.PagePanel.TotalItemCount;
        }

        /// <summary>
        /// The new list comes back through "refreshRet".
        /// </summary>
        public void OnRefreshBtn() {
            AndroidActivity.Current().CallStatic("freshDevlistClick");
        }

        /// <summary>
        /// Back leaves through the title bar.
        /// </summary>
        public override bool OnBackButtonClick() {
            return _TitleWin.OnBackButtonClick();
        }
    }
}
