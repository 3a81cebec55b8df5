/*
 * Binds a GameItemData to the parts shared by every list tile: picture URL, truncated title, HD
 * and new flags, price text and a corner sprite. SetData ends by calling the virtual
 * UpdateUiStatus. Here that is an empty hook, and subclasses such as GameTableItem fill it with
 * status visuals.
 */
using UnityEngine;

namespace ralrarex.game
{
    /// <summary>
    /// 娓告垙琛ㄦ牸鍧愭爣缁勭瑪鐨勫崟涓厓绱狅紝姝ょ被鍙寘鍚父鐜扮殑娓告垙鍜岀绉虫搳姝よ嚜娓哥被
    /// </summary>
    public class GameTableItemBase : PageItem
    {
        public UITexture Texture;
        public OnlinePicture OnlinePicture;
        public GameObject NormalLabels;
        public UISprite BottomStatusSprite;
        public UILabel TitleLabel;
        public GameObject FocusedLabels;
        public UILabel FocusedTitleLabel;
        public GameObject HdFlag;
        public GameObject NewFlag;
        public GameObject NotBuyObjects;
        public UILabel PriceLabel;

        public UISprite Sprite_Made;// 椋庢牸灞曠ず鍥剧墖

        /// <summary>
        /// Casts the untyped Data from PageItem. Binding an object that is not a GameItemData makes
        /// this cast throw.
        /// </summary>
        public GameItemData CurrentData { get { return (GameItemData)Data; } }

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
            // StringHelper.Truncate is called with a limit of 16, and the same text is reused for
            // the focused label.
            TitleLabel.text = StringHelper.Truncate(CurrentData.Title, 16);
            FocusedTitleLabel.text = TitleLabel.text;
            HdFlag.SetActive(CurrentData.IsHd);
            NewFlag.SetActive(CurrentData.IsNewRes);
            PriceLabel.text = string.Format("魔豆:{0}", CurrentData.Price);
            // Self-made games get the "coner_hz" corner sprite; all others get "coner_san".
            if(CurrentData.Is_Selfmade)
            {
                Sprite_Made.spriteName = "coner_hz";
            }
            else
            {
                Sprite_Made.spriteName = "coner_san";
            }
            UpdateUiStatus();
        }

        public override void ClearData()
        {
            // The flags, corner sprite and status visuals are not reset here; the next SetData
            // overwrites them.
            base.ClearData();
            OnlinePicture.SetPictureUrl(null);
            TitleLabel.text = string.Empty;
            FocusedTitleLabel.text = string.Empty;
            PriceLabel.text = string.Empty;
        }

        public virtual void UpdateUiStatus() { }
    }
}
