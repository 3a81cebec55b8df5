/*
 * Drives one game tile in the list: size labels, focus animation, a check mark in edit mode, and
 * the download state shown on a progress bar, flags and a bottom sprite. The base SetData fills
 * the shared fields and then calls UpdateUiStatus, which this class overrides. After that, this
 * class's SetData adds the edit-mode flags and size text. Edit mode and the checked state are read
 * from the bound GameItemData, not stored on the tile.
 */
using UnityEngine;

namespace ralrarex.game
{
    /// <summary>
    /// 娓告垙鍒楄〃涓缁勭瑪鐨勫崟涓厓绱狅紙涓€涓父鎴忥級
    /// </summary>
    public class GameTableItem : GameTableItemBase
    {
        public UILabel SizeLabel;
        public UILabel FocusedSizeLabel;

        // 缂栬緫妯″紡鐩稿叧崟
        public GameObject CheckedFlag;
        public GameObject UncheckedFlag;

        // 涓嬭浇鐩稿叧
        public UISlider DownloadProgess;
        public UISprite DownloadProgressBackground;
        public UISprite DownloadProgressForeground;
        public GameObject DownloadingFlag;
        public GameObject PauseFlag;

        /// <summary>
        /// Bottom-sprite names for each state. Initialize sets them, and UpdateUiStatus reads them.
        /// </summary>
        protected string NotbuyBottomSpriteName { get; set; }
        protected string DownloadBottomSpriteName { get; set; }
        protected string DownloadedBottomSpriteName { get; set; }

        /// <summary>
        /// False when no data is bound. An empty tile then animates on focus and passes Select to
        /// the base class.
        /// </summary>
        public bool IsEditMode
        {
            get { return CurrentData != null && CurrentData.IsEditMode; }
        }

        public bool IsChecked
        {
            get { return CurrentData != null && CurrentData.IsChecked; }
        }

        /// <summary>
        /// Must run before any UpdateUiStatus call, because the sprite names used there are set
        /// here.
        /// </summary>
        public override void Initialize(int index)
        {
            base.Initialize(index);
            SizeLabel.text = string.Empty;
            FocusedSizeLabel.text = string.Empty;

            NotbuyBottomSpriteName = "buy";
            DownloadBottomSpriteName = "freedownload";
            DownloadedBottomSpriteName = "freeplay";
        }

        public override void SetData(object data)
        {
            // base.SetData has already run UpdateUiStatus by this point. The status visuals are
            // therefore set before the check flags and size text.
            base.SetData(data);
            RefreshEditMode();
            SizeLabel.text = string.Format("大小:{0}", CurrentData.Size);
            FocusedSizeLabel.text = SizeLabel.text;
        }

        public override void ClearData()
        {
            base.ClearData();
            // RefreshEditMode hides both check flags whenever IsEditMode is false.
            RefreshEditMode();
            SizeLabel.text = string.Empty;
            FocusedSizeLabel.text = string.Empty;
        }

        #region UI杈撳嚭

        public override void GotFocus()
        {
            base.GotFocus();
            // In edit mode, focus leaves scale, depth and labels unchanged. Otherwise the tile
            // scales to 1.2 and moves to z -30 over 0.2 seconds, then swaps to the focused label
            // set.
            if (!IsEditMode)
            {
                TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1));
                Vector3 pos = gameObject.transform.localPosition;
                TweenPosition.Begin(gameObject, 0.2f, new Vector3(pos.x, pos.y, -30));

                NormalLabels.SetActive(false);
                FocusedLabels.SetActive(true);
            }
        }

        public override void LostFocus()
        {
            base.LostFocus();
            if (!IsEditMode)
            {
                // Undoes GotFocus: scale back to 1, z back to 0, and normal labels shown.
                TweenScale.Begin(gameObject, 0.2f, Vector3.one);
                Vector3 pos = gameObject.transform.localPosition;
                TweenPosition.Begin(gameObject, 0.2f, new Vector3(pos.x, pos.y, 0));

                NormalLabels.SetActive(true);
                FocusedLabels.SetActive(false);
            }
        }

        public override void Select()
        {
            // In edit mode a click toggles IsChecked and the two flags instead of running the base
            // click. CurrentData cannot be null here, because IsEditMode requires it.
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
                // 璋冪敤鐖剁被鐨勫簳灞傜偣鍑讳簨浠
                base.Select();
            }
        }

        // 鏇存柊UI鐨勭紪杈戞ā寮<
        public void RefreshEditMode()
        {
            // In edit mode exactly one flag shows, matching IsChecked; outside edit mode neither
            // shows.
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

        #endregion

        public override void UpdateUiStatus()
        {
            // Replaces the "freeplay" name set in Initialize, so a downloaded game shows "gamego"
            // from the first status update onward.
            DownloadedBottomSpriteName = "gamego";
            // Every indicator is reset to hidden first, so each case below turns on only the parts
            // its state needs.
            DownloadProgess.value = CurrentData.DownloadProgress;
            ShowDownloadProgress(false);
            NotBuyObjects.SetActive(false);
            DownloadingFlag.SetActive(false);
            PauseFlag.SetActive(false);
            switch (CurrentData.Status)
            {
                case GameItemStatus.NotBuy:
                    NotBuyObjects.SetActive(true);
                    BottomStatusSprite.spriteName = NotbuyBottomSpriteName;
                    break;
                case GameItemStatus.NotDownloaded:
                    // A not-downloaded game shows an empty bar even if an old progress value is
                    // stored.
                    DownloadProgess.value = 0;
                    BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                    break;
                case GameItemStatus.Downloading:
                    // Downloading and Pause both show the bar at DownloadProgress and differ only
                    // in which flag is visible.
                    ShowDownloadProgress(true);
                    DownloadingFlag.SetActive(true);
                    BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                    break;
                case GameItemStatus.Pause:
                    ShowDownloadProgress(true);
                    PauseFlag.SetActive(true);
                    BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                    break;
                case GameItemStatus.Downloaded:
                    BottomStatusSprite.spriteName = DownloadedBottomSpriteName;
                    break;
            }
        }

        /// <summary>
        /// 鏄剧ず or 闅愯棌 涓嬭浇杩涘害鏉
        /// </summary>
        /// <param name="show"></param>
        private void ShowDownloadProgress(bool show)
        {
            // Shows or hides the bar by setting both sprites' alpha to 1 or 0 while keeping their
            // RGB, instead of deactivating objects.
            Color backgroundColor = DownloadProgressBackground.color;
            Color foregroundColor = DownloadProgressForeground.color;
            if (show)
            {
                DownloadProgressBackground.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 1f);
                DownloadProgressForeground.color = new Color(foregroundColor.r, foregroundColor.g, foregroundColor.b, 1f);
            }
            else
            {
                DownloadProgressBackground.color = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 0f);
                DownloadProgressForeground.color = new Color(foregroundColor.r, foregroundColor.g, foregroundColor.b, 0f);
            }
        }
    }
}
