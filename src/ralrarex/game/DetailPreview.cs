/*
 * Full-screen preview that pages through a game's large images and, on page 1 only, can stream its
 * video through a SoftMediaController. ShowPreviewWindow must run first: it sets the parent and
 * data and resets paging. Paging, back and the two-item control panel then change shared state
 * (curpage, isStartPlay, isPlaying, toReplay), and setBtnAndBJUI turns that state into visible
 * buttons, focus and arrows. Playback is watched by Invoke timers: a one-off 30-second no-progress
 * check, a once-a-second progress update and a once-a-second stall check, all cancelled by
 * resetPlay. Errors and stalls pause playback and set toReplay, so the next play restarts from the
 * saved position.
 */
using UnityEngine;
using ralrarex.sdk;

namespace ralrarex.game
{
	public class DetailPreview : GameDetailWindowBase
	{
		public HorizontalPanel PreviewPanelBj;

		public OperatableItem btnBack;

		public OperatableItem btnUp;

		public OperatableItem btnDown;

		public OperatableButton btnBJ;

		public OperatableButton btnPlayPause;

		public OnlinePicture OnlinePicture_bj;

		public UISlider Slider_PlayProgress;

		public UISprite Sprite_playstop;

		public UISprite Sprite_playstop_focus;

		public SoftMediaController softMediaController;

		public GameObject bottomIcons;

		public UISprite[] Sprite_num;

		public GameObject Obj_UpDownRoot;

		public GameObject Obj_Up;

		public GameObject Obj_Down;

		public Material normalMat;

		/// <summary>
		/// Set by ShowPreviewWindow. It holds the image URLs, video URL, id and title used for
		/// paging, playback and reports.
		/// </summary>
		GameDetailData previewData;

		/// <summary>
		/// Recomputed by setBtnAndBJUI on page 1 from whether video_url passes the online-video
		/// check.
		/// </summary>
		bool isvideo;

		/// <summary>
		/// Cleared by pause, errors, stalls, mobile-network changes and focus loss, and set again
		/// by play or resume.
		/// </summary>
		bool isPlaying;

		/// <summary>
		/// True from StartPlay until resetPlay. It gates the play/pause toggle, the network-change
		/// handler and which panel button shows.
		/// </summary>
		bool isStartPlay;

		/// <summary>
		/// 1-based page number, and page 1 is the only page that can show video. ShowPreviewWindow
		/// sets it to the clicked image index plus one.
		/// </summary>
		int curpage = 1;

		/// <summary>
		/// Replaced by the number of large images on every ShowPreviewWindow.
		/// </summary>
		int pagemax = 4;

		/// <summary>
		/// Duration from GetDuration, treated as milliseconds: it is scaled by 0.001 for the time
		/// display and divides the seek position for the slider.
		/// </summary>
		int videoLong;

		string Sprite_playstopname = string.Empty;

		string Sprite_playstop_focusname = string.Empty;

		/// <summary>
		/// Click type sent by previewClikReport: "play" when the video starts, "jump" when leaving
		/// the preview.
		/// </summary>
		string previewclickType;

		protected override void Awake()
		{
            base.Awake();
        }

		protected override void Start()
		{
            base.Start();
			PreviewPanelBj.ItemSelected = OnControlPanelItemSelected;
			btnBack.SelectCallback = OnBtnBack;
			btnUp.SelectCallback = OnBtnUp;
			btnDown.SelectCallback = OnBtnDown;
			
			softMediaController.SetOnStartCallBack (SetOnStartCallBack);
			softMediaController.SetOnEndCallBack (SetOnEndCallBack);
			softMediaController.SetErrorCallBack (setErrorCallBack);
			
			softMediaController.gameObject.SetActive (false);

            // Assigned rather than added, so this window becomes the handler the interface calls
            // on network changes.
            GameAndroidInterface.Instance.NetworkStatusChangedCallback = OnNetworkStatusChanged;
        }


		/// <summary>
		/// The data and parent must be supplied here before any paging or playback. ind is the
		/// 0-based image index that was clicked.
		/// </summary>
		public void ShowPreviewWindow(GameDetailWindow parent,int ind,GameDetailData data)
		{
			Show ();
			ParentWindow= parent;
			InitDetailPreview (ind,data);
		}


