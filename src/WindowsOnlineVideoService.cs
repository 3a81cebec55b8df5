/*
 * Routes online-video requests on the Windows side and drives the movie detail panel.
 * WindowsOnlineVideoService fulfils IOnlineVideoService in three ways: it forwards list, detail
 * and live requests to OLRequestInterface.Instance, it broadcasts test messages through NGUI for a
 * few calls, and it leaves the rest empty. OLDetailMoviePanel shows an OnlineVideoDetail.
 * Selecting the panel refreshes its labels, quality badge, score stars and which play-button group
 * is visible, and choosing an item hands the detail to OnlineVideoManager. Play-button captions
 * depend on history that arrives through OnlineVideoAndroidInterface.PlayHistoryCallback, which
 * the panel joins in Awake and leaves in OnDestroy; UpdateShowBack is what asks for that history.
 */
using System;
using ralrarex.onlinevideo;

public class WindowsOnlineVideoService : WindowsServiceBase, IOnlineVideoService
{
    public void LoadOnlineVideoData(int index, bool reset)
    {
        // Index 6 never reaches OLRequestInterface. It sends the TestForLoadOnlineVideoData
        // message to every active game object through NGUI's broadcast, and reset is ignored on
        // that path.
        if (index == 6)
        {
            NGUITools.Broadcast("TestForLoadOnlineVideoData");
        }
        else
        {
            OLRequestInterface.Instance.loadingListData(index, reset);
        }
    }

    /// <summary>
    /// OnlineVideoService 接口
    /// </summary>
    /// <param name="areaid"></param>
    /// <param name="catedid"></param>
    /// <param name="yearid"></param>
    /// <param name="hdtype"></param>
    public void LoadOnlineVideoData(int areaid, int catedid, int yearid, int hdtype)
    {
        OLRequestInterface.Instance.loadingListData(areaid, catedid, yearid, hdtype);
    }
    public void LoadOnlineVideoDetail(int movieId)
    {
        OLRequestInterface.Instance.loadingDetailData(movieId);
    }

    public void StartVoiceSearch()
    {
        // Starting voice search only broadcasts the TestForVoiceSearch message, and stopping it
        // just writes a debug line.
        NGUITools.Broadcast("TestForVoiceSearch");
    }

    public void StopVoiceSearch()
    {
        NGUIDebug.Log("StopVoiceSearch");
    }

    /// <summary>
    /// get play history by movie. result: OnHistoryReady
    /// </summary>
    /// <param name="movieId"></param>
    public void GetPlayHistory(int movieId)
    {
        // Ignores movieId and broadcasts TestForGetPlayHistory; no history object is built here.
        NGUITools.Broadcast("TestForGetPlayHistory");
    }

    /// <summary>
    /// save a play history
    /// </summary>
    /// <param name="history"></param>
    public void SavePlayHistory(string history)
    {
    }

    /// <summary>
    /// delete all histories
    /// </summary>
    public void DeleteAllHisotries()
    {

    }

    public void GetScaneMovieInfo(int movieId, string perQuality, string requestQuality)
    {

    }

    public void GetLiveListInfo()
    {
        OLRequestInterface.Instance.loadLiveListInfo();
    }

    public void GetLiveSteamInfo(int roomId)
    {
        OLRequestInterface.Instance.LoadLiveSteamInfo(roomId);
    }

    /// <summary>
    /// 获取合作方直播列表信息
    /// </summary>
    public void GetPartnerLiveListInfo()
    {
        OLRequestInterface.Instance.loadpartenerLiveListInfo();
    }

    /// <summary>
    /// 直播点播初始化
    /// </summary>
    /// <param name="url"></param>
    /// <param name="resolution">清晰度 0:标清,1:高清,2:超清</param>
    /// <param name="isLive">是否是直播 0点播 1直播</param>
    public void LiveP2PInit(string url, int resolution, bool isLive)
    {

    }

    /// <summary>
    /// 直播点播结束
    /// </summary>
    public void LiveP2PUnInit()
    {

    }
    /// <summary>
    /// 获取下载速度
    /// </summary>
    /// <returns></returns>
    public int LiveP2PSpeed()
    {
        // A fixed value, so callers get 1 no matter what LiveP2PInit received.
        return 1;
    }

    /// <summary>
    /// 获取合作方直播流信息
    /// </summary>
    /// <param name="roomId"></param>
    public void GetPartnerLiveSteamInfo(int roomId)
    {
        OLRequestInterface.Instance.LoadPartnerLiveSteamInfo(roomId);
    }
}

public class OLDetailItem : UIItem
{
    public enum OnlineVideoDetailItemType { Play, SelectSet, Back }

    public UISprite sprte;
    public UILabel label;
    public OnlineVideoDetailItemType Type;

    public override void GotFocus() 
    {
        // ReSelectable is set before base.GotFocus, so the base logic runs with it already true.
        // The item then grows to 1.2 times its size over 0.2 seconds, and LostFocus tweens it back
        // to unit scale.
        ReSelectable = true;
        base.GotFocus();
        TweenScale.Begin(gameObject, 0.2f, new UnityEngine.Vector3(1.2f, 1.2f, 1));
    }

