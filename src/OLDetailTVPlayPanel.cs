/*
 * Fills the main detail block with name, year, description, poster, quality badge, episode count
 * and star score, and turns item selection into play, episode picking or back. A play history
 * reply relabels the default item between continue and play. Input connection changes set or clear
 * that item's focus. Items return early until UpdatePanelInfo has stored a detail.
 */
using ralrarex.onlinevideo;
using UnityEngine;

public class OLDetailTVPlayPanel : UIWindow
{
    public ralrarex.onlinevideo.OnlineVideoDetailWindow DetailWindow;
    public UILabel NameLabel;
    public UILabel InfoLabel;
    public UILabel DescriptionLabel;
    public OnlinePicture Picture;

    public Transform InfoObj;

    public UISprite QualityMark;

    public GameObject StarObj;
    public UISprite[] StarSprites;
    public UILabel ScoreMain;
    public UILabel ScorePoint;

    public UILabel UpdateSet;
    public UISprite UpdateSetBG;

    protected OnlineVideoDetail VideoDetail;
    public override void SetSelected(bool selected)
    {
        base.SetSelected(selected);
        //恢复按钮
        if (FocusedItemIndex != null)
        {
            Items[(int)FocusedItemIndex].LostFocus();
        }
        if (!PlayerData.HeadControl)
        {
            //恢复播放按钮
            Items[0].GotFocus();
        }
        else
        {
            ClearItemFocus();
        }
    }

    public override void OnInit()
    {
        base.OnInit();
        // Subscribes to the same history event as OLDetailSetWindow, so one reply updates both.
        OnlineVideoAndroidInterface.Instance.PlayHistoryCallback += OnHistoryReady;
    }
    protected override void OnItemSelected(UIItem operatableItem)
    {
        base.OnItemSelected(operatableItem);

        if(VideoDetail == null)
            return;

        var item = (OLDetailItem)operatableItem;
        switch (item.Type)
        {
            case OLDetailItem.OnlineVideoDetailItemType.Play:
                // Starts playback with no episode index, unlike the set window, which passes the
                // picked one.
                OnlineVideoManager.Instance.StartPlay(VideoDetail, null, OnlineVideoManager.Instance.GetPageTypeValue());
                DetailWindow.ReportLog(ReportLogAndroidInterface.ReportType.CLICK);
                if (PlayerData.HeadControl)
                    item.LostFocus();
                break;
            case OLDetailItem.OnlineVideoDetailItemType.SelectSet:
                OnlineVideoManager.Instance.SelectSet(VideoDetail);
                break;
            case OLDetailItem.OnlineVideoDetailItemType.Back:
                OnBackButtonClick();
                break;
        }
    }

    public void UpdatePanelInfo(OnlineVideoDetail detail)
    {
        VideoDetail = detail;
        NameLabel.text = StringHelper.Truncate(VideoDetail.Name, 18);
        var namePos = NameLabel.transform.localPosition;
        var infoPos = InfoObj.localPosition;
        // Places the info block 30 units right of the name's printed width, so it follows the
        // truncated name length.
        infoPos.x = namePos.x + NameLabel.printedSize.x + 30;
        InfoObj.localPosition = infoPos;
        InfoLabel.text = StringHelper.Truncate(string.Format("年代：{0}", VideoDetail.PlayTime), 28);
        if (VideoDetail.Description != null && VideoDetail.Description.Length > 0)
        {
            // Truncation happens before the prefix is added, so the prefix does not count toward
            // the 150; a null or empty description blanks the label.
            string textDescription = StringHelper.Truncate(VideoDetail.Description.Trim(), 150);
            textDescription = "简介：" + textDescription;
            DescriptionLabel.text = textDescription;
        }
        else
        {
            DescriptionLabel.text = string.Empty;
        }
        Picture.SetPictureUrl(VideoDetail.PictureUrl);
        //设置是否显示画质标签
        if (VideoDetail.MaxHdType >= 1080)
        {
            QualityMark.gameObject.SetActive(true);
            QualityMark.spriteName = "icon_1080p";
        }
        else if (VideoDetail.MaxHdType >= 720)
        {
            QualityMark.gameObject.SetActive(true);
            QualityMark.spriteName = "icon_720p";
        }
        else
        {
            QualityMark.gameObject.SetActive(false);
        }
        // Finish 0 gives the still-updating text. Type ids 1, 5 and 6 override it with a video
        // count, and every x is then replaced by Total.
        string text = VideoDetail.Finish == 0 ? "更新至第x集" : "全x集";
        if (VideoDetail.TypeId == 1 || VideoDetail.TypeId == 6 || VideoDetail.TypeId == 5)
        {
            text = "x部视频";
        }
        text = text.Replace("x", VideoDetail.Total.ToString());
        UpdateSet.text = text;
        // Background width is the rounded printed label width plus 30.
        UpdateSetBG.width = (Mathf.RoundToInt(UpdateSet.printedSize.x)) + 30;
        UpdateStarInfo();
    }

