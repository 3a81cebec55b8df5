/*
 * Shows one downloadable resource in a list grid, with its size, an edit mode for multi-selection,
 * and download progress. When the data's IsEditMode is set, focus no longer enlarges the cell, and
 * Select toggles IsChecked on the data instead of running the base selection. RefreshEditMode
 * keeps the check flags in step with that data. UpdateUiStatus, called from the base SetData,
 * resets the progress bar and state flags, then styles them from the download status; items not
 * yet downloaded get a bottom sprite chosen by resource type.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using ralrarex.Panorama.List.Scripts.Data;

    using UnityEngine;

    public class PanoramaTableItem : PanoramaTableItemBase
    {
        #region Property

        protected string NotbuyBottomSpriteName { get; set; }

        protected string DownloadBottomSpriteName { get; set; }

        protected string DownloadedBottomSpriteName { get; set; }

        /// <summary>
        /// Both flags read the shared data object and report false when no data is bound.
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                return CurrentData != null && CurrentData.IsEditMode;
            }
        }

        public bool IsChecked
        {
            get
            {
                return CurrentData != null && CurrentData.IsChecked;
            }
        }

        #endregion;

        public UILabel SizeLabel;

        public UILabel FocusedSizeLabel;

        public GameObject CheckedFlag;

        public GameObject UncheckedFlag;

        public UISlider DownloadProgess;

        public UISprite DownloadProgressBackground;

        public UISprite DownloadProgressForeground;

        public GameObject DownloadingFlag;

        public GameObject PauseFlag;

        public override void Initialize(int index)
        {
            base.Initialize(index);
            SizeLabel.text = string.Empty;
            FocusedSizeLabel.text = string.Empty;
            // Sprite names for the bottom badge: buy, download, and play for downloaded items.
            NotbuyBottomSpriteName = "buy";
            DownloadBottomSpriteName = "freedownload";
            DownloadedBottomSpriteName = "freeplay";
        }

        public override void SetData(object data)
        {
            base.SetData(data);
            // The check flags are refreshed on every bind, because the cell may now show a
            // different item, or the same item after edit mode changed.
            RefreshEditMode();
            SizeLabel.text = string.Format("大小:{0}", CurrentData.Size);
            FocusedSizeLabel.text = SizeLabel.text;
        }

        public override void ClearData()
        {
            base.ClearData();
            // When no data is bound after clearing, IsEditMode reports false and both check flags
            // are hidden.
            RefreshEditMode();
            SizeLabel.text = string.Empty;
            FocusedSizeLabel.text = string.Empty;
        }

        public override void GotFocus()
        {
            base.GotFocus();

            // In edit mode the cell stays flat and keeps its normal labels, so moving focus across
            // checkboxes does not pop cells out.
            if (!IsEditMode)
            {
                // Focus scales the cell to 1.2 and lifts it to z -30 over 0.2 s; LostFocus undoes
                // both over the same duration.
                TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
                Vector3 oldPosition = gameObject.transform.localPosition;
                TweenPosition.Begin(gameObject, 0.2f, new Vector3(oldPosition.x, oldPosition.y, -30.0f));
                NormalLabels.SetActive(false);
                FocusedLabels.SetActive(true);
            }
        }

        public override void LostFocus()
        {
            base.LostFocus();

            if (!IsEditMode)
            {
                TweenScale.Begin(gameObject, 0.2f, Vector3.one);
                Vector3 oldPosition = gameObject.transform.localPosition;
                TweenPosition.Begin(gameObject, 0.2f, new Vector3(oldPosition.x, oldPosition.y, 0));
                NormalLabels.SetActive(true);
                FocusedLabels.SetActive(false);
            }
        }

        public override void Select()
        {
            // In edit mode, selection becomes a check toggle, and base.Select does not run.
            if (IsEditMode)
            {
                if (!CurrentData.IsChecked)
                {
                    CheckedFlag.SetActive(true);
                    UncheckedFlag.SetActive(false);
                    CurrentData.IsChecked = true;
                }
                else
                {
                    CheckedFlag.SetActive(false);
                    UncheckedFlag.SetActive(true);
                    CurrentData.IsChecked = false;
                }
            }
            else
            {
                base.Select();
            }
        }

        /// <summary>
        /// 进入编辑模式、退出编辑模式
        /// </summary>
        public void RefreshEditMode()
        {
            // Outside edit mode both flags are hidden; inside it exactly one is shown, matching
            // IsChecked.
            if (IsEditMode)
            {
                UncheckedFlag.SetActive(!CurrentData.IsChecked);
                CheckedFlag.SetActive(CurrentData.IsChecked);
            }
            else
            {
                UncheckedFlag.SetActive(false);
                CheckedFlag.SetActive(false);
            }
        }

        public override void UpdateUiStatus()
        {
            // Every call starts from a reset: the progress value comes from the data, the bar is
            // made transparent, and the overlay and both state flags are hidden. The switch then
            // turns on only what the status needs.
            this.DownloadProgess.value = CurrentData.DownloadProgress;
            this.ShowDownloadProgress(false);

            this.NotBuyObjects.SetActive(false);
            this.DownloadingFlag.SetActive(false);
            this.PauseFlag.SetActive(false);

            // Downloading and Pause show the bar, each with its own flag. A status not listed here
            // keeps the previous bottom sprite.
            switch (CurrentData.Status)
            {
                case PanoramaItemStatus.NotBuy:
                    this.NotBuyObjects.SetActive(true);
                    this.BottomStatusSprite.spriteName = NotbuyBottomSpriteName;
                    break;
                case PanoramaItemStatus.NotDownloaded:
                    SetBottomStatus();
                    break;
                case PanoramaItemStatus.Downloading:
                    this.ShowDownloadProgress(true);
                    this.DownloadingFlag.SetActive(true);
                    this.BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                    break;
                case PanoramaItemStatus.Pause:
                    this.ShowDownloadProgress(true);
                    this.PauseFlag.SetActive(true);
                    this.BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                    break;
                case PanoramaItemStatus.Downloaded:
                    this.BottomStatusSprite.spriteName = DownloadedBottomSpriteName;
                    break;
            }
        }

        /// <summary>
        /// The three checks cannot both match, since each tests a different Type. Roams and videos
        /// with PlayMode "1" get the download sprite, while pictures and other videos get the play
        /// sprite. Progress is zeroed in every branch.
        /// </summary>
        void SetBottomStatus()
        {
            if (CurrentData.Type == PanoramaResourceType.PanoramaRoam)
            {
                this.DownloadProgess.value = 0;
                this.BottomStatusSprite.spriteName = DownloadBottomSpriteName;
            }
            if (CurrentData.Type == PanoramaResourceType.PanoramaPicture)
            {
                this.DownloadProgess.value = 0;
                this.BottomStatusSprite.spriteName = DownloadedBottomSpriteName;
            }
            if (CurrentData.Type == PanoramaResourceType.PanoramaVideo)
            {
                if (CurrentData.PlayMode == 1.ToString())
                {
                    this.DownloadProgess.value = 0;
                    this.BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                }
                else
                {
                    this.DownloadProgess.value = 0;
                    this.BottomStatusSprite.spriteName = DownloadedBottomSpriteName;
                }
            }
        }

        /// <summary>
        /// The bar is hidden by setting alpha to 0 rather than deactivating it. This keeps the RGB
        /// of both sprites, and the bar's value can still be set while it is hidden.
        /// </summary>
        void ShowDownloadProgress(bool show)
        {
            Color backgroudColor = DownloadProgressBackground.color;
            Color foregroudColor = DownloadProgressForeground.color;
            if (show)
            {
                DownloadProgressBackground.color = new Color(backgroudColor.r, backgroudColor.g, backgroudColor.b, 1);
                DownloadProgressForeground.color = new Color(foregroudColor.r, foregroudColor.g, foregroudColor.b, 1);
            }
            else
            {
                DownloadProgressBackground.color = new Color(backgroudColor.r, backgroudColor.g, backgroudColor.b, 0);
                DownloadProgressForeground.color = new Color(foregroudColor.r, foregroudColor.g, foregroudColor.b, 0);
            }
        }
    }
}