		/// <summary>
		/// 预览界面初始化页面信息
		/// </summary>
		void InitDetailPreview (int ind,GameDetailData data) {
			
			previewData=data;
			isStartPlay = false;
			isvideo = false;
			// ind is 0-based and curpage is 1-based. For example, opening the first image (ind 0)
			// gives curpage 1, the only video-capable page.
			curpage = ind+1;
			pagemax = previewData.Bigimages.Length;
			
			setBtnAndBJUI ();
		}

		public override void OnBackButtonClick()
		{
			setBack ();
			// Playback is stopped and the detail view restored before the base back handling runs.
			base.OnBackButtonClick();
		}
		public override void OnUpButtonClick()
		{
			setUp ();
		}
		public override void OnDownButtonClick()
		{
			setDown ();
		}


		void OnBtnBack(OperatableItem item)
		{
			OnBackButtonClick();
		}

		void OnBtnUp(OperatableItem item)
		{
			setUp();
		}

		void OnBtnDown(OperatableItem item)
		{
			setDown();
		}

		void OnControlPanelItemSelected(OperatableItem operatableItem)
		{
			// Item 0 is the start-video button. Any other id toggles play and pause.
			if (operatableItem.Id == 0) {
				/*游戏神器大图*/
				OnBtnBjClick();
			} else {
				/*游戏神器播放暂停*/ 
				OnPlayPause ();

			}
		}
		
		/// <summary>
		///  开始播放
		/// </summary>
		public void OnBtnBjClick(  ) {
            // CheckNetwork shows its own prompt when it refuses, so this returns without further
            // notice.
            if (!CheckNetwork())
            {
                return;
            }
            StartPlay(0);
		}

        /// <summary>
        /// starttime is the seek position to begin at: 0 for a fresh start, _stuckPosition when
        /// replaying after an error or stall.
        /// </summary>
        private void StartPlay(int starttime)
        {
            string toplaypath = previewData.video_url;
            DebugHelper.Log("ToPlay url= " + toplaypath);
            softMediaController.gameObject.SetActive(true);
            softMediaController.PlayMovie(toplaypath, false, starttime);

            softMediaController.SetScreenSize(400, 225, false);
            // Gives the player's "Screen" child mesh the shader of normalMat, but only if the
            // child and at least one material exist.
            Transform ta = softMediaController.transform.Find("Screen");
            if (ta)
            {
                DebugHelper.Log("havemesh");
                MeshRenderer mr = ta.GetComponent<MeshRenderer>();
                if (mr && mr.materials.Length > 0)
                {
                    DebugHelper.Log("setmat");
                    mr.materials[0].shader = normalMat.shader;
                }
            }
            // Stall tracking starts here. checkStuck measures time without position change from
            // this moment.
            _stuckStartTime = Time.time;
            isStartPlay = true;
            isPlaying = true;
            toReplay = false;
            setBtnAndBJUI();
            setplayStopSpritename(isPlaying);

            // After 30 seconds, shownetworkErro pauses and prompts if the progress bar is still
            // under 1%. resetPlay cancels this check.
            Invoke("shownetworkErro", 30);
        }

		void shownetworkErro()
		{
			// Under 0.01 means less than 1% shown. For example, 1 s into a 200 s video gives
			// 0.005, so the prompt appears.
			if(Slider_PlayProgress.value<0.01f){
				MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
				priewPauseVideo();
				SetMessageBoxDepth();
			}
		}

		/// <summary>
		/// Does nothing until StartPlay has run. When paused with toReplay set, it restarts from
		/// the saved position through rePlay instead of resuming in place.
		/// </summary>
		void OnPlayPause(){
			if (isStartPlay) {
				if (!isPlaying) {
                    if (toReplay)
                    {
                        rePlay();
                    }
                    else
                    {
                        isPlaying = true;
                        DebugHelper.Log("Play()");
                        softMediaController.Play();
                    }
				}
				else{
					DebugHelper.Log("Pause()");
					isPlaying = false;
					softMediaController.Pause();
				}
				setplayStopSpritename (isPlaying);
			}
		}

		void priewPauseVideo(){
			isPlaying = false;
			softMediaController.Pause();
			setplayStopSpritename (isPlaying);
		}

		/// <summary>
		/// On page 1 the decrement is undone and the method returns before any UI refresh.
		/// </summary>
		void setUp(){
			curpage--;
			if (curpage < 1) {
				curpage = 1;
				return;
			}
			setBtnAndBJUI();
			setPlayOnpageturn();
		}
		