    private void OnHistoryReady(OnlineVideoPlayHistory obj)
    {
        // Returns before touching the label when DetailWindow.MovieMode is set.
        if (DetailWindow.MovieMode)
        {
            return;
        }
        // flag selects the continue label for any middle episode, for episode 0 with nonzero
        // progress, or for the last episode when progress is nonzero and not at the duration, or
        // exactly at the duration with Finished set. Progress is divided by 1000 before comparing,
        // so 90000 against VideoDuration 90 counts as the end. A null reply gives play.
        bool flag = false;
        if (obj != null)
        {
            if (obj.LastSetIndex == 0)
            {
                if (obj.LastPlayProgress != 0)
                {
                    flag = true;
                }
            }
            else if (obj.LastSetIndex + 1 == VideoDetail.Total)
            {
                if (obj.LastPlayProgress != 0 && obj.LastPlayProgress / 1000 != obj.VideoDuration)
                {
                    flag = true;
                }
                if (obj.LastPlayProgress / 1000 == obj.VideoDuration && obj.Finished != 0)
                {
                    flag = true;
                }
            }
            else
            {
                flag = true;
            }
        }
        if (flag)
        {
            ((OLDetailItem)defaultFocus).label.text = "继续播放";
        }
        else
        {
            ((OLDetailItem)defaultFocus).label.text = "播放";
        }
    }

    /// <summary>
    /// Fewer than 5 sprites skips everything, and a score at or below 0 hides the stars. For
    /// example, score 7.6 shows 7 and .6 with three full stars and a half, since 7/2 is 3 and 7 is
    /// odd.
    /// </summary>
    private void UpdateStarInfo()
    {
        if (StarSprites.Length < 5)
            return;
        float score = DataUtil.StringToFloat(VideoDetail.Score);
        if (score <= 0)
        {
            StarObj.SetActive(false);
            return;
        }
        
        StarObj.SetActive(true);
        int star = Mathf.FloorToInt(score);
        ScoreMain.text = star.ToString();
        ScorePoint.text = "." + Mathf.RoundToInt((score - star) * 10);
        int starCount = star / 2;
        bool halfStar = star % 2 == 0 ? false : true;
        for(int i = 0; i < StarSprites.Length; ++i)
        {
            var sprite = StarSprites[i];
            if (i < starCount)
            {
                sprite.cachedGameObject.SetActive(true);
                sprite.spriteName = "icon_star";
            }
            else if (halfStar && i == starCount)
            {
                sprite.cachedGameObject.SetActive(true);
                sprite.spriteName = "icon_halfstar";
            }
            else
            {
                sprite.cachedGameObject.SetActive(false);
            }
        }
        
    }

    public override void OnTelvafenInputConnectionChanged(bool connected)
    {
        if (connected)
        {
            // Focus is restored on connect only when this panel is selected and the set window
            // saved no panel at disconnect.
            if (Selected && DetailWindow.TVWindow.SetWindow.LastLockSelect == null)
            {
                ((UIItem)defaultFocus).SetFocus(true);
            }
        }
        else
        {
            ((UIItem)defaultFocus).SetFocus(false);
        }
    }
}
