/*
 * Shows the detail page of one game. Show asks the game service for detail data and reads the
 * install state. The detail callback, subscribed in Awake, then fills the title, rating, stars,
 * play-mode icons, screenshots and action button. The install state picks which action button
 * appears. Selecting it either launches the game or opens a message panel whose confirm runs a
 * countdown that hands off to the Android game detail page. A game that is not self-made gets a
 * warning before its first launch, and its id is then remembered in a comma list under the "Third"
 * preference. Back unwinds the message panel, then the countdown, then the window, and each exit
 * sends a click report.
 */
using UnityEngine;
using System;
using Calrobex.Net;
using ralrarex;
using LaunchMemuManager;
using LitJson;

namespace ralrarex.game
{
    public class GameDetailWindow : GameDetailWindowBase
    {
        /// <summary>
        /// Label texts for the hand play-mode icon. setpaymodeObj picks one according to which of
        /// the first two play modes are set.
        /// </summary>
        const string singleHandName = "支持单手柄操作";
        const string doubleHandName = "支持双手柄操作";
        const string singleDoubleName = "支持单/双手柄操作";
        public OnlinePicture OnlinePicture_bjpic;
        public UISprite Sprite_Selfmade;
        public UILabel game_Title;
        public UILabel game_Size;
        public UILabel game_Type;
        public UILabel game_Rate;
        public UILabel game_downloadtimes;
        public UILabel game_Describe;

        public GameObject playmode_HandObj;
        public GameObject playmode_HeadObj;
        public UILabel Label_handname;
        public OnlinePicture[] OnlinePicture_bottomtex;
        public GameObject bottomTex1PayIcon;
        public GameObject[] Sprite_Score_Star;
        public Texture defaultTex;

        public GameObject BtnBackRoot;
        public GameObject NormalUI;
        public GameObject MessageLable;
        public GameObject LoadingSprite;
        public GameObject ContDown;
        public UILabel Label_ContDown;

        public GameObject btn_ToStart;
        public GameObject btn_ToRefresh;
        public GameObject btn_ToDownload;
        public GameObject btn_ToInstall;
        public OperatableButton BtnBack;
        public HorizontalPanel Panel_Btns, Panel_bottom, Panel_GameMessage;

        private GameDetailData detailData;
        /// <summary>
        /// Seconds left on the countdown. ShowContDown resets it to 5 and contdowndown lowers it by
        /// one per tick.
        /// </summary>
        private int cont = 5;
        /// <summary>
        /// Install state from GameService. 0 shows download, 1 refresh, 2 install and 3 start. It
        /// stays -1 until Show reads it, and -1 shows no button at all.
        /// </summary>
        private int game_state = -1;

        private GameItemData gameItemData;
        /// <summary>
        /// Click type sent by DetailClikReport. It is set to "play" or "jump" right before each
        /// report.
        /// </summary>
        private string detailclickType = string.Empty;

        /// <summary>
        /// Slots for the play-mode icons. The first icon shown sits at pos1, and the head icon
        /// moves to pos2 when the hand icon is also shown.
        /// </summary>
        private Vector3 playmode_pos1;
        private Vector3 playmode_pos2;
        private bool show_BtnStart = false;
        protected override void Awake()
        {
            base.Awake();

            // The detail JSON comes back through this event, not from the request made in Show.
            GameAndroidInterface.Instance.OnGameDetailCallBack += OnGameDetailCallBack;

            BtnBack.SelectCallback = OnBtnBack;
            Panel_Btns.ItemSelected = OnPanel_BtnStartSelected;
            Panel_bottom.ItemSelected = OnPanel_bottomSelected;
            Panel_GameMessage.ItemSelected = OnPane_GameMessageSelected;

            playmode_pos1 = new Vector3(00, 00, 0f);
            playmode_pos2 = new Vector3(346, 00, 0f);

        }

        /// <summary>
        /// The window opens in the loading state, and the detail callback swaps in the normal UI.
        /// long.Parse throws if the item Id is not numeric. The state is read here so that
        /// Init_BtnOK in the callback can use it.
        /// </summary>
        public override void Show(GameTableWindowBase parent, GameItemData data)
        {
            base.Show(parent, data);
            gameItemData = data;

            NormalUI.SetActive(false);
            MessageLable.SetActive(false);
            LoadingSprite.SetActive(true);

            setBackIconShow(!PlayerData.HeadControl);

            GameService.Service.GetGameDetailData(long.Parse(data.Id));
            game_state = GameService.Service.GetGameStatus(data.PackageName, data.DownloadUrl, data.Title);
        }

