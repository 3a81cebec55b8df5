/*
 * Help panel shown when no fly-screen device is found. It logs a page report each time it is
 * enabled and routes the bottom toolbar's back action to the title window. When back reaches this
 * panel directly, it switches the fly screen to the device list.
 */
using LitJson;
using UnityEngine;

namespace ralrarex.flyscreen {
    public class FlyHelp : WinBase {
        public WinBase _TitleWin;
        public ralrarex.localvideo.LocalBottomToolPanel _BottomTool;

        // Use this for initialization
        void Start() {
            this._BottomTool.OnBack = OnBackClick;
            Init();
        }

        protected void OnBackClick() {
            _TitleWin.OnBackButtonClick();
        }

        void OnEnable() {
            ReportLogAndroidInterface.Instance.ReportLogRequest(ReportLogAndroidInterface.ReportType.PageReport, "pagetype", "D_flyhelp");
        }

        void OnBackBtn() {
            Debug.LogWarning("FlyHelp OnBackBtn");
            FlyScreen.Instance.WinType = FlyScreen.WINDOW_TYPE.device_list;
        }

        public override bool OnBackButtonClick() {
            OnBackBtn();
            return true;
        }
    }
}
