/*
 * Drives the action button on a resource detail view: its label, background and focus sprites,
 * whether the download slider shows and whether it can be clicked. SetStatus maps a
 * PanoramaItemStatus to these visuals. Live resources go instead through SetLiveStatus, which
 * combines the purchase status with a live phase that PanoramaWindowManager looks up by Data.Id.
 * Items not yet downloaded are styled by resource type in SetBottomStatus. Download progress is
 * pushed separately through UpdateDownloadProgress.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using ralrarex.Panorama.List.Scripts.Data;

    public class PanoramaDetailButton : OperatableButton
    {
        /// <summary>
        /// Must be set before SetStatus; while it is null, SetStatus changes nothing.
        /// </summary>
        public PanoramaItemData Data { get; set; }

        public UILabel Label;

        public UISprite BackgroundSprite;

        public UISprite FocusSprite;

        public UISlider DownloadSlider;

        private void Awake()
        {
            ReSelectable = true;
            EnableAnimation = false;
        }

        public void SetStatus(PanoramaItemStatus status)
        {
            if (Data == null)
            {
                return;
            }

            // Live items skip the generic mapping entirely, including the Clickable reset below.
            if (Data.IsLive)
            {
                SetLiveStatus(status);
                return;
            }

            // Every non-live status is clickable. Setting it here also clears a false value left
            // by an earlier live styling.
            Clickable = true;

            // Only Downloading and Pause show the slider. A status not listed here leaves the
            // previous label and sprites in place.
            switch (status)
            {
                case PanoramaItemStatus.Waited:
                    Label.text = "等待中";
                    BackgroundSprite.spriteName = "Play_Focus";
                    FocusSprite.spriteName = "Play";
                    DownloadSlider.gameObject.SetActive(false);
                    break;
                case PanoramaItemStatus.NotBuy:
                    Label.text = "购 买";
                    BackgroundSprite.spriteName = "Play_Focus";
                    FocusSprite.spriteName = "Play";
                    DownloadSlider.gameObject.SetActive(false);
                    break;
                // Whether a not-downloaded item offers play or download depends on its resource
                // type, which SetBottomStatus decides.
                case PanoramaItemStatus.NotDownloaded:

                    SetBottomStatus();

                    break;
                case PanoramaItemStatus.Downloading:
                    Label.text = "暂 停";
                    BackgroundSprite.spriteName = "Download_Focus";
                    FocusSprite.spriteName = "Download";
                    DownloadSlider.gameObject.SetActive(true);

                    break;
                case PanoramaItemStatus.Pause:
                    Label.text = "继 续";
                    BackgroundSprite.spriteName = "Download_Focus";
                    FocusSprite.spriteName = "Download";
                    DownloadSlider.gameObject.SetActive(true);

                    break;
                case PanoramaItemStatus.Downloaded:
                    Label.text = "播 放";
                    BackgroundSprite.spriteName = "Play_Focus";
                    FocusSprite.spriteName = "Play";
                    DownloadSlider.gameObject.SetActive(false);

                    break;
            }
        }

        /// <summary>
        /// Pictures get play styling and roams get download styling. Videos get download styling in
        /// both PlayMode branches, so PlayMode makes no visible difference here.
        /// </summary>
        void SetBottomStatus()
        {
            switch (Data.Type)
            {
                case PanoramaResourceType.PanoramaPicture:
                    Label.text = "播 放";
                    BackgroundSprite.spriteName = "Play_Focus";
                    FocusSprite.spriteName = "Play";
                    DownloadSlider.gameObject.SetActive(false);
                    break;
                case PanoramaResourceType.PanoramaRoam:
                    Label.text = "下 载";
                    BackgroundSprite.spriteName = "Download_Focus";
                    FocusSprite.spriteName = "Download";
                    DownloadSlider.gameObject.SetActive(false);
                    break;
                case PanoramaResourceType.PanoramaVideo:
                    // PlayMode is held as text, so it is compared with the string "1".
                    if(Data.PlayMode == 1.ToString())
                    {
                        Label.text = "下 载";
                        BackgroundSprite.spriteName = "Download_Focus";
                        FocusSprite.spriteName = "Download";
                        DownloadSlider.gameObject.SetActive(false);
                    }
                    else
                    {
                        Label.text = "下 载";
                        BackgroundSprite.spriteName = "Download_Focus";
                        FocusSprite.spriteName = "Download";
                        DownloadSlider.gameObject.SetActive(false);
                    }
                    break;
            }
        }

        /// <summary>
        /// UISlider takes a value from 0 to 1, the range PanoramaDownLoadingData.Progress is scaled
        /// into.
        /// </summary>
        public void UpdateDownloadProgress(float progress)
        {
            DownloadSlider.value = progress;
        }

        void SetLiveStatus(PanoramaItemStatus status)
        {
            // A null phase means the manager has no live status for this id. The button then keeps
            // whatever it showed before, including its Clickable value.
            var liveStatus = PanoramaWindowManager.Instance.GetPanoramaLiveStatus(Data.Id);
            if (!liveStatus.HasValue)
            {
                return;
            }

            // Live items never download, so the slider is hidden in every phase.
            DownloadSlider.gameObject.SetActive(false);

            switch (liveStatus.Value)
            {
                // Before the start, an unbought item still offers purchase. A bought one is
                // disabled, with an empty focus sprite, until the broadcast begins.
                case PanoramaLiveStatus.NotStarted:
                    if (status == PanoramaItemStatus.NotBuy)
                    {
                        Label.text = "购 买";
                        Clickable = true;
                        BackgroundSprite.spriteName = "Play_Focus";
                        FocusSprite.spriteName = "Play";
                    }
                    else
                    {
                        Label.text = "即将开始";
                        Clickable = false;
                        BackgroundSprite.spriteName = "button_disable";
                        FocusSprite.spriteName = string.Empty;
                    }
                    break;
                case PanoramaLiveStatus.Started:
                    Clickable = true;
                    BackgroundSprite.spriteName = "Play_Focus";
                    FocusSprite.spriteName = "Play";
                    if (status == PanoramaItemStatus.NotBuy)
                    {
                        Label.text = "购 买";
                    }
                    else
                    {
                        Label.text = "进入直播";
                    }
                    break;
                // An ended broadcast is disabled whatever its purchase status.
                case PanoramaLiveStatus.End:
                    Clickable = false;
                    BackgroundSprite.spriteName = "button_disable";
                    FocusSprite.spriteName = string.Empty;
                    Label.text = "稍后回放";
                    break;
                // WaitReplay behaves like NotStarted: purchase stays possible, and otherwise the
                // button is disabled until a replay exists.
                case PanoramaLiveStatus.WaitReplay:
                    if (status == PanoramaItemStatus.NotBuy)
                    {
                        Label.text = "购 买";
                        Clickable = true;
                        BackgroundSprite.spriteName = "Play_Focus";
                        FocusSprite.spriteName = "Play";
                    }
                    else
                    {
                        Label.text = "稍后回放";
                        Clickable = false;
                        BackgroundSprite.spriteName = "button_disable";
                        FocusSprite.spriteName = string.Empty;
                    }
                    break;
                // Replay mirrors Started: the button is clickable, and the purchase label takes
                // priority over the replay label.
                case PanoramaLiveStatus.Replay:
                    Clickable = true;
                    BackgroundSprite.spriteName = "Play_Focus";
                    FocusSprite.spriteName = "Play";
                    if (status == PanoramaItemStatus.NotBuy)
                    {
                        Label.text = "购 买";
                    }
                    else
                    {
                        Label.text = "回放";
                    }
                    break;
            }
        }
    }
}