		/// <summary>
		/// On the last page the increment is undone and the method returns before any UI refresh.
		/// </summary>
		void setDown(){
			curpage++;
			if (curpage > pagemax) {
				curpage = pagemax;
				return;
			}
			setBtnAndBJUI();
			setPlayOnpageturn();
		}
		
		/// <summary>
		/// Stops playback, reports a "jump" click, hides any open message box and asks
		/// GameUIManager to return to the detail view.
		/// </summary>
		void setBack(){
			resetPlay ();
			
			previewclickType = "jump";
			previewClikReport ();
            if (MessageBox.Current != null)
            {
                MessageBox.Current.Hide();
            }
			GameUIManager.Instance .OnPreviewBackToDetail();
		}
		
		/// <summary>
		/// Stop and the timer cancels run only if playback was started. The slider, flags and
		/// player visibility are reset either way.
		/// </summary>
		void resetPlay(){
			
			if (isStartPlay) { 
				softMediaController.Stop();
				CancelInvoke("setPlayProgress");
				CancelInvoke("shownetworkErro");
                CancelInvoke("checkStuck");
            }
			Slider_PlayProgress.value = 0;
			isStartPlay = false;
			isPlaying = false;
			
			softMediaController.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Back on page 1 with playback started, the player is shown again and progress updates
		/// restart. Leaving page 1 while playing fully resets playback. Leaving while paused keeps
		/// isStartPlay, but hides the player and stops progress updates.
		/// </summary>
		void setPlayOnpageturn(){
			if (curpage == 1) {
				if(isStartPlay){
					softMediaController.gameObject.SetActive (true);
					InvokeRepeating("setPlayProgress",0,1f);
				}
			} else {
				if(isStartPlay==true){
					if(isPlaying==true){
						resetPlay();
					}
					CancelInvoke("setPlayProgress");
				}
				
				softMediaController.gameObject.SetActive (false);
			}
		}
		

		/// <summary>
		/// Player start callback. It reports a "play" click, reads the duration and fills the time
		/// digits. It then starts the progress and stall timers and hides any open prompt.
		/// </summary>
		public void SetOnStartCallBack()
		{
            previewclickType = "play";
            previewClikReport();
            videoLong = softMediaController.GetDuration();

			// For example, a duration of 125000 gives 125 seconds before formatting.
			setSpritenum(DateUtil.FormatHourAndMinAndSec((int)(videoLong*0.001f)));
			
			InvokeRepeating("setPlayProgress",0,1f);
			if(MessageBox.Current!=null){
				MessageBox.Current.Hide();
			}     

            InvokeRepeating("checkStuck", 0, 1);
        }
        
        public void SetOnEndCallBack()
		{
			resetPlay();
			setBtnAndBJUI();
			softMediaController.gameObject.SetActive (false);
			OnlinePicture_bj.gameObject.SetActive (true);
		}

		/// <summary>
		/// Player error callback. The work is queued to the main thread because Unity objects must
		/// be touched there. Only code 10200 is handled: it pauses, sets toReplay and saves the
		/// current position so the next play resumes from there.
		/// </summary>
		void setErrorCallBack(int i, int icode)
		{
			Loom.QueueOnMainThread (()=>{
				if(i==10200)
				{
					MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
					priewPauseVideo ();
                    toReplay = true;
                    _stuckPosition = softMediaController.GetSeekPosition();
                    SetMessageBoxDepth();
				}
			});
		}


		/// <summary>
		/// Before playback starts, or while paused, the play icon shows. While playing, the pause
		/// icon shows.
		/// </summary>
		void setplayStopSpritename(bool playing)
		{
			if (!isStartPlay) {
				Sprite_playstopname = "gameplay";
				Sprite_playstop_focusname = "gameplayfocus";
			}
			else{
				if(playing){
					Sprite_playstopname = "gamepause";
					Sprite_playstop_focusname = "gamepausefocus";
				}
				else{
					Sprite_playstopname = "gameplay";
					Sprite_playstop_focusname = "gameplayfocus";
				}
			}
			
			Sprite_playstop.spriteName = Sprite_playstopname;
			Sprite_playstop_focus.spriteName = Sprite_playstop_focusname;
		}

		void setPlayProgress()
		{
			// For example, position 30000 with a duration of 120000 gives 0.25.
			Slider_PlayProgress.value = ((float)softMediaController.GetSeekPosition())/(float)videoLong;
		}

		public override void OnTelvafenInputConnectionChanged(bool connected)
		{
			base.OnTelvafenInputConnectionChanged (connected);
			// true selects remote mode, false selects head-control mode (see initRemoteORHead).
			initRemoteORHead (connected);
		}

		void setBjPic(int ind)
		{
			// Out-of-range indexes and missing data leave the current picture unchanged.
			if(previewData!=null&&ind>=0&&ind<previewData.Bigimages.Length){
				OnlinePicture_bj.SetPictureUrl(previewData.Bigimages[ind]);
			
			}
		}
		
		void previewClikReport () {
			if (previewData != null ) {
				ReportLogAndroidInterface.Instance.ReportLogRequest (ReportLogAndroidInterface.ReportType.ClickReport,
				              "pagetype", "D_ws_detail", 			
				              "clicktype", previewclickType, 
			              	  "videoid", previewData.Id,
				              "title", previewData.Title,
				              "typeid", "6",
							  "360hd", "");
			}
		}
		
		/// <summary>
		/// On page 1 with an online video, the start button shows before playback and the
		/// play/pause button after it. On other pages, or without video, neither shows. The method
		/// then loads the page's image, rebuilds the panel items, applies the control mode and
		/// updates the arrows.
		/// </summary>
		void setBtnAndBJUI(){

			bool btnBJActive = false;
			bool btnPlayPauseActive = false;
			if (curpage == 1) {
				if(previewData != null && StringHelper.IsOnlineVideoUrl(previewData.video_url))
				{
					isvideo = true;
				}
				else
				{
					isvideo = false;
				}
				if(isvideo){
					btnBJActive = !isStartPlay;
					btnPlayPauseActive = isStartPlay;
					
				}
				else{
					btnBJActive = false;
					btnPlayPauseActive = false;
				}
				
			}else{
				btnBJActive = false;
				btnPlayPauseActive = false;
			}
			
			
			setBjPic (curpage-1);
			
			btnBJ.gameObject.SetActive (btnBJActive);
			btnPlayPause.gameObject.SetActive (btnPlayPauseActive);
			PreviewPanelBj.ResetItems ();

			// When HeadControl is off (remote mode), the first panel item takes focus, but only if
			// one of the buttons is visible.
			initRemoteORHead (!PlayerData.HeadControl);
			
			if (!PlayerData.HeadControl) {
				if (btnBJActive||btnPlayPauseActive) {
					PreviewPanelBj.Items [0].GotFocus ();
				}
			}

			setUpDownIcon ();
		}
		
		

		/// <summary>
		/// Remote mode makes the panel selectable and shows the up/down arrows. Head mode clears
		/// panel selection, shows the bottom icons and deselects the back button.
		/// </summary>
		void initRemoteORHead(bool isRemote){
			if (isRemote) {
				SetSelectedPanel (PreviewPanelBj);
				bottomIcons.SetActive (false);
				Obj_UpDownRoot.SetActive (true);
			} else {
				SetSelectedPanel (null);
				bottomIcons.SetActive (true);
				Obj_UpDownRoot.SetActive (false);
				
				btnBack.SetSelect (false);
			}
		}
		
		/// <summary>
		/// Expects three colon-separated parts of at least two characters each, and six sprites.
		/// For example, "01:02:05" sets the sprites to 0,1,0,2,0,5, each digit used as a sprite
		/// name.
		/// </summary>
		void setSpritenum(string res){
			if (string.IsNullOrEmpty(res))return;
			string[] str = res.Split ( new char[]{':'});
			
			Sprite_num [0].spriteName = str [0].Substring (0, 1);
			Sprite_num [1].spriteName = str [0].Substring (1, 1);
			
			Sprite_num [2].spriteName = str [1].Substring (0, 1);
			Sprite_num [3].spriteName = str [1].Substring (1, 1);
			
			Sprite_num [4].spriteName = str [2].Substring (0, 1);
			Sprite_num [5].spriteName = str [2].Substring (1, 1);
		}
		
		/// <summary>
		/// The up arrow is hidden on the first page and the down arrow on the last page. With a
		/// single page, both are hidden.
		/// </summary>
		void setUpDownIcon(){
			if(curpage==1){
				ObjectUtil.UpdateActive2Object(Obj_Up,false);
			}
			else{
				ObjectUtil.UpdateActive2Object(Obj_Up,true);
			}
			
			if(curpage==pagemax){
				ObjectUtil.UpdateActive2Object(Obj_Down,false);
			}
			else{
				ObjectUtil.UpdateActive2Object(Obj_Down,true);
			}
		}
        /// <summary>
        /// Time the seek position last changed while playing.
        /// </summary>
        float _stuckStartTime;
        /// <summary>
        /// Last position seen, and also the point rePlay restarts from.
        /// </summary>
        int _stuckPosition;
        
        /// <summary>
        /// While playing, any position change resets the timer. More than 30 seconds without change
        /// pauses the video, shows the network prompt and sets toReplay so the next play resumes
        /// from _stuckPosition.
        /// </summary>
        void checkStuck()
        {
            if (isPlaying)
            {
                int curPos = softMediaController.GetSeekPosition();
                if (curPos != _stuckPosition)
                {
                    _stuckPosition = curPos;
                    _stuckStartTime = Time.time;
                }
                else if (Time.time - _stuckStartTime > 30)                   
                {                                                                       
                    MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
                    _stuckStartTime = Time.time;
                    priewPauseVideo();
                    toReplay = true;
                    SetMessageBoxDepth();
                }
            }
        }

        /// <summary>
        /// An unknown network refuses and Wi-Fi allows. Any other type is allowed only if
        /// mobile-data downloads are permitted; otherwise a prompt is shown.
        /// </summary>
        bool CheckNetwork()
        {
            NetworkStatus ns = Services.GlobalService.GetNetworkStatus();
            if (ns == NetworkStatus.Unknown)
            {
                MessageBox.ShowPromptMessage("网络不给力，请稍后再试~");
                SetMessageBoxDepth();
                return false;
            }

            if (ns == NetworkStatus.Wifi)
            {
                return true;
            }

            if (!Services.GlobalService.IsAllowGprsDownload())
            {
                MessageBox.ShowPromptMessage("您已禁止使用数据流量", "确定");
                SetMessageBoxDepth();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Acts only while playback is started. Unknown and Wi-Fi are ignored, and any other
        /// network type pauses the video and asks whether to continue.
        /// </summary>
        void OnNetworkStatusChanged(NetworkStatus networkStatus)
        {
            DebugHelper.Log("OnNetworkStatusChanged()isStartPlay=" + isStartPlay);
            if (!isStartPlay)
            {
                return;
            }
            DebugHelper.Log(string.Format("net work changed:{0}----------",networkStatus));
            
            switch (networkStatus)
            {
                case NetworkStatus.Unknown:
                case NetworkStatus.Wifi:
                    break;
                default:
                    softMediaController.Pause();
                    isPlaying = false;
                    ShowNetworkTipWindow();
                    break;
            }           
        }

        void ShowNetworkTipWindow()
        {
            if (MessageBox.Current != null)
            {
                MessageBox.Current.Hide();
            }

			// Confirming resumes in place. Declining resets playback and brings back the start
			// button.
			MessageBox.ShowConfirmMessage("正在使用移动网络，将消耗流量，是否继续？", "继续", "退出").ConfirmCallback = (b) =>
            {
                if (b)
                {
                    isPlaying = true;
                    DebugHelper.Log("Play()");
                    softMediaController.Play();
                    setplayStopSpritename(isPlaying);
                }
                else
                {
                    resetPlay();
                    setBtnAndBJUI();
                }
            };
            SetMessageBoxDepth();
        }

        void OnApplicationFocus(bool focus)
        {
            if (focus)
            {

            }
            else
            {
                // Only the flag and icon change here, so the next toggle goes through Play.
                if (isStartPlay && isPlaying)
                {
                    DebugHelper.Log("OnApplicationFocus Pause");
                    isPlaying = false;
                    setplayStopSpritename(isPlaying);           
                }
            }
        }

        /// <summary>
        /// Set after an error or stall so the next play toggle goes through rePlay. StartPlay
        /// clears it.
        /// </summary>
        bool toReplay = false;
        void rePlay()
        {           
            resetPlay();
            StartPlay(_stuckPosition);
        }

        /// <summary>
        /// Sets the current message box's local z to -10, leaving x and y unchanged. This is a
        /// no-op when no box is open.
        /// </summary>
        void SetMessageBoxDepth()
        {
            if (MessageBox.Current == null)
            {
                return;
            }

            Vector3 pos = MessageBox.Current.transform.localPosition;
            pos.z = -10;
            MessageBox.Current.transform.localPosition = pos;
        }
    }
}