        /// <summary>
        /// Restores focus after returning from the preview. With head control the bottom panel is
        /// deselected and no panel has focus. Otherwise the button panel is selected and linked to
        /// the bottom panel, but only when no panel holds focus.
        /// </summary>
        public void OnBackFromPreviewWindow()
        {
            setBackIconShow(!PlayerData.HeadControl);
            if (PlayerData.HeadControl)
            {
                Panel_bottom.SetSelected(false);
                SetSelectedPanel(null);
            }
            else 
            {
                if (CurrentPanel == null) OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
            }
        }
        /// <summary>
        /// An empty reply keeps the spinner up and shows the message label after 2 s, and a later
        /// non-empty reply cancels that pending call. Init_BtnOK runs before detailData is built,
        /// so it depends only on game_state.
        /// </summary>
        public void OnGameDetailCallBack(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                Invoke("delaytoshowMessage", 2f);
            }
            else
            {
                LoadingSprite.SetActive(false);
                CancelInvoke("delaytoshowMessage");
                MessageLable.SetActive(false);
                NormalUI.SetActive(true);
                Init_BtnOK(game_state);
                detailData = new GameDetailData(json);

                initDetailUI(detailData);

                init_PlayMode(detailData);

                // A stored third-party id is removed once the game is not in start state 3. The
                // warning therefore shows again the next time the game reaches state 3.
                if(game_state != 3 && detailData != null && IsHaveId(detailData.Id)){
                    deletThird(detailData.Id);
                }

                // The corner badge follows the self-made flag of the list item, not of the detail
                // data.
                if(gameItemData.Is_Selfmade){
                    Sprite_Selfmade.spriteName = "coner_hz";
                }else{
                    Sprite_Selfmade.spriteName = "coner_san";
                }
            }
        }

        private void delaytoshowMessage()
        {
            LoadingSprite.SetActive(false);
            MessageLable.SetActive(true);
        }
        void initDetailUI(GameDetailData data)
        {

            // A title longer than 8 characters becomes its first 8 plus "...". An empty title
            // leaves the label as it was.
            if (!string.IsNullOrEmpty(data.Title))
            {
                if (data.Title.Length > 8)
                {
                    game_Title.text = data.Title.Substring(0, 8) + "...";
                }
                else
                {
                    game_Title.text = data.Title;
                }
            }

            game_Type.text = "类型: " + data.Typename;
            game_Size.text = "大小: " + data.Size;
            game_Rate.text = "评分: " + KeepOneValidNumber(data.Rate) + "分/" + data.Rate_times + "人";
            game_Describe.text = StringHelper.Truncate(data.Describe, 160);
            game_downloadtimes.text = "下载: " + data.Install_num + "次";

            setScoreStar();
            OnlinePicture_bjpic.SetPictureUrl(data.LogoUrl);
            //使视频播放按钮控制不卡顿。
            Invoke("DelaytoShowbottom", 0.5f);
        }

        /// <summary>
        /// Rounds the rating to one decimal, so "4.26" gives "4.3". Zero or negative values give
        /// "0.0". A whole result such as 4 prints as "4", not "4.0".
        /// </summary>
        string KeepOneValidNumber(string obj)
        {
            float temp = DataUtil.StringToFloat(obj);

            if (temp <= 0)
            {
                return "0.0";
            }
            return Math.Round(temp, 1).ToString();
        }

        /// <summary>
        /// Fills up to four screenshot slots from Bigimages and hides the rest. For example, two
        /// images show slots 0 and 1 and hide 2 and 3. OnlinePicture_bottomtex needs at least four
        /// entries. bottomTex1PayIcon is shown only when video_url is an online video URL.
        /// </summary>
        void DelaytoShowbottom()
        {
            for (int i = 0; i < 4; i++)
            {
                if (i < detailData.Bigimages.Length)
                {
                    OnlinePicture_bottomtex[i].gameObject.SetActive(true);
                    OnlinePicture_bottomtex[i].SetPictureUrl(detailData.Bigimages[i]);
                }
                else
                {
                    OnlinePicture_bottomtex[i].gameObject.SetActive(false);

                }
            }

            if (StringHelper.IsOnlineVideoUrl(detailData.video_url))
            {
                ObjectUtil.UpdateActive2Object(bottomTex1PayIcon, true);
            }
            else
            {
                ObjectUtil.UpdateActive2Object(bottomTex1PayIcon, false);
            }

            Panel_bottom.ResetItems();
        }

