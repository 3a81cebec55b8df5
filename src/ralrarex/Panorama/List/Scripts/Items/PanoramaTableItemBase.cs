/*
 * Base for list grid cells that show a panorama resource. SetData binds the thumbnail URL, a title
 * truncated to 16, the HD, 3D and new flags, and a price label. It then calls the virtual
 * UpdateUiStatus, which subclasses override to style the purchase and download state. ClearData
 * blanks the shared texts and the picture URL.
 */
namespace ralrarex.Panorama.List.Scripts.Items
{
    using ralrarex.Panorama.List.Scripts.Data;

    using UnityEngine;

    public class PanoramaTableItemBase : PageItem
    {
        public UITexture Texture;

        public OnlinePicture OnlinePicture;

        public GameObject NormalLabels;

        public UISprite BottomStatusSprite;

        public UILabel TitleLabel;

        public GameObject FocusedLabels;

        public UILabel FocusedTitleLabel;

        public GameObject HdFlag;

        public GameObject _3DFlag;

        public GameObject NewFlag;

        public GameObject NotBuyObjects;

        public UILabel PriceLabel;

        #region Property

        public PanoramaItemData CurrentData
        {
            get
            {
                // A plain cast: a null Data gives null, and a Data of any other type throws
                // InvalidCastException.
                return (PanoramaItemData)Data;
            }
        }

        #endregion

        public override void Initialize(int index)
        {
            base.Initialize(index);

            TitleLabel.text = string.Empty;
            FocusedTitleLabel.text = string.Empty;
        }

        public override void SetData(object data)
        {
            base.SetData(data);

            OnlinePicture.SetPictureUrl(CurrentData.LogoUrl);
            TitleLabel.text = StringHelper.Truncate(CurrentData.Title, 16);
            FocusedTitleLabel.text = TitleLabel.text;
            HdFlag.SetActive(CurrentData.IsHd);

            // _3DFlag may be left unassigned on some cells, hence the null check. A 3D item hides
            // the HD flag even when IsHd is true.
            if (_3DFlag != null)
            {
                _3DFlag.SetActive(CurrentData.Is3D);
            }
            if (CurrentData.Is3D)
            {
                HdFlag.SetActive(false);
            }

            NewFlag.SetActive(CurrentData.IsNewRes);

            // An IsPaymentAdd of "4" selects the 魔币 prefix; "3" and every other value use 魔豆.
            if (CurrentData.IsPaymentAdd == "3")
            {
                PriceLabel.text = string.Format("魔豆:{0}", CurrentData.Price);
            }
            else if (CurrentData.IsPaymentAdd == "4")
            {
                PriceLabel.text = string.Format("魔币:{0}", CurrentData.Price);
            }
            else
            {
                PriceLabel.text = string.Format("魔豆:{0}", CurrentData.Price);
            }

            // Runs last, so subclass styling sees data that is already fully bound.
            UpdateUiStatus();
        }

        public override void ClearData()
        {
            base.ClearData();
            this.OnlinePicture.SetPictureUrl(null);
            TitleLabel.text = string.Empty;
            FocusedTitleLabel.text = string.Empty;
            PriceLabel.text = string.Empty;
        }

        public virtual void UpdateUiStatus()
        {
        }
    }
}
