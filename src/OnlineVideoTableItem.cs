/*
 * Shows one online video as a tile in a paged list. SetData copies the id, picture URL and a title
 * truncated to 12 from an OnlineVideo, then picks a badge sprite. ClearData blanks the picture and
 * title. Focus changes recolour the title and tween the tile's scale. UpdateHistoryInfo shows a
 * "SelectedHistory" child only while focused and fills its labels with play progress and an
 * episode number.
 */
using UnityEngine;
using System;

public class OnlineVideoTableItem : PageItem
{
	public int MovieId;
	
	public UITexture Texture;
	public OnlinePicture OnlinePicture;
	public UILabel TitleLabel;
	public Color OrigColor;
	public Color SelectColor;
    public UISprite m_3DIcon;
	
	public override void Initialize (int index)
	{
		base.Initialize (index);
		HoverTime = 1.5f;
		TitleLabel.text = string.Empty;
	}

    public override void SetData(object data)
	{
		base.SetData (data);

        // data must be an OnlineVideo, or the cast throws.
        OnlineVideo info = (OnlineVideo)data;
		MovieId = info.Id;
		OnlinePicture.SetPictureUrl(info.PictureUrl);
		TitleLabel.text = StringHelper.Truncate(info.Name, 12);
        // Live and Replay items always show their badge; any other type shows the 3D icon only
        // when m_Is3D is above 0 and m_Index is not 3.
        if (info.ItemType == (int)OnlineVideoItemType.Live)
        {
            // 直播: Live, 回放: Playback
            m_3DIcon.spriteName = "icon_live";
            m_3DIcon.gameObject.SetActive(true);
        }
        else if (info.ItemType == (int)OnlineVideoItemType.Replay)
        {
            m_3DIcon.spriteName = "icon_playback";
            m_3DIcon.gameObject.SetActive(true);
        }
        else
        {
            m_3DIcon.spriteName = "3DIcon";
            m_3DIcon.gameObject.SetActive(info.m_Is3D > 0 && info.m_Index != 3);
        }
	}
	
	public override void ClearData ()
	{
		base.ClearData ();

        OnlinePicture.SetPictureUrl(null);
		TitleLabel.text = string.Empty;
	}
	
	public override void GotFocus ()
	{
		base.GotFocus ();

		TitleLabel.color = SelectColor;
		// Grows the tile to 1.2 in x and y over 0.2 s; LostFocus tweens it back to Vector3.one
		// over the same time.
		TweenScale.Begin(this.gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1.0f));
	}
	
	public override void LostFocus ()
	{
		base.LostFocus ();

		TitleLabel.color = OrigColor;
		TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
	}

    /// <summary>
    /// 更新选中时显示的历史记录
    /// </summary>
    public void UpdateHistoryInfo()
    {
        // The child must be named exactly "SelectedHistory" with "TimeLabel" and "IndexLabel"
        // under it, or Find returns null and the calls below throw.
        Transform selectHisTraform = transform.Find("SelectedHistory");
        ObjectUtil.UpdateActive2Object(transform.Find("SelectedHistory").gameObject, Focused);
        if(Focused)
        {
            UILabel lastPlayTimeLabel = selectHisTraform.Find("TimeLabel").GetComponent<UILabel>();
            UILabel videoIndexLabel = selectHisTraform.Find("IndexLabel").GetComponent<UILabel>();

            OnlineVideo info = (OnlineVideo)(this.Data);
            string lastPlayTimeShowText = string.Empty;
            // LastPlayTime is divided by 1000 wherever it meets VideoDuration, so it is treated as
            // milliseconds and the duration as seconds; for example, 3723000 becomes 3723 s before
            // formatting.
            if (info.VideoDuration == 0) //直播，播放记录
            {
                lastPlayTimeShowText = DateUtil.FormatHourAndMinAndSec(info.LastPlayTime / 1000);
            }
            else if (info.VideoDuration == info.LastPlayTime / 1000 && info.LastPlayTime > 0) //看完了。 普通视频视频播放标识
            {
                lastPlayTimeShowText = "已看完";
            }
            else
            {
                // For example, a duration of 5400 with LastPlayTime 1800000 leaves 3600 s, so
                // Hours is 1 and Minutes is 0, and the first format is used.
                int remaincomSeconds = info.VideoDuration - info.LastPlayTime / 1000;
                TimeSpan timespan = TimeSpan.FromSeconds(remaincomSeconds);
                if (timespan.Hours > 0)
                {
                    lastPlayTimeShowText = string.Format("剩余{0}小时{1}分", timespan.Hours, timespan.Minutes);
                }
                else if (timespan.Minutes > 0)
                {
                    lastPlayTimeShowText = string.Format("剩余{0}分", timespan.Minutes);
                }
                else
                {
                    // Any remainder under a full minute, including a negative one, shows as one
                    // minute left.
                    lastPlayTimeShowText = "剩余1分";
                }
            }
            lastPlayTimeLabel.text = lastPlayTimeShowText;

            ///更新播放集数
            string videoIndexShowText = string.Empty;
            // TypeIDs 1, 5 and 6 show no episode, and 2, 3, 4 and 7 show LastIndex + 1 (LastIndex
            // 0 gives episode 1). Any other id leaves the label empty.
            switch (info.TypeID)
            {
                case 1: //电影
                case 5: //演唱会
                case 6: //体育
                    videoIndexShowText = string.Empty;
                    break;
                case 2: //电视剧
                case 3: //动漫
                case 4://综艺
                case 7://记录片
                    videoIndexShowText = string.Format("第{0}集", (info.LastIndex + 1).ToString());
                    break;
            }
            videoIndexLabel.text = videoIndexShowText;
        }
        
    }
	
	/// <summary>
	/// Overrides base selection: marks this item selected and calls SelectCallback with itself,
	/// without calling base.Select.
	/// </summary>
	public override void Select()
	{
		Selected = true;
		if(SelectCallback != null)
		{
			SelectCallback(this);
		}
	}
}