        /// <summary>
        /// Exactly one of the four buttons is active for states 0 to 3, and none for any other
        /// value. Without head control the button panel takes focus.
        /// OnTelvafenInputConnectionChanged then selects it again and links it to the bottom panel,
        /// or with head control clears the selection.
        /// </summary>
        void Init_BtnOK(int state)
        {
            bool isDownLoad = false;
            bool isDownloading = false;
            bool isInstall = false;

            show_BtnStart = false;
            if (state == 0)
            {
                show_BtnStart = false;
                isDownLoad = true;
                isDownloading = false;
                isInstall = false;
            }
            else if (state == 1)
            {
                show_BtnStart = false;
                isDownLoad = false;
                isDownloading = true;
                isInstall = false;
            }
            else if (state == 2)
            {
                show_BtnStart = false;
                isDownLoad = false;
                isDownloading = false;
                isInstall = true;
            }
            else if (state == 3)
            {
                show_BtnStart = true;
                isDownLoad = false;
                isDownloading = false;
                isInstall = false;
            }
            btn_ToStart.gameObject.SetActive(show_BtnStart);
            btn_ToRefresh.SetActive(isDownloading);
            btn_ToDownload.SetActive(isDownLoad);
            btn_ToInstall.SetActive(isInstall);

            Panel_Btns.ResetItems();

            if (!PlayerData.HeadControl)
            {
                SetSelectedPanel(Panel_Btns);
            }
            OnTelvafenInputConnectionChanged(!PlayerData.HeadControl);
        }
        /// <summary>
        /// Packs the three play-mode flags into a code from 0 to 7: mode1 adds 1, mode2 adds 2 and
        /// mode3 adds 4. Only the exact string "1" counts as set, so mode1 and mode3 set gives 5.
        /// All eight combinations are listed, so state never stays -1.
        /// </summary>
        void init_PlayMode(GameDetailData data)
        {
            int state = -1;
            DebugHelper.Log("Play_mode1 " + data.Play_mode1 +
                            "Play_mode2 " + data.Play_mode2 +
                            "Play_mode3 " + data.Play_mode3);
            if (data.Play_mode1 != "1" && data.Play_mode2 != "1" && data.Play_mode3 != "1")
                state = 0;
            else if (data.Play_mode1 == "1" && data.Play_mode2 != "1" && data.Play_mode3 != "1")
                state = 1;
            else if (data.Play_mode1 != "1" && data.Play_mode2 == "1" && data.Play_mode3 != "1")
                state = 2;
            else if (data.Play_mode1 == "1" && data.Play_mode2 == "1" && data.Play_mode3 != "1")
                state = 3;
            else if (data.Play_mode1 != "1" && data.Play_mode2 != "1" && data.Play_mode3 == "1")
                state = 4;
            else if (data.Play_mode1 == "1" && data.Play_mode2 != "1" && data.Play_mode3 == "1")
                state = 5;
            else if (data.Play_mode1 != "1" && data.Play_mode2 == "1" && data.Play_mode3 == "1")
                state = 6;
            else if (data.Play_mode1 == "1" && data.Play_mode2 == "1" && data.Play_mode3 == "1")
                state = 7;
            setpaymodeObj(state);
        }
        /// <summary>
        /// Bits 1 and 2 choose the hand label: single, double or both. Bit 4 shows the head icon,
        /// which moves to pos2 when the hand icon also shows. Code 4 shows only the head icon, at
        /// pos1.
        /// </summary>
        void setpaymodeObj(int state)
        {
            bool isShow_HandObj = false;
            bool isShow_HeadObj = false;
            if (state == 0)
            {
                isShow_HandObj = false;
                isShow_HeadObj = false;
            }
            else if (state == 1)
            {
                isShow_HandObj = true;
                isShow_HeadObj = false;
                Label_handname.text = singleHandName;
                playmode_HandObj.transform.localPosition = playmode_pos1;
            }
            else if (state == 2)
            {
                isShow_HandObj = true;
                isShow_HeadObj = false;
                Label_handname.text = doubleHandName;
                playmode_HandObj.transform.localPosition = playmode_pos1;
            }
            else if (state == 3)
            {
                isShow_HandObj = true;
                isShow_HeadObj = false;
                Label_handname.text = singleDoubleName;
                playmode_HandObj.transform.localPosition = playmode_pos1;
            }
            else if (state == 4)
            {
                isShow_HandObj = false;
                isShow_HeadObj = true;
                playmode_HeadObj.transform.localPosition = playmode_pos1;
            }
            else if (state == 5)
            {
                isShow_HandObj = true;
                isShow_HeadObj = true;
                Label_handname.text = singleHandName;
                playmode_HandObj.transform.localPosition = playmode_pos1;
                playmode_HeadObj.transform.localPosition = playmode_pos2;
            }
            else if (state == 6)
            {
                isShow_HandObj = true;
                isShow_HeadObj = true;
                Label_handname.text = doubleHandName;
                playmode_HandObj.transform.localPosition = playmode_pos1;
                playmode_HeadObj.transform.localPosition = playmode_pos2;
            }
            else if (state == 7)
            {
                isShow_HandObj = true;
                isShow_HeadObj = true;
                Label_handname.text = singleDoubleName;
                playmode_HandObj.transform.localPosition = playmode_pos1;
                playmode_HeadObj.transform.localPosition = playmode_pos2;
            }

            playmode_HandObj.SetActive(isShow_HandObj);
            playmode_HeadObj.SetActive(isShow_HeadObj);
        }

