/*
 * Shows one live broadcast in a list grid. SetData parses the start, end and expiry texts into
 * DateTime fields, then computes a phase by comparing them with
 * PanoramaWindowManager.Instance.ServerTime. UpdateLiveStatus can be called again later to refresh
 * the phase without new data. Focus swaps the normal and focused label groups and plays PlayTween
 * forward or back. UpdateUiStatus, called from the base SetData, sets the buy overlay and the
 * bottom sprite from the purchase status.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using System;
    using ralrarex.Panorama.List.Scripts.Data;
    using UnityEngine;

    public class PanoramaLiveTableItem : PanoramaTableItemBase
    {
        private const string NotStartedString = "即将开始";

        private const string StartedString = "正在直播";

        private const string EndString = "已结束";

        /// <summary>
        /// Ended and waiting-for-replay broadcasts share the same text; only a replay gets its own
        /// wording.
        /// </summary>
        private const string WaitReplayString = "已结束";

        private const string ReplayString = "正在回放";

        #region Property

        protected string NotbuyBottomSpriteName { get; set; }

        protected string PlayBottomSpriteName { get; set; }

        /// <summary>
        /// Each UpdateLiveStatus call recomputes this value, so other code can read it to learn the
        /// phase currently shown.
        /// </summary>
        public PanoramaLiveStatus LiveVideoStatus { get; private set; }

        #endregion;

        private DateTime _startTime;

        private DateTime _endTime;

        private DateTime _expirteTime;

        public UILabel StatusLabel;

        public UILabel DateLabel;

        public UILabel FocusedStatusLabel;

        public UILabel FocusedDateLabel;

        public GameObject NotStartedSprite;

        public GameObject StartedSprite;

        public UIPlayTween PlayTween;

        private void Awake()
        {
            // resetOnPlay makes the tween restart from its beginning on each focus. The tween
            // stays disabled until the first focus.
            PlayTween.resetOnPlay = true;
            PlayTween.enabled = false;
        }

        public override void Initialize(int index)
        {
            base.Initialize(index);
            StatusLabel.text = string.Empty;
            DateLabel.text = string.Empty;
            FocusedStatusLabel.text = string.Empty;
            FocusedDateLabel.text = string.Empty;
            // Sprite names for the bottom badge, which UpdateUiStatus chooses between.
            NotbuyBottomSpriteName = "buy";
            PlayBottomSpriteName = "freeplay";
        }

        public override void SetData(object data)
        {
            // base.SetData stores the data, fills the shared fields and calls UpdateUiStatus, all
            // before the times below are parsed.
            base.SetData(data);
            // TryParse leaves DateTime.MinValue when a text is missing or malformed. An end time
            // that cannot be parsed therefore counts as already past, and the item shows as ended.
            DateTime.TryParse(CurrentData.LiveStartTime, out _startTime);
            DateTime.TryParse(CurrentData.LiveEndTime, out _endTime);
            DateTime.TryParse(CurrentData.LiveExpireTime, out _expirteTime);
            // Dashes in the date become slashes for display, so "a-b-c" reads "a/b/c".
            DateLabel.text = CurrentData.LiveStartTime.Replace("-", "/");

            FocusedDateLabel.text = DateLabel.text;
            UpdateLiveStatus();
        }

        public override void GotFocus()
        {
            base.GotFocus();

            PlayTween.enabled = true;

            PlayTween.Play(true);

            NormalLabels.SetActive(false);
            FocusedLabels.SetActive(true);
        }

        public override void LostFocus()
        {
            base.LostFocus();

            PlayTween.enabled = false;

            PlayTween.Play(false);

            NormalLabels.SetActive(true);
            FocusedLabels.SetActive(false);
        }

        public void UpdateLiveStatus()
        {
            if (CurrentData == null)
            {
                return;
            }

            // NotStarted is the fallback, kept when the server time is before _startTime.
            LiveVideoStatus = PanoramaLiveStatus.NotStarted;

            // The end check comes first and is strict, while the start check is inclusive. At
            // exactly _endTime a started broadcast still shows as live; one instant later it shows
            // as ended.
            if (PanoramaWindowManager.Instance.ServerTime > _endTime)
            {
                LiveVideoStatus = PanoramaLiveStatus.End;
                // ResolveEndedStatus can refine End into Replay or WaitReplay. Because of that, the plain End
                // case below never shows for a cell that took this path.
                ResolveEndedStatus();

            }
            else if (PanoramaWindowManager.Instance.ServerTime >= _startTime)
            {
                LiveVideoStatus = PanoramaLiveStatus.Started;
            }

            switch (LiveVideoStatus)
            {
                case PanoramaLiveStatus.NotStarted:
                    // Only the Started phase shows StartedSprite; every other phase shows
                    // NotStartedSprite.
                    NotStartedSprite.SetActive(true);
                    StartedSprite.SetActive(false);
                    StatusLabel.text = NotStartedString;
                    break;
                case PanoramaLiveStatus.Started:
                    NotStartedSprite.SetActive(false);
                    StartedSprite.SetActive(true);
                    StatusLabel.text = StartedString;
                    break;
                case PanoramaLiveStatus.End:
                    NotStartedSprite.SetActive(true);
                    StartedSprite.SetActive(false);
                    StatusLabel.text = EndString;
                    break;
                case PanoramaLiveStatus.Replay:
                    NotStartedSprite.SetActive(true);
                    StartedSprite.SetActive(false);
                    StatusLabel.text = ReplayString;
                    break;
                case PanoramaLiveStatus.WaitReplay:
                    NotStartedSprite.SetActive(true);
                    StartedSprite.SetActive(false);
                    StatusLabel.text = WaitReplayString;
                    break;
            }

            // The focused copy is kept in step, so switching label groups on focus shows the same
            // phase.
            FocusedStatusLabel.text = StatusLabel.text;
        }

        /// <summary>
        /// A PlaybackId of null or "0" means no replay exists yet (WaitReplay). Any other value,
        /// such as "17", gives Replay.
        /// </summary>
        private void ResolveEndedStatus()
        {
            if (CurrentData.PlaybackId == null)
            {
                LiveVideoStatus = PanoramaLiveStatus.WaitReplay;
            }
            else if (CurrentData.PlaybackId != "0")
            {
                LiveVideoStatus = PanoramaLiveStatus.Replay;
            }
            else
            {
                LiveVideoStatus = PanoramaLiveStatus.WaitReplay;
            }
        }

        public override void UpdateUiStatus()
        {
            // The overlay is hidden first so that only NotBuy shows it. Statuses other than the
            // two handled keep the previous bottom sprite.
            this.NotBuyObjects.SetActive(false);
            switch (CurrentData.Status)
            {
                case PanoramaItemStatus.NotBuy:
                    this.NotBuyObjects.SetActive(true);
                    this.BottomStatusSprite.spriteName = NotbuyBottomSpriteName;
                    break;
                case PanoramaItemStatus.NotDownloaded:
                    this.BottomStatusSprite.spriteName = PlayBottomSpriteName;
                    break;
            }
        }
    }
}