    public override void LostFocus() 
    {
        base.LostFocus();
        TweenScale.Begin(gameObject, 0.2f, UnityEngine.Vector3.one);
    }
}
public class OLDetailMoviePanel : HorizontalPanel
{
	/// <summary>
	/// Supplies MovieMode, which gates OnHistoryReady, and receives the play report when an item is
	/// played.
	/// </summary>
	public ralrarex.onlinevideo.OnlineVideoDetailWindow DetailWindow;
    public UILabel NameLabel;
    public UILabel InfoLabel;
    public UILabel DirectorLabel;
    public UILabel StarLabel;
    public UILabel TypeLabel;
    public UILabel DescriptionLabel;
    public OnlinePicture Picture;
    public UnityEngine.GameObject MovieCD1;
    public UILabel m_MovieCD1ButtonLabel;
    public UnityEngine.GameObject MovieCD2;
    public UILabel m_MovieCD2ButtonLabel1;
    public UILabel m_MovieCD2ButtonLabel2;
    public UISprite QualityMark;

    public UnityEngine.GameObject StarObj;
    public UISprite[] StarSprites;
    public UILabel ScoreMain;
    public UILabel ScorePoint;

    public OnlineVideoDetail VideoDetail;
    public OperatableItem StartPlay1;
    public OperatableItem StartPlay2;

    private OperatablePanel LastLockSelect;

    protected override void Awake()
    {
        base.Awake();
        // Subscribes so that play history delivered by the Android interface relabels the play
        // buttons; OnDestroy removes the same handler.
        OnlineVideoAndroidInterface.Instance.PlayHistoryCallback += OnHistoryReady;
    }

    // A destroyed panel removes its own handler from the shared callback.
    void OnDestroy()
    {
        // The null check lets teardown go ahead when the shared interface instance is already
        // gone.
        if (OnlineVideoAndroidInterface.Instance != null)
        {
            OnlineVideoAndroidInterface.Instance.PlayHistoryCallback -= OnHistoryReady;
        }
    }