        /// <summary>
        /// Truncates the rating to an int and lights that many of the five stars. So 3.9 lights
        /// three, any value of 5 or more lights all five, and a negative value lights none.
        /// Sprite_Score_Star needs at least five entries.
        /// </summary>
        void setScoreStar()
        {
            int num = (int)DataUtil.StringToFloat(detailData.Rate);
            for(int i=0;i<5;i++)
            {
                Sprite_Score_Star[i].SetActive(false);
            }
            if(num >= 1)
            {
                Sprite_Score_Star[0].SetActive(true);
            }
            if(num >= 2)
            {
                Sprite_Score_Star[1].SetActive(true);
            }
            if(num >=3 )
            {
                Sprite_Score_Star[2].SetActive(true);
            }
            if(num >= 4)
            {
                Sprite_Score_Star[3].SetActive(true);
            }
            if(num >= 5)
            {
                Sprite_Score_Star[4].SetActive(true);
            }
        }

        public override void OnBackButtonClick()
        {
            set_Back();
        }

        void OnBtnBack(OperatableItem item)
        {
            set_Back();
        }

        /// <summary>
        /// Any open message box is hidden first. Then back closes the message panel if it is open,
        /// otherwise cancels a running countdown. Otherwise it reports "jump", cancels a pending
        /// loading message and leaves through the base, which reopens the parent table.
        /// </summary>
        void set_Back()
        {
            if (MessageBox.Current != null)
            {
                MessageBox.Current.Hide();
            }

            if (Panel_GameMessage.gameObject.activeInHierarchy)
            {
                Panel_GameMessage.gameObject.SetActive(false);
                setPanelBtnSelect();
            }
            else
            {
                if (ContDown.activeInHierarchy)
                {
                    CancelContDown();
                }
                else
                {
                    //游戏详情页取消
                    detailclickType = "jump";
                    DetailClikReport();
                    CancelInvoke("delaytoshowMessage");
                    base.OnBackButtonClick();
                }
            }
        }

