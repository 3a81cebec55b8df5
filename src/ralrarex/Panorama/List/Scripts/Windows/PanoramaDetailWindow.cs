/*
 * Drives a detail screen for one panorama item (video, live video, picture or roam). Show records
 * the item and its parent table window, shows a loading state and requests one detail record, plus
 * a second one for a video's playback id. SetData stores each record in Detail or PlaybackDetail;
 * once every needed record is present, ShowLoadedDetail fills the labels, rating stars and time
 * fields and lays out one or two action buttons from the play mode and purchase status. Selecting
 * a button buys, downloads, pauses, resumes or launches the panorama scene. Each status change
 * goes through SetItemStatus, and a once-per-second timer re-applies the status while the window
 * is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Services;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using ralrarex.Panorama.Services;

namespace ralrarex.Panorama.List.Scripts.Windows
{
    public class PanoramaDetailWindow : PanoramaWindowBase
    {
        /// <summary>
        /// Second action button, which plays online; LayoutDetailButtons shows or hides it beside
        /// DetailButton depending on PlayMode and Status.
        /// </summary>
        public ralrarex.Panorama.List.Scripts.Items.PanoramaDetailButton DetailButton_OnlinePlay;

        public UILabel TitleLabel;
        public UILabel TypeLabel;
        public GameObject HdFlag;
        public UILabel Dimension;
        public GameObject RateObject;
        public UILabel RateLabel;
        /// <summary>
        /// SetRate indexes elements 0 to 4, so this array needs at least five entries.
        /// </summary>
        public GameObject[] Stars;
        public GameObject TimeObject;
        public UILabel StartTimeLabel;
        public UILabel EndTimeLabel;
        public UILabel DescriptionLabel;
        public UILabel DownloadTitleLabel;
        public UILabel DownloadLabel;
        public OperatablePanel ButtonPanel;
        public OperatablePanel ToolPanel;
        public ralrarex.Panorama.List.Scripts.Items.PanoramaDetailButton DetailButton;
        public OnlinePicture OnlinePicture;
        public GameObject NormalPanel;
        public GameObject MessageLabel;
        public GameObject LoadingSprite;
        /// <summary>
        /// Detail record whose Id matches Data.Id; UpdateUi, GetTypeName and the button handlers
        /// read it, and button selection is ignored while it is null.
        /// </summary>
        public PanoramaDetailData Detail { get; private set; }
        /// <summary>
        /// Detail record whose Id matches Data.PlaybackId; HandleLiveVideo launches it when a live
        /// item is in replay.
        /// </summary>
        public PanoramaDetailData PlaybackDetail { get; private set; }
        /// <summary>
        /// The list item this window was opened for, set by Show; nearly every method reads its
        /// Type, PlayMode, Status or Id.
        /// </summary>
        protected PanoramaItemData Data { get; set; }
        protected PanoramaTableWindow ParentWindow { get; private set; }

        //视频按钮显示状态
        private void LayoutDetailButtons()
        {
            // Only videos get their button visibility and position changed here. A single visible
            // button sits at (76,-190); when both show, the second moves to (280,-190). Focus is
            // moved to a button only when head control is off.
            if (Data.Type == PanoramaResourceType.PanoramaVideo)
            {

                // Mode "0": a not-bought item shows only DetailButton (to buy), while any other
                // status shows only the online-play button.
                if (Data.PlayMode == "0")
                {
                    if (Data.Status == PanoramaItemStatus.NotBuy)
                    {
                        DetailButton_OnlinePlay.gameObject.SetActive(false);
                        DetailButton.gameObject.SetActive(true);
                        DetailButton.transform.localPosition=new Vector3(76,-190,0);
                        if (!PlayerData.HeadControl)
                        {
                            ButtonPanel.Items[1].GotFocus();
                        }

                    }
                    else
                    {
                        DetailButton.gameObject.SetActive(false);
                        DetailButton_OnlinePlay.gameObject.SetActive(true);
                        DetailButton_OnlinePlay.transform.localPosition = new Vector3(76, -190, 0);
                        if (!PlayerData.HeadControl)
                        {
                            ButtonPanel.Items[0].GotFocus();
                        }

                    }

                }

                else if (Data.PlayMode == "1")
                {
                    DetailButton_OnlinePlay.gameObject.SetActive(false);
                    DetailButton.gameObject.SetActive(true);
                    DetailButton.transform.localPosition = new Vector3(76, -190, 0);
                    if (!PlayerData.HeadControl)
                    {
                        ButtonPanel.Items[1].GotFocus();
                    }


                }

                else if (Data.PlayMode == "2")
                {
                    DetailButton.gameObject.SetActive(true);
                    DetailButton_OnlinePlay.gameObject.SetActive(true);
                    DetailButton_OnlinePlay.transform.localPosition = new Vector3(76, -190, 0);
                    DetailButton.transform.localPosition = new Vector3(280, -190, 0);
                    if (!PlayerData.HeadControl)
                    {
                        ButtonPanel.Items[0].GotFocus();
                    }

                    if (Data.Status == PanoramaItemStatus.Downloaded || Data.Status == PanoramaItemStatus.NotBuy)
                    {
                        DetailButton_OnlinePlay.gameObject.SetActive(false);
                        DetailButton.gameObject.SetActive(true);
                        DetailButton.transform.localPosition = new Vector3(76, -190, 0);
                        if (!PlayerData.HeadControl)
                        {
                            ButtonPanel.Items[1].GotFocus();
                        }


                    }


                }

                else
                {
                    DetailButton.gameObject.SetActive(true);
                    DetailButton_OnlinePlay.gameObject.SetActive(false);
                    DetailButton.transform.localPosition = new Vector3(76, -190, 0);
                    if (!PlayerData.HeadControl)
                    {
                        ButtonPanel.Items[1].GotFocus();
                    }

                }
            }

            // Roam items keep their button layout and only get focus; other non-video types are
            // only refreshed by UpdateItemStatus below.
            if (Data.Type == PanoramaResourceType.PanoramaRoam)
            {
                if (!PlayerData.HeadControl)
                {
                    ButtonPanel.Items[0].GotFocus();
                }
            }
           
            // Re-applies the status immediately instead of waiting up to a second for the
            // repeating timer.
            UpdateItemStatus();
        }
        protected override void Awake()
        {
            base.Awake();

            // Wires both panels' selection callbacks once, so later Show calls only need to update
            // Data and ParentWindow.
            ButtonPanel.ItemSelected = OnButtonPanelItemSelected;
            ToolPanel.ItemSelected = OnToolPanelItemSelected;
            ButtonPanel.SetSelected(true);

           
        }

        void OnEnable()
        {
            // Starts at once and repeats every second while enabled. OnDisable cancels it by the
            // same method name, so the two strings must stay in step with the method's name.
            InvokeRepeating("UpdateItemStatus", 0, 1);
        }

        void OnDisable()
        {
            CancelInvoke("UpdateItemStatus");
        }

        /// <summary>
        /// Opens the window for one item. The content stays hidden behind the loading sprite until
        /// SetData has the records it needs.
        /// </summary>
        public virtual void Show(PanoramaTableWindow parent, PanoramaItemData data)
        {
            base.Show();

            Data = data;
            ParentWindow = parent;
            NormalPanel.SetActive(false);
            MessageLabel.SetActive(false);
            LoadingSprite.SetActive(true);

            // Id must be a decimal integer string, or int.Parse throws before anything else runs.
            PanoramaServices.GameService.GetPanoramaDetail(int.Parse(data.Id));

            // A video with a non-null PlaybackId other than "0" needs a second record, so two
            // requests go out; SetData waits for both before showing anything.
            if (Data.Type == PanoramaResourceType.PanoramaVideo&&data.PlaybackId!=null&&data.PlaybackId!="0")
            {
                PanoramaServices.GameService.GetPanoramaDetail(int.Parse(data.PlaybackId));
            }

            if (!PlayerData.HeadControl)
            {
                SetSelectedPanel(ButtonPanel);
            }
           


            // Logs a page view after the request is sent, without waiting for the detail to
            // arrive.
            ReportLog();
        }

        /// <summary>
        /// Going back reopens the parent table and logs its page view again, since the parent's own
        /// Show is called directly here.
        /// </summary>
        public override void OnBackButtonClick()
        {
            base.OnBackButtonClick();

            ParentWindow.Show();

            ParentWindow.ReportLog();
        }

        private void ReportLog()
        {
            var items = new List<KeyValuePair<string, string>>();
            items.Add(new KeyValuePair<string, string>("pagetype", "D_ws_detail"));
            items.Add(new KeyValuePair<string, string>("videoid", Data.Id));
            items.Add(new KeyValuePair<string, string>("typeid", Data.ReportType.ToString()));
            items.Add(new KeyValuePair<string, string>("title", Data.Title));
            GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.Page, items);
        }

        /// <summary>
        /// Also clears the tool panel's selection so it is not still selected when the window next
        /// opens.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            ToolPanel.SetSelected(false);
        }

        /// <summary>
        /// Takes one detail record at a time. A null record only reveals the message label, leaving
        /// the loading sprite up. Videos may need two records, which can come in either order;
        /// ShowLoadedDetail runs only once the needed ones are held.
        /// </summary>
        public void SetData(PanoramaDetailData detail)
        {
            if (detail == null)
            {
                MessageLabel.SetActive(true);
                return;
            }
            if (Data.Type == PanoramaResourceType.PanoramaVideo)
            {
                // A record matching neither Id is ignored for storage but still reaches the
                // completeness checks below.
                if (detail.Id == Data.Id)
                {
                    Detail = detail;
                  
                }
               
               
                if (Data.PlaybackId != null)
                {
                    if (detail.Id == Data.PlaybackId)
                    {
                        PlaybackDetail = detail;
                        
                    }

                    // A PlaybackId of "0" means no second record was requested, so Detail alone is
                    // enough.
                    if (Data.PlaybackId == "0" && Detail != null)
                    {
                        ShowLoadedDetail();
                        return;
                    }

                    else if (Data.PlaybackId != "0" && Detail != null && PlaybackDetail != null)
                    {
                        ShowLoadedDetail();
                        return;
                    }
                    
                }

                else
                {
                    // With no playback id the video is shown right away, even if this record's Id
                    // did not match and Detail is still null.
                    ShowLoadedDetail();
                    return;
                }
            }
            else
            {
                // Non-video items take the record as Detail without checking its Id.
                Detail = detail;
                ShowLoadedDetail();
                return;
            }
        }

        /// <summary>
        /// Swaps the loading sprite for the content, fills the labels, then gives DetailButton the
        /// item and status before the button layout runs.
        /// </summary>
        private void ShowLoadedDetail()
        {
            LoadingSprite.SetActive(false);
            NormalPanel.SetActive(true);

            UpdateUi();

            DetailButton.Data = Data;
            DetailButton.SetStatus(Data.Status);
            LayoutDetailButtons();
        }

        /// <summary>
        /// Download progress updates are dropped while the window is not selected or when they
        /// belong to another item.
        /// </summary>
        public override void OnDoloadingDataCallBack(PanoramaDownLoadingData downloadingData)
        {
            if (!Selected || downloadingData.Id != Data.Id)
            {
                return;
            }

            // A waiting download is turned into the Waited status through SetItemStatus, so the
            // parent table is updated too; any other update only refreshes this button and its
            // progress.
            if (downloadingData.IsWaite)
            {
                SetItemStatus(Data.Id, PanoramaItemStatus.Waited);
            }
            else
            {
               DetailButton.SetStatus(Data.Status);
               DetailButton.UpdateDownloadProgress(downloadingData.Progress);
            }
        }

        /// <summary>
        /// Rebuilds the button layout from the current Data.Status, which is expected to be already
        /// updated when this runs.
        /// </summary>
        public void PaySuccessful()
        {
            LayoutDetailButtons();
        }

        /// <summary>
        /// Ignores other items' ids. Otherwise it writes the status to Data, the button and the
        /// parent table through the window manager, so the list and detail views agree.
        /// </summary>
        public override void SetItemStatus(string id, PanoramaItemStatus status)
        {
            
            if (id != Data.Id)
            {
                return;
            }

            Data.Status = status;
            DetailButton.SetStatus(status);
            
             PanoramaWindowManager.Instance.SetTableItemStatus(Data.Id, status);
            
        }

        private void OnButtonPanelItemSelected(OperatableItem operatableItem)
        {
            // Online play needs a loaded Detail. After PlayOnline returns, the check below exits
            // because the item is not DetailButton.
            if (DetailButton_OnlinePlay != null && operatableItem == DetailButton_OnlinePlay)
            {
                if (Detail == null)
                {
                    return;
                }
                PlayOnline();
            }

            if (operatableItem != DetailButton)
            {
                return;
            }

            if (Detail == null)
            {
                return;
            }

            // Live items take their own path, driven by the live status, before the
            // download-status switch below.
            if (Data.IsLive)
            {
                HandleLiveVideo();
                
                return;
            }

            switch (Data.Status)
            {
                // Head-controlled input drops focus from the button before the purchase flow
                // opens.
                case PanoramaItemStatus.NotBuy:
                    if (PlayerData.HeadControl)
                    {
                        DetailButton.LostFocus();
                    }
                    PanoramaWindowManager.Instance.Buy(Data);
                    break;
                // A waiting download ignores the press.
                case PanoramaItemStatus.Waited: break;
                case PanoramaItemStatus.NotDownloaded:
                    if (PlayerData.HeadControl)
                    {
                        if (DetailButton != null) DetailButton.LostFocus();
                        if (DetailButton_OnlinePlay != null) DetailButton_OnlinePlay.LostFocus();
                    }
                    PlayOrDownload();
                    break;
                // Pressing while downloading pauses it and marks the item paused.
                case PanoramaItemStatus.Downloading:
                    PanoramaServices.DownloadService.Pause(Data.Id);
                    SetItemStatus(Data.Id, PanoramaItemStatus.Pause);
                    break;
                case PanoramaItemStatus.Pause:
                    // Resuming counts only if the manager accepts it; on false the status stays
                    // Pause.
                    if (PanoramaWindowManager.Instance.ContinueDownloadForSub(Data.DownloadParameter))
                    {
                        SetItemStatus(Data.Id, PanoramaItemStatus.Downloading);
                    }
                    break;
                case PanoramaItemStatus.Downloaded:
                    // Marks the item as local content before launching the scene with this page as
                    // the source.
                    Data.IsOnline = false;
                    PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, Data, GetFromPage(), "D_ws_detail");
                    ReportLog("play");
                    break;
            }
        }

        /// <summary>
        /// Handles a press on a not-downloaded item. The type checks are separate ifs, so each type
        /// runs at most one branch. Videos choose by PlayMode, pictures play a local file when one
        /// exists and otherwise play online, and roam items always download.
        /// </summary>
        private void PlayOrDownload()
        {
            string path, zmdPath;

            if (Data.Type == PanoramaResourceType.PanoramaVideo)
            {
                if (Data.PlayMode == 0.ToString())
                {
                    

                    PlayOnline();
                }

                if (Data.PlayMode == 1.ToString())
                {
                    // A 3D video in mode "1" asks for the HD test result first: 1 starts the
                    // download, 0 and 2 each show a prompt message, and any other value does
                    // nothing.
                    if (Data.VideoType == "3D")
                    {
                        int result = GlobalService.GetHdTestResult();

                        switch (result)
                        {
                            case 0:
                                MessageBox.ShowPromptMessage("请退出魔镜，返回至设置中进行高清能力测试");
                                break;

                            case 1:
                                DownLoadItem();
                                break;

                            case 2:
                                MessageBox.ShowPromptMessage("很抱歉，您的手机不支持播放高清视频");
                                break;

                        }
                    }
                    else
                    {
                        DownLoadItem();
                    }

                   
                }

                if (Data.PlayMode == 2.ToString())
                {
                    // The expected local file is the type's download folder, then the item title
                    // and file suffix; if it exists the video launches offline, otherwise it is
                    // downloaded.
                    path = String.Format("{0}/{1}{2}", PanoramaServices.DownloadService.GetDownloadResourceFolder((int)Data.Type), Data.Title, Data.FileSuffix);
                    if (System.IO.File.Exists(path))
                    {
                        Data.IsOnline = false;
                        PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, Data, GetFromPage(), "D_ws_detail");
                    }

                    else
                    {
                        DownLoadItem();
                    }
                }
            }

            if (Data.Type == PanoramaResourceType.PanoramaPicture)
            {
                zmdPath = String.Format("{0}/{1}{2}", PanoramaServices.DownloadService.GetDownloadResourceFolder((int)Data.Type), Data.Title, Data.FileSuffix);
                if (System.IO.File.Exists(zmdPath))
                {
                    Data.IsOnline = false;
                    PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, Data, GetFromPage(), "D_ws_detail");
                }

                else
                {
                    PlayOnline();
                }

             }

             if(Data.Type == PanoramaResourceType.PanoramaRoam)
             {
                 DownLoadItem();
             }


        }

        /// <summary>
        /// IsOnline is set before any dialog, so it stays true even if the user declines. On Wi-Fi
        /// the scene launches at once; on other networks a confirm dialog launches it only when the
        /// user confirms.
        /// </summary>
        private void PlayOnline()
        {
            Data.IsOnline = true;
            if (GlobalService.GetNetworkStatus() == NetworkStatus.Wifi)
            {
                PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, Data, GetFromPage(), "D_ws_detail");
            }
            else
            {
                MessageBox.ShowConfirmMessage("当前为3/4G网络\n是否继续观看在线视频", "是", "否").ConfirmCallback = (b) =>
                {
                    if (b)
                    {
                        PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, Data, GetFromPage(), "D_ws_detail");
                    }
                };
            }
        }

        /// <summary>
        /// Status changes to Downloading and the click is logged only when the manager accepts the
        /// download.
        /// </summary>
        private void DownLoadItem()
        {
            if (PanoramaWindowManager.Instance.DownloadForSub(Data.DownloadParameter))
            {
                SetItemStatus(Data.Id, PanoramaItemStatus.Downloading);

                ReportLog("download");
            }
        }

        /// <summary>
        /// Any item in the tool panel acts as the back button.
        /// </summary>
        private void OnToolPanelItemSelected(OperatableItem operatableItem)
        {
            OnBackButtonClick();
        }

        /// <summary>
        /// A null live status does nothing. Before start, after end and while waiting for a replay,
        /// only a not-bought item reacts, by starting a purchase; a bought item does nothing.
        /// </summary>
        private void HandleLiveVideo()
        {
            var status = PanoramaWindowManager.Instance.GetPanoramaLiveStatus(Data.Id);
            if (!status.HasValue) return;

            if (status.HasValue)
            {
                switch (status.Value)
                {
                    case PanoramaLiveStatus.NotStarted:
                    case PanoramaLiveStatus.End:
                    case PanoramaLiveStatus.WaitReplay:
                        if (Data.Status == PanoramaItemStatus.NotBuy)
                        {
                            if (PlayerData.HeadControl)
                            {
                                DetailButton.LostFocus();
                            }
                            PanoramaWindowManager.Instance.Buy(Data);
                        }
                        break;

                    case PanoramaLiveStatus.Replay:
                        if (Data.Status == PanoramaItemStatus.NotBuy)
                        {
                            if (PlayerData.HeadControl)
                            {
                                DetailButton.LostFocus();
                            }
                            PanoramaWindowManager.Instance.Buy(Data);
                        }
                        else
                        {
                            // Replay launches the stored playback record rather than the item
                            // itself, with the direct-play page as the source.
                            PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, PlaybackDetail, "D_direct", "D_ws_detail");
                            ReportLog("play");
                        }
                        break;

                    case PanoramaLiveStatus.Started:
                        if (Data.Status == PanoramaItemStatus.NotBuy)
                        {
                            if (PlayerData.HeadControl)
                            {
                                DetailButton.LostFocus();
                            }
                            PanoramaWindowManager.Instance.Buy(Data);
                        }
                        else
                        {
                            // A live broadcast in progress launches with both the item and its
                            // Detail record.
                            PanoramaWindowManager.Instance.LanuchPanoramaScene(ParentWindow.WindowType, Data, Detail, "D_direct", "D_ws_detail");
                            ReportLog("play");
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Run by the repeating timer and by LayoutDetailButtons. Besides refreshing the button
        /// status, it lets a mode "2" item whose download completes drop the online button and fall
        /// back to the single-button layout.
        /// </summary>
        private void UpdateItemStatus()
        {
            DetailButton.SetStatus(Data.Status);

            if (Data.PlayMode == 2.ToString())
            {
                if (Data.Status == PanoramaItemStatus.Downloaded)
                {
                    // The activeSelf check makes this run once per change, not on every tick, so
                    // focus is not pulled back each second.
                    if (DetailButton_OnlinePlay != null && DetailButton_OnlinePlay.gameObject.activeSelf)
                    {
                        DetailButton_OnlinePlay.gameObject.SetActive(false);
                        DetailButton.gameObject.SetActive(true);
                        DetailButton.transform.localPosition = new Vector3(76, -190, 0);
                        if (!PlayerData.HeadControl)
                        {
                            ButtonPanel.Items[1].GotFocus();
                        }

                    }
                }

            }
        }

        /// <summary>
        /// Resets the HD flag, dimension text, rating and time blocks to defaults first, so values
        /// left from a previous item never carry over. The branch follows the parent window's type,
        /// not the item's, and any type without a case, such as pictures, keeps the defaults.
        /// </summary>
        private void UpdateUi()
        {
            DetailButton.UpdateDownloadProgress(0);
            OnlinePicture.SetPictureUrl(Detail.LogoUrl);
            TitleLabel.text = Detail.Title;
            TypeLabel.text = GetTypeName();
            // The description is cut to 130 by the shared helper before display.
            DescriptionLabel.text = StringHelper.Truncate(Detail.Description, 130);

            // Live items use a different caption in front of the count than downloadable ones.
            if (Data.IsLive)
            {
                DownloadTitleLabel.text = "播放：";
            }
            else
            {
                DownloadTitleLabel.text = "下载：";
            }

            string number = Detail.DownloadTimes.ToString();
            // Counts of 10000 or more are shown divided by 10000 with one decimal plus a unit
            // suffix. For example, 12345 becomes 1.2345, shown as "1.2"; 9999 is shown as it is.
            if (Detail.DownloadTimes >= 10000)
            {
                number = String.Format("{0:f1}万", Detail.DownloadTimes / 10000f);
            }
            DownloadLabel.text = String.Format("{0}次", number);

            HdFlag.SetActive(false);
            Dimension.text = "2D";
            RateObject.SetActive(false);
            TimeObject.SetActive(false);

            switch (ParentWindow.WindowType)
            {
                case PanoramaResourceType.PanoramaVideo:
                    // Live videos show start and end times instead of the HD flag and rating.
                    if (Detail.IsLive)
                    {
                        TimeObject.SetActive(true);
                        Dimension.text = Data.Is3D ? "3D" : "2D";
                        SetLiveTime();
                    }
                    else
                    {
                        HdFlag.SetActive(Data.IsHd);
                        Dimension.text = Data.Is3D ? "3D" : "2D";
                        RateObject.SetActive(true);
                        SetRate();
                    }
                    break;

                case PanoramaResourceType.PanoramaRoam:
                    RateObject.SetActive(true);
                    SetRate();
                    break;
            }
        }

        /// <summary>
        /// Reads the type from the loaded Detail, not from Data, so it depends on the server
        /// record. Unknown types give an empty label.
        /// </summary>
        private string GetTypeName()
        {
            switch (Detail.Type)
            {
                case PanoramaResourceType.PanoramaVideo: return Detail.IsLive ? "直播" : "视频";
                case PanoramaResourceType.PanoramaPicture: return "图片";
                case PanoramaResourceType.PanoramaRoam: return "漫游";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Hides all five stars, then shows one per whole point of Rate. The cast truncates, so 3.8
        /// shows three stars, values of 5 or more show all five, and values below 1 show none. The
        /// label prints the raw rate and the rater count.
        /// </summary>
        private void SetRate()
        {
            RateLabel.text = String.Format("{0}分/{1}人", Detail.Rate, Detail.RateTimes);
            for (int i = 0; i < 5; i++)
            {
                Stars[i].SetActive(false);
            }

            int j = (int)Detail.Rate;            
            if (j >= 1)
            {
                Stars[0].SetActive(true);
            }

            if (j >= 2)
            {
                Stars[1].SetActive(true);
            }

            if (j >= 3)
            {
                Stars[2].SetActive(true);
            }

            if (j >= 4)
            {
                Stars[3].SetActive(true);
            }

            if (j >= 5)
            {
                Stars[4].SetActive(true);
            }
        }



        /// <summary>
        /// Missing or empty times clear the label instead of leaving the previous item's text.
        /// </summary>
        private void SetLiveTime()
        {
            if (!String.IsNullOrEmpty(Detail.LiveStartTime))
            {
                StartTimeLabel.text = Detail.LiveStartTime.Trim();
            }
            else
            {
                StartTimeLabel.text = String.Empty;
            }

            if (!String.IsNullOrEmpty(Detail.LiveEndTime))
            {
                EndTimeLabel.text = Detail.LiveEndTime.Trim();
            }
            else
            {
                EndTimeLabel.text = String.Empty;
            }
        }

        /// <summary>
        /// Click event that differs from the page log by the click type and an always-empty "360hd"
        /// field.
        /// </summary>
        private void ReportLog(string clickType)
        {
            var items = new List<KeyValuePair<string, string>>();
            items.Add(new KeyValuePair<string, string>("pagetype", "D_ws_detail"));
            items.Add(new KeyValuePair<string, string>("clicktype", clickType));
            items.Add(new KeyValuePair<string, string>("videoid", Data.Id));
            items.Add(new KeyValuePair<string, string>("typeid", Data.ReportType.ToString()));
            items.Add(new KeyValuePair<string, string>("title", Data.Title));
            items.Add(new KeyValuePair<string, string>("360hd", String.Empty));
            GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.Click, items);
        }

        /// <summary>
        /// Source-page tag passed when launching a scene; live videos are tagged separately from
        /// ordinary videos, and unknown types give an empty string.
        /// </summary>
        private string GetFromPage()
        {
            switch (Data.Type)
            {
                case PanoramaResourceType.PanoramaVideo: if(Data.IsLive)
                    {
                        return "D_direct";
                    }
                    else
                    {
                        return "D_360video";
                    }
                case PanoramaResourceType.PanoramaRoam: return "D_roam_all";
                case PanoramaResourceType.PanoramaPicture: return "D_image_all";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// The base handler runs first; a reconnect then hands input back to the button panel.
        /// </summary>
        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);
            if (connected)
            {
                SetSelectedPanel(ButtonPanel);
            }
            else
            {
                // When the Telvafen controller disconnects, no panel is left selected. When it
                // reconnects, the button panel gets input again.
                SetSelectedPanel(null);
            }
        }
    }
}
