/*
 * A list tile for an online video. SetData casts its datum to OnlineVideo, loads the picture,
 * truncates the name to 12 and toggles the 3D icon. Focus tints the title and scales the tile up
 * over 0.2 seconds, and losing focus restores both.
 */
namespace ralrarex.onlinevideo
{
    using UnityEngine;

    public class OLTableJointItem : JointPageItem
    {
        [HideInInspector]
        public int MovieId;

        public OnlinePicture OnlinePicture;
        public UILabel TitleLabel;

        Color OrigColor;
        public Color SelectColor;

        public GameObject m_3DIcon;
        public float ScaleSize = 1.2f;

        public override void OnInit()
        {
            base.OnInit();
            // The original title colour is captured here so LostFocus can restore it, which needs
            // OnInit to have run first.
            OrigColor = TitleLabel.color;
        }

        public override void SetData(object data)
        {
            base.SetData(data);
            // Any other data type throws InvalidCastException here.
            var info = (OnlineVideo)data;
            
            MovieId = info.Id;
            OnlinePicture.SetPictureUrl(info.PictureUrl);
            TitleLabel.text = StringHelper.Truncate(info.Name, 12);

            // The icon shows only when m_Is3D is positive and m_Index is not 3.
            m_3DIcon.SetActive( info.m_Is3D > 0 &&  (info.m_Index != 3 ));
        }

        public override void GotFocus()
        {
            base.GotFocus();
            TitleLabel.color = SelectColor;
            TweenScale.Begin(gameObject, 0.2f, new Vector3(ScaleSize, ScaleSize, 1f));
        }

        public override void LostFocus()
        {
            base.LostFocus();
            TitleLabel.color = OrigColor;
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
        }
    }
}