        /// <summary>
        /// In state 3 the game starts. A game that is not self-made and whose id is not stored gets
        /// a warning first, and its id is saved only when the player confirms. In other states the
        /// message panel opens, and without head control focus moves to its item 1.
        /// </summary>
        public void OnPanel_BtnStartSelected(OperatableItem item)
        {
            if (game_state == 3)
            {
                if (!gameItemData.Is_Selfmade && !IsHaveId(gameItemData.Id))
                {
                    MessageBox.ShowConfirmMessage("该游戏为第三方提供，可能出现以下情况:\n1.游戏崩溃或闪退\n2.无法完美退出\n3.可能不适配手柄", "进入", "取消").ConfirmCallback =
                        delegate(bool b)
                    {
                        if (b)
                        {
                            saveThirdGameID(gameItemData.Id);
                            _startgame(gameItemData.PackageName);
                        }
                    };
                    // Left alignment and a small offset are applied to the content label of the
                    // box just shown.
                    if (MessageBox.Current)
                    {
                        MessageBox.Current.ContentLabel.alignment = NGUIText.Alignment.Left;
                        //修改提示框的位置
                        Vector3 temPos = MessageBox.Current.ContentLabel.transform.localPosition;
                        MessageBox.Current.ContentLabel.transform.localPosition = temPos + new Vector3(10f, -10f, 0f);
                    }
                }
                else
                {
                    _startgame(gameItemData.PackageName);
                }
            }
            else
            {
                // The focused button drops its focus so the button panel shows none while the
                // message panel is up.
                if (Panel_Btns.FocusedItemIndex.HasValue)
                {
                    Panel_Btns.Items[Panel_Btns.FocusedItemIndex.Value].LostFocus();
                }
                Panel_GameMessage.gameObject.SetActive(true);
                if (!PlayerData.HeadControl)
                {
                    SetSelectedPanel(Panel_GameMessage);
                    Panel_GameMessage.Items[1].GotFocus();
                }
                else
                {
                    SetSelectedPanel(null);
                }
            }
        }

        private void _startgame(string packagename)
        {
            detailclickType = "play";
            DetailClikReport();
            StartGame(packagename);
        }


        /// <summary>
        /// Reports "jump", then opens the preview window with the selected item's Id and the full
        /// detail data.
        /// </summary>
        public void OnPanel_bottomSelected(OperatableItem item)
        {
            detailclickType = "jump";
            DetailClikReport();
            GameUIManager.Instance.ShowPreviewWindow(item.Id, detailData);

        }

        void OnPane_GameMessageSelected(OperatableItem item)
        {
            // Item 0 closes the message panel and returns focus to the buttons. Any other item
            // starts the countdown.
            if (item.Id == 0)
            {
                Panel_GameMessage.gameObject.SetActive(false);
                setPanelBtnSelect();
            }
            else
            {
                ShowContDown();
            }
        }

        void ShowContDown()
        {
            Panel_GameMessage.gameObject.SetActive(false);
            ContDown.SetActive(true);
            cont = 5;
            Label_ContDown.text = "5秒";
            // The first tick fires after 0.5 s and then one fires each second. contdowndown stops
            // when cont reaches 1, so the label counts 5 down to 1 and the hand-off comes about
            // 3.5 s after the start.
            InvokeRepeating("contdowndown", 0.5f, 1f);
        }

        /// <summary>
        /// Hides the countdown and the message panel, stops the ticks and gives focus back to the
        /// button panel.
        /// </summary>
        void CancelContDown()
        {
            ContDown.SetActive(false);
            Panel_GameMessage.gameObject.SetActive(false);
            CancelInvoke("contdowndown");
            setPanelBtnSelect();
        }

        void contdowndown()
        {
            cont--;
            Label_ContDown.text = cont.ToString() + "秒";
            if (cont == 1)
            {
                CancelInvoke("contdowndown");
                ToVertical();
            }
        }

        /// <summary>
        /// Reports "jump", then asks Android to open its detail page for this game id.
        /// </summary>
        void ToVertical()
        {
            detailclickType = "jump";
            DetailClikReport();
            GoToVertical(gameItemData.Id);
        }

        /// <summary>
        /// Nothing is reported until detail data has arrived, because the id and title come from
        /// it.
        /// </summary>
        private void DetailClikReport()
        {
            if (detailData != null)
            {
                ReportLogAndroidInterface.Instance.ReportLogRequest(
                            ReportLogAndroidInterface.ReportType.Common, new string[] 
                            { "pagetype", "D_ws_detail",
                            "clicktype",detailclickType,
                            "videoid",detailData.Id,
                            "title",detailData.Title,
                            "typeid","6",
                            "360hd",string.Empty
                            });
            }
        }


