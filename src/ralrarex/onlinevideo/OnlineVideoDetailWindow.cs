/*
 * Detail window for one online video. Show either reuses the cached detail for the same id, or
 * clears the cache and asks the online video service to load it, with the result arriving later
 * through OnlineVideoDetailCallback. The callback drops replies for other ids, then shows either
 * the message panel or ShowDetailPanel, which chooses movie or TV mode and hands the detail to the
 * matching panel. While loading, a 30-second coroutine switches to the message panel if the
 * loading panel is still up. Back, menu and controller-connection events go to the TV window first
 * when it is showing.
 */
using System.Collections.Generic;
using UnityEngine;
using static Services;

namespace ralrarex.onlinevideo
{
    public class OnlineVideoDetailWindow : OnlineVideoWindow
    {

        /// <summary>
        /// Id of the last requested video, compared against callback results so that replies for an
        /// earlier request are discarded.
        /// </summary>
        private int _movieId;
        private OnlineVideoDetail _detail;

        public OLDetailMoviePanel MoviePanel;
        public OLDetailTVWindow TVWindow;

        public GameObject LoadingPanel;
        public GameObject MessagePanel;

        public bool MovieMode;

        public GameObject MovieInfoObj;
		public GameObject TVInofObj;

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
        }

        public void Show(int movieId)
        {
            base.Show();
			TVInofObj.SetActive(false);
			MovieInfoObj.SetActive(false);
            OnlineVideoManager.Instance.BottomPanelHavePage(false);
            // Same id with a loaded detail means the request is skipped and the panels are redrawn
            // from the cache.
            if (_movieId == movieId && _detail != null)
            {
                this.ShowDetailPanel();
                return ;
            }

            _movieId = movieId;
            // Clearing the cache keeps the previous video's detail from being drawn until the new
            // reply arrives.
            _detail = null;
            if (!PlayerData.HaveNetWork())
            {
                ShowLoadingPanel(false);
                return ;
            }

            ShowLoadingPanel(true);
            OLServices.OnlineVideoService.LoadOnlineVideoDetail(movieId);
        }

		public override void OnBackButtonClick ()
		{
			if (!this.Selected) {
				return;
			}

            // If the TV window is open and consumes the back press, this window stays open.
            if (TVWindow.IsShowing && TVWindow.OnBackButtonClick())
            {
                return;
            }

            base.OnBackButtonClick ();
			
			OnlineVideoManager.Instance.BackgroundWindow.Show ();
		}
		
		public override void OnMenuButtonClick ()
		{
			if (!this.Selected) {
				return;
			}

			base.OnMenuButtonClick ();

            // Unlike the back press, base handling runs before the TV window gets a chance at the
            // menu press.
            if (TVWindow.IsShowing && TVWindow.OnMenuButtonClick())
            {
                return;
            }
			
			OnlineVideoManager.Instance.ToggleLockScreenWindow ();
		}

		public override void OnTelvafenInputConnectionChanged (bool connected)
		{
            OnlineVideoManager.Instance.BottomPanelHavePage(false);
            
			if(TVWindow.IsShowing) {
				TVWindow.OnTelvafenInputConnectionChanged(connected);
			}else{
				MoviePanel.OnTelvafenInputConnectionChanged(connected);
			}
		}
		
		public override void GotoPrevious ()
		{
            base.GotoPrevious ();

			this.OnBackButtonClick ();
			OnlineVideoManager.Instance.BackgroundWindow.GotoPrevious ();
		}
		
		public override void GotoNext ()
		{
            base.GotoNext ();

			this.OnBackButtonClick ();
			OnlineVideoManager.Instance.BackgroundWindow.GotoNext ();
		}

        public void OnlineVideoDetailCallback(OnlineVideoDetail onlineVideoDetail)
        {
            // A null result is accepted whatever the id and is treated as a failed load; a
            // non-null result for another id is a stale reply and is ignored.
            if (onlineVideoDetail != null && onlineVideoDetail.Id != this._movieId)
            {
                return;
            }

            _detail = onlineVideoDetail;
            LoadingPanel.SetActive(false);
            
            if (_detail == null)
            {
                MessagePanel.SetActive(true);
            }
            else
            {
                ShowDetailPanel();
            }
        }

        private void ShowDetailPanel()
        {
            if (_detail == null)
            {
                return;
            }

            MessagePanel.SetActive(false);
            this.ReportLog (ReportLogAndroidInterface.ReportType.PageView);
            // Type ids 1, 5 and 6 count as movies, but a total above two forces TV mode; for
            // example TypeId 1 with Total 3 opens the TV window.
            MovieMode = (_detail.TypeId == 1 || _detail.TypeId == 5 || _detail.TypeId == 6);
            if (_detail.Total > 2)
            {
                MovieMode = false;
            }

            // The shared order flag is set to true in TV mode and false in movie mode.
            OnlineVideoManager.m_DetailOrder = !MovieMode;
            TVInofObj.SetActive (!MovieMode);
            MovieInfoObj.SetActive (MovieMode);
            
            if (MovieMode)
            {
                MoviePanel.VideoDetail = _detail;
                this.SetSelectedPanel(MoviePanel);

                // Play history is requested only in movie mode, keyed by the detail's id.
                OLServices.OnlineVideoService.GetPlayHistory (MoviePanel.VideoDetail.Id);
            }
            else
            {
                TVWindow.Show(_detail);
            }
        }

        public void UpdateShowBack()
        {
            // Reapplies the current controller connection state before refreshing the back display
            // of whichever panel is active.
            this.OnTelvafenInputConnectionChanged(PTInputManager.isConnectBlueTooth);

            if(MovieMode)
                MoviePanel.UpdateShowBack();
            else
                TVWindow.UpdateShowBack();
        }

        private void ShowLoadingPanel(bool haveNetWork)
        {
            if (haveNetWork)
            {
                LoadingPanel.SetActive(true);
                MessagePanel.SetActive(false);

                // Each call starts its own timer, and a timer only acts if the loading panel is
                // still active when it fires.
                StartCoroutine(CheckDelay());
            }
            else
            {
                LoadingPanel.SetActive(false);
                MessagePanel.SetActive(true);
            }
        }

        System.Collections.IEnumerator CheckDelay()
        {
            yield return new WaitForSeconds(30f);
            // After 30 seconds, a loading panel that is still visible is treated as a failed load
            // and replaced by the message panel.
            if (LoadingPanel.activeInHierarchy)
            {
                ShowLoadingPanel(false);
            }
        }

        /// <summary>
        /// Builds the report from the loaded detail, so _detail must be non-null; ShowDetailPanel
        /// checks this before calling. Only the click type adds a clicktype entry of play.
        /// </summary>
        public void ReportLog(ReportLogAndroidInterface.ReportType type)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            list.Add(new KeyValuePair<string, string>("pagetype", "D_ol_detail"));
            list.Add(new KeyValuePair<string, string>("movieid", this._detail.Id.ToString()));
            list.Add(new KeyValuePair<string, string>("title", this._detail.Name));
            list.Add(new KeyValuePair<string, string>("movietypeid", this._detail.TypeId.ToString()));

            if (type == ReportLogAndroidInterface.ReportType.ClickVent)
            {
                list.Add(new KeyValuePair<string, string>("clicktype", "play"));
            }

            GlobalService.ReportLog (type, list);
        }
    }
}