    public override void SetSelected(bool selected)
    {
        if (selected)
        {
            // When the panel becomes selected, the previously focused item is told to lose focus
            // before base selection and UpdatePanelInfo set focus again.
            if (FocusedItemIndex != null)
            {
                Items[FocusedItemIndex.Value].LostFocus();
            }
        }
        base.SetSelected(selected);
        // UpdatePanelInfo reads VideoDetail without a null check, so VideoDetail must be assigned
        // before the panel is selected.
        UpdatePanelInfo();
    }
    
    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        if (VideoDetail == null)
        {
            return;
        }
        // The cast expects every item in this panel to be an OnlineVideoDetailItem; any other
        // OperatableItem throws InvalidCastException here.
        OnlineVideoDetailItem item = (OnlineVideoDetailItem)operatableItem;
        switch (item.Type)
        {
            case OnlineVideoDetailItem.OnlineVideoDetailItemType.Play:
                // item.Id is passed along with the whole detail so the manager knows which entry
                // to start. The item drops focus after the play report is logged.
                OnlineVideoManager.Instance.StartPlay(VideoDetail, item.Id, OnlineVideoManager.Instance.GetPageTypeValue());
				DetailWindow.ReportLog(ReportLogAndroidInterface.ReportType.STANDARD_REPORT_PLAY);
                item.LostFocus();
                break;
            case OnlineVideoDetailItem.OnlineVideoDetailItemType.SelectSet:
                OnlineVideoManager.Instance.SelectSet(VideoDetail);
                break;
            case OnlineVideoDetailItem.OnlineVideoDetailItemType.Back:
                OnBackButtonClick();
                break;
        }
    }

    private void UpdatePanelInfo()
    {
        // StringHelper.Truncate gets a limit of 18 for the name and 30 for each info line. The
        // prefix counts toward the 30 because formatting happens before truncation.
        NameLabel.text = StringHelper.Truncate(VideoDetail.Name, 18);
        InfoLabel.text = StringHelper.Truncate(string.Format("年代：{0}", VideoDetail.PlayTime), 30);
        DirectorLabel.text = StringHelper.Truncate(string.Format("导演：{0}", VideoDetail.Directors), 30);
        StarLabel.text = StringHelper.Truncate(string.Format("主演：{0}", VideoDetail.Actors), 30);
        TypeLabel.text = StringHelper.Truncate(string.Format("类型：{0}", VideoDetail.Category), 30);
        if (VideoDetail.Description != null && VideoDetail.Description.Length > 0)
        {
            const int MaxLen = 134;
            // The description is trimmed and truncated to 134 before its prefix is added, so the
            // prefix falls outside that limit. A null or empty description clears the label.
            string content = StringHelper.Truncate(VideoDetail.Description.Trim(), MaxLen);
            content = "简介：" + content;
            DescriptionLabel.text = content;
        }
        else
        {
            DescriptionLabel.text = string.Empty;
        }
        Picture.SetPictureUrl(VideoDetail.PictureUrl);
        // MaxHdType is the largest hdtype among the albums. A value of 1080 or more shows the
        // 1080p badge, 720 to 1079 shows the 720p badge, and anything lower hides the badge,
        // including 0 when no album raised it.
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
        UpdateStarInfo();

        // A single-part detail shows the MovieCD1 group and anything else shows the two-button
        // MovieCD2 group. With Bluetooth input connected, the matching play button takes focus;
        // otherwise all focus is cleared.
        if (VideoDetail.Total == 1)
        {
            MovieCD1.SetActive(true);
            MovieCD2.SetActive(false);

            if (PTInputManager.isConnectBlueTooth)
            {
                StartPlay1.GotFocus();
            }
        }
        else
        {
            MovieCD1.SetActive(false);
            MovieCD2.SetActive(true);

            if (PTInputManager.isConnectBlueTooth)
            {
                StartPlay2.GotFocus();
            }
        }
        if (!PTInputManager.isConnectBlueTooth)
        {
            this.ClearAllFocus();
        }
    }

    private void OnHistoryReady(OnlineVideoPlayHistory history)
    {
        // History is ignored outside movie mode, and the captions stay as they are.
        if (!DetailWindow.MovieMode)
        {
            return;
        }

        // A null history resets every caption to its plain, non-resume text.
        if (history == null)
        {
            m_MovieCD1ButtonLabel.text = "播放";
            m_MovieCD2ButtonLabel1.text = "视频1";
            m_MovieCD2ButtonLabel2.text = "视频2";
            return;
        }

        bool haveResume = false;
        if (VideoDetail.Total == 1)
        {
            // Progress in milliseconds is compared with VideoDuration in seconds using integer
            // division. Progress 120000 with duration 120 gives 120 == 120, which counts as
            // finished and is labelled 播放; 45500 gives 45, so the label reads 继续播放. Zero progress
            // also means no resume.
            if (history.LastPlayProgress == 0 || history.LastPlayProgress / 1000 == history.VideoDuration)
            {
                haveResume = false;
            }
            else
            {
                haveResume = true;
            }
            if (haveResume)
            {
                m_MovieCD1ButtonLabel.text = "继续播放";
            }
            else
            {
                m_MovieCD1ButtonLabel.text = "播放";
            }
        }
        else
        {
            if (history.LastPlayProgress != 0 && history.LastPlayProgress / 1000 != history.VideoDuration)
            {
                haveResume = true;
            }
            if (haveResume)
            {
                // LastSetIndex 0 puts the resume caption on the first button; any other index puts
                // it on the second button.
                if (history.LastSetIndex == 0)
                {
                    m_MovieCD2ButtonLabel1.text = "续播视频1";
                    m_MovieCD2ButtonLabel2.text = "视频2";
                }
                else
                {
                    m_MovieCD2ButtonLabel1.text = "视频1";
                    m_MovieCD2ButtonLabel2.text = "续播视频2";
                }
            }
            else
            {
                m_MovieCD2ButtonLabel1.text = "视频1";
                m_MovieCD2ButtonLabel2.text = "视频2";
            }
        }
    }

    private void UpdateStarInfo()
    {
        // At least five star sprites are needed; with fewer, the score display is left untouched.
        if (StarSprites.Length < 5)
        {
            return;
        }
        float score = DataUtil.StringToFloat(VideoDetail.Score);
        // A missing or non-positive score hides the whole star group.
        if (score <= 0)
        {
            StarObj.SetActive(false);
            return;
        }
        StarObj.SetActive(true);
        // Each star is worth two points of a ten-point score. For 7.6, main is 7 and ScorePoint is
        // .6, giving three full stars, a half star at index 3 and a hidden fifth sprite. For 8.4,
        // the result is four full stars and no half star.
        int main = UnityEngine.Mathf.FloorToInt(score);
        ScoreMain.text = main.ToString();
        ScorePoint.text = "." + UnityEngine.Mathf.RoundToInt((score - main) * 10);
        int starCount = main / 2;
        bool halfStar = (main % 2 == 0) ? false : true;
        for (int i = 0; i < StarSprites.Length; ++i)
        {
            UISprite sprite = StarSprites[i];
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

    /// <summary>
    /// update the show back button
    /// </summary>
    public void UpdateShowBack()
    {
        if (VideoDetail != null)
        {
            // Only requests the history; the captions change later, when PlayHistoryCallback
            // delivers it to OnHistoryReady. Nothing happens while VideoDetail is null.
            OLServices.OnlineVideoService.GetPlayHistory(VideoDetail.Id);
        }
    }

    public void OnTelvafenInputConnectionChanged(bool connected)
    {
        // Applies the same focus rule as UpdatePanelInfo when the input connection changes.
        // Connecting focuses the play button of the visible group, and VideoDetail must be set for
        // that branch; disconnecting clears focus.
        if (connected)
        {
            if (VideoDetail.Total == 1)
            {
                StartPlay1.GotFocus();
            }
            else
            {
                StartPlay2.GotFocus();
            }
        }
        else
        {
            this.ClearAllFocus();
        }
    }
}