        /// <summary>
        /// Calls the static Java method startApk through the current Unity activity object with the
        /// package name.
        /// </summary>
        void StartGame(string packagename)
        {
            DebugHelper.Log("StartGame: " + packagename);
            this.getAndroidJavaObject().CallStatic("startApk", new object[] { packagename });
        }

        void GoToVertical(string gameid)
        {
            DebugHelper.Log("GoToVertical: " + gameid);
            this.getAndroidJavaObject().CallStatic("gotoGameDetail", new object[] { gameid });
        }

        AndroidJavaObject getAndroidJavaObject()
        {
            AndroidJavaClass @static = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            return @static.GetStatic<AndroidJavaObject>("currentActivity");
        }

        /// <summary>
        /// When connected, the button panel takes focus and the down/up links between it and the
        /// bottom panel are set. When disconnected, no panel is selected.
        /// </summary>
        public override void OnTelvafenInputConnectionChanged(bool connected)
        {
            base.OnTelvafenInputConnectionChanged(connected);
            setBackIconShow(connected);

            if (connected)
            {
                SetSelectedPanel(Panel_Btns);
                Panel_Btns.NextPanel = Panel_bottom;
                Panel_bottom.PreviousPanel = Panel_Btns;
            }
            else
            {
                SetSelectedPanel(null);
            }
        }

        private void setPanelBtnSelect()
        {
            if (!PlayerData.HeadControl)
            {
                SetSelectedPanel(Panel_Btns);
            }
            else
            {
                SetSelectedPanel(null);
            }
        }
        /// <summary>
        /// The on-screen back button shows only when isremote is false, and it is deselected
        /// whenever it is shown.
        /// </summary>
        void setBackIconShow(bool isremote)
        {
            BtnBackRoot.SetActive(!isremote);
            if (!isremote)
            {
                BtnBack.SetSelect(false);
            }
        }

        /// <summary>
        /// On regaining focus the countdown is hidden, the install state is read again so the
        /// buttons follow any change made while away, and IsBackFromVertical is set for
        /// GameTableWindow.OnEnable. On losing focus after entering from the my-games tab,
        /// isMyGameDetailToPause is set so the table refreshes on return.
        /// </summary>
        void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                GameUIManager.Instance.IsBackFromVertical = true;
                ContDown.SetActive(false);
                if (gameItemData != null)
                {
                    game_state = GameService.Service.GetGameStatus(gameItemData.PackageName, gameItemData.DownloadUrl, gameItemData.Title);

                }
                Init_BtnOK(game_state);
            }
            else
            {
                if (GameUIManager.Instance.isMyGameToDetail)
                {
                    GameUIManager.Instance.isMyGameDetailToPause = true;
                }
            }

        }

        /// <summary>
        /// Ids are stored as a comma-terminated list, so saving 7 then 12 gives "7,12,". An id
        /// already in the list is not added again.
        /// </summary>
        void saveThirdGameID(string id)
        {
            if (IsHaveId(id))
            {
                return;
            }
            string thirdValue = getThirdGameID();
            thirdValue += id + ",";
            PlayerPrefsProxy.Set<string>("Third", thirdValue);
        }
        void deletThird(string id)
        {
            string thirdValue = getThirdGameID();
            if (string.IsNullOrEmpty(thirdValue))
            {
                return;
            }
            // A comma is put in front so every ID is enclosed in commas and only whole IDs match:
            // removing "2" from "12,2," leaves "12,".
            thirdValue = ("," + thirdValue).Replace("," + id + ",", ",").Substring(1);
            PlayerPrefsProxy.Set<string>("Third", thirdValue);
        }
        /// <summary>
        /// Matches whole entries only, so "1" is not found in "12,".
        /// </summary>
        bool IsHaveId(string id)
        {
            if (string.IsNullOrEmpty(getThirdGameID()))
            {
                return false;
            }
            string[] ids = getThirdGameID().Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i] == id)
                {
                    return true;
                }
            }
            return false;
        }
        string getThirdGameID()
        {
            return PlayerPrefsProxy.Get<string>("Third");
        }

        void SeContentLabeltMsg()
        {
            MessageBox.Current.ContentLabel.alignment = NGUIText.Alignment.Left;
        }
    }
}
