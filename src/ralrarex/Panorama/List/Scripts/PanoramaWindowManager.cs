using System;
using System.Collections.Generic;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.List.Scripts.Panels;
using ralrarex.Panorama.List.Scripts.Windows;
using ralrarex.Panorama.Services;
using static Services;
using UnityEngine;

namespace ralrarex.Panorama.List.Scripts
{
    /// <summary>
    /// 全景窗体管理类
    /// </summary>
    public class PanoramaWindowManager : WindowManagerBase
    {
        public static int? CurrentTabIndex { get; set; }

        public PanoramaTableWindow TableWindow;
        public PanoramaDetailWindow DetailWindow;

        private ralrarex.Panorama.List.Scripts.Data.PanoramaItemData _currentBuyItemData = null;

        #region Instance

        private static PanoramaWindowManager _instance;

        /// <summary>
        /// 静态实例
        /// </summary>
        public static PanoramaWindowManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType(typeof(PanoramaWindowManager)) as PanoramaWindowManager;
                    if (_instance == null)
                    {
                        var go = new GameObject("PanoramaWindowManager");
                        _instance = go.AddComponent<PanoramaWindowManager>();
                    }
                }
                return _instance;    
            }
        }

        #endregion

        #region ServerTime

        private DateTime? _serverStartTime;
        private float _localStartTime;

        public DateTime? ServerTime
        {
            get
            {
                if (_serverStartTime == null)
                {
                    return null;
                }
                else
                {
                    return _serverStartTime.Value.AddSeconds(Time.unscaledTime - _localStartTime);
                }
            }
        }

        #endregion

        protected override void Awake()
        {
            base.Awake();

            AddWindow(TableWindow);

            if (DetailWindow != null)
            {
                AddWindow(DetailWindow);
            }

            PanoramaAndroidInterface.Instance.OnListDataCallBack = OnListDataCallBack;
            PanoramaAndroidInterface.Instance.PayCallBack = PayCallBack;
            PanoramaAndroidInterface.Instance.OnDoloadingDataCallBack = OnDoloadingDataCallBack;
            PanoramaAndroidInterface.Instance.GetServerTimeCallBack = GetServerTimeCallBack;
            PanoramaAndroidInterface.Instance.OnPanoramaDetailCallback = OnPanoramaDetailCallback;
        }

        protected override void OnDestroy()
        {
            _instance = null;
            base.OnDestroy();
        }

        protected override void Start()
        {
            TableWindow.Show(false);

            PanoramaServices.DownloadService.StartDownloadService();
        }

        #region 适配分享跳出

        public void ShowTableWindow(bool show)
        {
            if (show)
            {
                TableWindow.Show();
            }
            else
            {
                TableWindow.Hide();
            }
        }

        #endregion

        #region 页面跳转
        public void ShowDetailWindow(PanoramaItemData data)
        {
            if (data == null)
            {
                MessageBox.ShowPromptMessage("网络不给力，请稍后再试~", "确定");
                return;
            }

            TableWindow.Hide();
            DetailWindow.Show(TableWindow, data);
        }

        public void HideDetailWindow()
        {
            DetailWindow.Hide();
        }
        #endregion

        #region Http
        public void SetTableItemStatus(string id, PanoramaItemStatus status)
        {
            TableWindow.SetItemStatus(id, status);
        }

        public PanoramaLiveStatus? GetPanoramaLiveStatus(string id)
        {
            return ((PanoramaVideoTableWindow) TableWindow).GetLiveStatus(id);
        }
        #endregion

        #region 联通Unity

        #region Params
        public void LanuchPanoramaScene(PanoramaResourceType resourceType, PanoramaItemData data, string fromPage, string pageType)
        {
            LanuchPanoramaScene(resourceType, data, null, fromPage, pageType);
        }

        public void LanuchPanoramaScene(PanoramaResourceType resourceType, PanoramaDetailData detail, string fromPage, string pageType)
        {
            if(detail == null)
            {
                return;
            }
            var parameter = new PanoramaVideoParameter();
            SetBaseParameter(parameter, detail, resourceType, fromPage, pageType);
            parameter.IsOnline = true;
            parameter.POVHead = detail.POV_Head;
            parameter.IsPanorama = detail.IsPanorama;
            parameter.Dimension = detail.Is3D ? "3D" : "2D";
            parameter.GdPlayUrl = detail.GdPlayUrl;
            parameter.SdPlayUrl = detail.SdPlayUrl;
            parameter.HdPlayUrl = detail.HdPlayUrl;
            PanoramaJumpLogic.SetPanoramaVideoParameters(parameter);
            PanoramaJumpLogic.JumpScene();
        }

        public void LanuchPanoramaScene(PanoramaResourceType resourceType, PanoramaItemData itemData, PanoramaDetailData detail, string fromPage, string pageType)
        {
            switch(resourceType)
            {
                case PanoramaResourceType.PanoramaVideo:
                    {
                        var parameter = new PanoramaVideoParameter();
                        SetBaseParameter(parameter, itemData, resourceType, fromPage, pageType);
                        parameter.IsOnline = itemData.IsOnline;
                        parameter.POVHead = itemData.POV_Head;
                        parameter.IsPanorama = itemData.IsPanorama;
                        parameter.Dimension = itemData.Is3D ? "3D" : "2D";

                        if (itemData.IsLive)
                        {
                            if(detail == null)
                            {
                                return;
                            }

                            parameter.IsLive = true;
                            parameter.GdPlayUrl = detail.GdPlayUrl;
                            parameter.SdPlayUrl = detail.SdPlayUrl;
                            parameter.HdPlayUrl = detail.HdPlayUrl;
                        }
                        else if(!itemData.IsOnline)
                        {                           
                            parameter.LocalPath =
                                string.Format("file://{0}/{1}{2}",
                                    PanoramaServices.DownloadService.GetDownloadResourceFolder((int)itemData.Type), itemData.Title, itemData.FileSuffix);
                        }
                        else
                        {
                            parameter.GdPlayUrl = itemData.GdPlayUrl;
                            parameter.SdPlayUrl = itemData.SdPlayUrl;
                            parameter.HdPlayUrl = itemData.HdPlayUrl;
                        }
                        PanoramaJumpLogic.SetPanoramaVideoParameters(parameter);
                        
                    }
                    break;
                case PanoramaResourceType.PanoramaRoam:
                    {
                        var parameter = new PanoramaWalkParameter();
                        SetBaseParameter(parameter, itemData, resourceType, fromPage, pageType);
                        parameter.LocalPath = string.Format("{0}/{1}/",
                                    PanoramaServices.DownloadService.GetDownloadResourceFolder((int)itemData.Type), itemData.Id);
                        PanoramaJumpLogic.SetPanoramaRoamParameters(parameter);
                    }
                    break;
                case PanoramaResourceType.PanoramaPicture:
                    {
                        var parameter = new PanoramaPictureParameter();
                        parameter.IsOnline = itemData.IsOnline;
                        parameter.POVHead = itemData.POV_Head;
                        parameter.Dimension = itemData.Is3D ? "3D" : "2D";
                        parameter.LogoUrl = itemData.LogoUrl;
                        parameter.Url = itemData.DownloadUrl;
                        SetBaseParameter(parameter, itemData, resourceType, fromPage, pageType);

                        parameter.LocalPath =
                            string.Format("file://{0}/{1}{2}",
                                PanoramaServices.DownloadService.GetDownloadResourceFolder((int)itemData.Type), itemData.Title, itemData.FileSuffix);
                        PanoramaJumpLogic.SetPanoramaPictureParameters(parameter);
                        DebugHelper.Log(
                                    string.Format(
                                        "Panorama picture parameter, id:{0}, title:{1}, type:{2}, from:{3}, page:{4}, localpath:{5}, isonline:{6}, dimension:{7}, url:{8}, logourl:{9}",
                                        parameter.Id, parameter.Title, parameter.ResourceType, parameter.FromPage, parameter.PageType, parameter.LocalPath, parameter.IsOnline,
                                        parameter.Dimension, parameter.Url, parameter.LogoUrl));
                    }
                    break;
                default:
                    MessageBox.ShowPromptMessage("参数错误");
                    return;
            }
            PanoramaJumpLogic.JumpScene();
        }

        private void SetBaseParameter(PanoramaParameterBase parameter, PanoramaItemData itemData,
            PanoramaResourceType resourceType, string fromPage, string pageType)
        {
            parameter.Id = itemData.Id;
            parameter.Title = itemData.Title;
            parameter.ResourceType = resourceType;
            parameter.PageType = pageType;
            parameter.FromPage = fromPage;
        }

        private void SetBaseParameter(PanoramaParameterBase parameter, PanoramaDetailData itemData,
            PanoramaResourceType resourceType, string fromPage, string pageType)
        {
            parameter.Id = itemData.Id;
            parameter.Title = itemData.Title;
            parameter.ResourceType = resourceType;
            parameter.PageType = pageType;
            parameter.FromPage = fromPage;
        }
        #endregion

        #endregion

        #region 购买
        public void Buy(PanoramaItemData data)
        {
            if (!PlayerData.UserLogin)
            {
                MessageBox.ShowPromptMessage("请先登录再购买哦~", "确定");
                return;
            }
            string msg;
            if (data.IsPaymentAdd == "3")
            {
                msg = "{0}魔豆";
            }
            if (data.IsPaymentAdd == "4")
            {
                msg = "{0}魔币";
            }
            else
            {
                msg = "{0}魔豆";
            }
            MessageBox.ShowConfirmMessage(
            string.Empty, data.Title, string.Format(msg, data.Price), "购买", "取消").ConfirmCallback = b =>
            {
                if (b)
                {
                    if (!PlayerData.HaveNetWork())
                    {
                        MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
                        return;
                    }
                    ShowBusyFlag(true);
                    _currentBuyItemData = data;
                    PanoramaServices.PayService.Pay(data.Id, int.Parse(data.IsPaymentAdd));
                }
            };
        }

        #endregion

        #region 下载
        public bool Download(string id)
        {
#if UNITY_ANDROID || UNITY_IOS
            if (!PlayerData.UserLogin)
            {

                var canDownload = PanoramaServices.DownloadService.CanDownload();
                if (!canDownload)
                {
                    MessageBox.ShowPromptMessage("登录后下载更多精彩内容", "确定");
                    return false;
                }
                if (CheckNetwork())
                {
                    PanoramaServices.DownloadService.AddDownloadTimes();
                    PanoramaServices.DownloadService.Download(id);
                    return true;
                }
            }
            else if (CheckNetwork())
            {
                PanoramaServices.DownloadService.Download(id);
                return true;
            }
#endif
            return false;
        }

        public bool DownloadForSub(string json)
        {
#if UNITY_ANDROID || UNITY_IOS
            if (!PlayerData.UserLogin)
            {
                var canDownload = PanoramaServices.DownloadService.CanDownload();
                if (!canDownload)
                {
                    MessageBox.ShowPromptMessage("登录后下载更多精彩内容", "确定");
                    return false;
                }
                if (CheckNetwork())
                {
                    PanoramaServices.DownloadService.AddDownloadTimes();
                    PanoramaServices.DownloadService.DownloadForSubscribe(json);
                    return true;
                }
            }
            else if (CheckNetwork())
            {
                PanoramaServices.DownloadService.DownloadForSubscribe(json);
                return true;
            }
#endif
            return false;
        }

        public bool ContinueDownload(string id)
        {
            if (CheckNetwork())
            {
                PanoramaServices.DownloadService.Download(id);
                return true;
            }
            return false;
        }

        public bool ContinueDownloadForSub(string json)
        {
            if (CheckNetwork())
            {
                PanoramaServices.DownloadService.DownloadForSubscribe(json);
                return true;
            }
            return false;
        }

        public bool CheckNetwork()
        {
            if (!GlobalService.IsAllowGprsDownload() && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                MessageBox.ShowPromptMessage("您已禁止使用数据流量下载", "确定");
                return false;
            }
            return true;
        }
        #endregion
        #region CallBack
        void OnListDataCallBack(PanoramaData gameData)
        {
            TableWindow.OnListDataCallBack(gameData);

            if (DetailWindow != null)
            {
                DetailWindow.OnListDataCallBack(gameData);
            }
        }

        void PayCallBack(PanoramaPayData data)
        {
            ShowBusyFlag(false);
            var msg = data.Message;
            switch (data.StatusCode)
            {
                case "0":
                    msg = "购买成功";
                    SetTableItemStatus(_currentBuyItemData.Id, PanoramaItemStatus.NotDownloaded);
                    if (DetailWindow != null)
                    {
                        DetailWindow.PaySuccessful();
                        DetailWindow.SetItemStatus(_currentBuyItemData.Id, PanoramaItemStatus.NotDownloaded);
                    }
                    break;
                case "1":
                    msg = "购买失败";
                    break;
                case "2":
                    msg = "已经购买";
                    break;
                case "3":
                    msg = "余额不足，快去充值吧~";
                    break;
                case "4":
                    msg = "购买失败";
                    break;
            }
            MessageBox.ShowPromptMessage(msg, "确定");
            _currentBuyItemData = null;
        }

        void OnDoloadingDataCallBack(PanoramaDownLoadingData data)
        {
            TableWindow.OnDoloadingDataCallBack(data);
            if(DetailWindow != null)
            {
                DetailWindow.OnDoloadingDataCallBack(data);
            }
        }

        void GetServerTimeCallBack(string s)
        {
            DateTime time;
            if (!string.IsNullOrEmpty(s) && DateTime.TryParse(s, out time))
            {
                _serverStartTime = time;
                _localStartTime = Time.unscaledTime;
            }
            TableWindow.OnGetServerTimeCallBack(ServerTime);
            if (DetailWindow != null)
            {
                DetailWindow.OnGetServerTimeCallBack(ServerTime);
            }
        }

        void OnPanoramaDetailCallback(PanoramaDetailData panoramaDetail)
        {
            DetailWindow.SetData(panoramaDetail);
        }
        #endregion


        #region Home
        public void BackHome()
        {
            CurrentTabIndex = null;

            //清空翻页记录
            PanoramaTablePanelBase.ClearData();

            Application.LoadLevel("launcher");
        }
        #endregion
    }
}
