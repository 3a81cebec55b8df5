/*
 * Home-grid cell bound to a DYItemData. SetData links the data back to this cell and fills the
 * thumbnail, title, size and type flags. CheckDownloadState and UpdateDownloadingState then derive
 * dyItemStatus and call UpdateItemDownloadStateUI, which hides every status widget before enabling
 * the ones for the current status. Status and progress live on the data object rather than on the
 * cell. Focus scales the cell to 1.2, moves its z to -30 and swaps the normal labels for the
 * focused ones.
 */
using System;
using UnityEngine;

/// <summary>
/// 首页TableView里的格子.
/// </summary>
public class DYTableItem : PageItem
{
    public UITexture Texture;

    public OnlinePicture OnlinePicture;

    /// <summary>
    /// 普通状态显示的标题.
    /// </summary>
    public UILabel TitleLabel;

    /// <summary>
    /// The movie identifier.
    /// </summary>
    public int MovieId;

    /// <summary>
    /// The normal labels. 普通状态时，显示的节点.
    /// </summary>
    public GameObject NormalLabels;

    public UISprite BottomStatusSprite;

    /// <summary>
    /// This class never assigns a value, so the NotBuy case uses whatever a derived class sets, or
    /// null if none does.
    /// </summary>
    protected string NotbuyBottomSpriteName
    {
        get;
        set;
    }

    private string DownloadBottomSpriteName = "freedownload";

    private string DownloadedBottomSpriteName = "freeplay";

    /// <summary>
    /// The focused labels. Focus状态时，显示的节点.
    /// </summary>
    public GameObject FocusedLabels;

    /// <summary>
    /// 聚焦状态的 标题Label.
    /// </summary>
    public UILabel FocusedTitleLabel;

    public UILabel FocusedSizeLabel;

    /// <summary>
    /// The high definition flag.
    /// </summary>
    public GameObject HdFlag;

    public GameObject H3DFlag;

    /// <summary>
    /// The pano video flag.
    /// </summary>
    public GameObject PanoVideoFlag;

    /// <summary>
    /// The new flag.
    /// </summary>
    public GameObject NewFlag;

    #region Notbuy

    public GameObject NotBuyObjects;

    public UILabel PriceLabel;

    public UILabel SizeLabel;

    #endregion

    #region Management

    /// <summary>
    /// The checked flag. 选择了该项.
    /// </summary>
    public GameObject CheckedFlag;

    /// <summary>
    /// The unchecked flag.  未选择该项.
    /// </summary>
    public GameObject UncheckedFlag;

    #endregion

    #region Download

    /// <summary>
    /// The download progess.
    /// </summary>
    public UISlider DownloadProgess;

    /// <summary>
    /// The download progress background.
    /// </summary>
    public UISprite DownloadProgressBackground;

    /// <summary>
    /// The download progress foreground.
    /// </summary>
    public UISprite DownloadProgressForeground;

    /// <summary>
    /// The downloading flag.
    /// </summary>
    public GameObject DownloadingFlag;

    /// <summary>
    /// The pause flag.
    /// </summary>
    public GameObject PauseFlag;

    #endregion

    /// <summary>
    /// The cast throws if Data is not a DYItemData; every data-reading member below depends on it.
    /// </summary>
    public DYItemData CurrentData
    {
        get
        {
            return (DYItemData)Data;
        }
    }

    public override void Initialize(int index)
    {
        base.Initialize(index);
        // The title is cleared so the cell shows no old text until SetData fills it.
        HoverTime = 1.5f;
        TitleLabel.text = string.Empty;
    }

    public override void GotFocus()
    {
        base.GotFocus();
        TweenScale.Begin(gameObject, 0.2f, new UnityEngine.Vector3(1.2f, 1.2f, 1f));
        // Only z is changed; x and y are read back so the cell keeps its grid position while it
        // rises.
        UnityEngine.Vector3 postion = gameObject.transform.localPosition;
        TweenPosition.Begin(gameObject, 0.2f, new UnityEngine.Vector3(postion.x, postion.y, -30));
        NormalLabels.SetActive(false);
        FocusedLabels.SetActive(true);
    }
	
	public override void LostFocus()
	{
		base.LostFocus();
        TweenScale.Begin(gameObject, 0.2f, UnityEngine.Vector3.one);
        UnityEngine.Vector3 postion = gameObject.transform.localPosition;
        TweenPosition.Begin(gameObject, 0.2f, new UnityEngine.Vector3(postion.x, postion.y, 0));
        NormalLabels.SetActive(true);
        FocusedLabels.SetActive(false);
	}

    public override void SetData(object data)
    {
        base.SetData(data);
        // This back-reference lets the data object reach the cell that is currently showing it.
        CurrentData.dyTableItem = this;

        InitItemUI();
    }

    /// <summary>
    /// Initializes the item UI.
    /// 初始化TableView的Item.
    /// </summary>
    private void InitItemUI()
    {
        OnlinePicture.SetPictureUrl(CurrentData.res_double_thumbnail);
        // Titles are cut to 16 via StringHelper, and the focused label reuses the cut text so both
        // states match.
        TitleLabel.text = StringHelper.Truncate(CurrentData.res_name, 16);
        FocusedTitleLabel.text = TitleLabel.text;
        // These flags are reset so only the type cases below turn them on. HdFlag is not reset, so
        // an OnlineVideo cell keeps its previous HdFlag state.
        NewFlag.SetActive(false);
        PanoVideoFlag.SetActive(false);
        H3DFlag.SetActive(false);

        SizeLabel.text = "大小:" + CurrentData.res_size_render;
        FocusedSizeLabel.text = "大小:" + CurrentData.res_size_render;

        switch (CurrentData.res_type)
        {
            case DYResourceType.PanoramaVideo:
                // A non-3D panorama video is treated as already downloaded: it gets the freeplay
                // sprite and Downloaded status. A "3D" one shows the H3D flag and leaves its
                // status unchanged.
                string dimension = CurrentData.dyPanoramaVideoItemData.dimension;
                HdFlag.SetActive(false);
                if (dimension.Equals("3D"))
                {
                    H3DFlag.SetActive(true);
                }
                else
                {
                    BottomStatusSprite.spriteName = DownloadedBottomSpriteName;
                    H3DFlag.SetActive(false);
                    CurrentData.dyItemStatus = DYItemStatus.Downloaded;
                }
                PanoVideoFlag.SetActive(true);
                break;

            case DYResourceType.LocalDownloadVideo:
                HdFlag.SetActive(false);
                break;

            case DYResourceType.OnlineVideo:
                break;

        }
    }

    public void CheckDownloadState()
    {
        DYResourceType resourceType = CurrentData.res_type;
        // The checks run in order. A panorama picture is always NotDownloaded, and a non-3D
        // panorama video is always Downloaded. Every other item asks DYManager, so a "3D" panorama
        // video falls through to the manager check.
        if (resourceType == DYResourceType.PanoramaPicture)
        {
            CurrentData.dyItemStatus = DYItemStatus.NotDownloaded;
        }
        else if (resourceType == DYResourceType.PanoramaVideo
        && !CurrentData.dyPanoramaVideoItemData.dimension.Equals("3D"))
        {
            CurrentData.dyItemStatus = DYItemStatus.Downloaded;
        }
        else if (DYManager.GetIns().U2A_CheckDownloadState(CurrentData))
        {
            CurrentData.dyItemStatus = DYItemStatus.Downloaded;
        }
        else
        {
            CurrentData.dyItemStatus = DYItemStatus.NotDownloaded;
        }
        UpdateItemDownloadStateUI();
    }

    /// <summary>
    /// 更新该item对应的下载状态.
    /// </summary>
    /// <param name="downloadData">Download data.</param>
    public void UpdateDownloadingState(DYDownloadData downloadData)
    {
        // Downloaded is final here: later reports are ignored, so completion is reported only on
        // the transition into Downloaded.
        if (CurrentData.dyItemStatus == DYItemStatus.Downloaded)
        {
            //已下载完成
            return;
        }

        CurrentData.DownloadProgress = downloadData.Progress;
        // Paused is tested before completed, so data flagged both paused and completed becomes
        // Pause.
        if (downloadData.IsPaused)
        {
            CurrentData.dyItemStatus = DYItemStatus.Pause;
        }
        else if (downloadData.IsCompleted)
        {
            CurrentData.dyItemStatus = DYItemStatus.Downloaded;
            ReportHelper.ReportDownloadedActive(CurrentData.res_name, CurrentData.album_id,
                Convert.ToString(CurrentData.res_id), CurrentData.res_subscription_type);
        }
        else
        {
            CurrentData.dyItemStatus = DYItemStatus.Downloading;
        }
        UpdateItemDownloadStateUI();
    }

    /// <summary>
    /// 更新UI.
    /// </summary>
    private void UpdateItemDownloadStateUI()
    {
        // The stored progress is applied first, then every widget is hidden; each case re-enables
        // only its own, so moving from Downloading to Downloaded drops the bar and flag.
        DownloadProgess.value = CurrentData.DownloadProgress;
        ShowDownloadProgress(false);
        NotBuyObjects.SetActive(false);
        DownloadingFlag.SetActive(false);
        PauseFlag.SetActive(false);
        switch (CurrentData.dyItemStatus)
        {
            case DYItemStatus.NotBuy:
                NotBuyObjects.SetActive(true);
                BottomStatusSprite.spriteName = NotbuyBottomSpriteName;
                break;

            case DYItemStatus.NotDownloaded:
                // The slider shows 0 for NotDownloaded, but CurrentData.DownloadProgress keeps its
                // stored value.
                DownloadProgess.value = 0;
                BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                break;

            case DYItemStatus.Downloading:
                ShowDownloadProgress(true);
                DownloadingFlag.SetActive(true);
                BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                break;

            case DYItemStatus.Pause:
                ShowDownloadProgress(true);
                PauseFlag.SetActive(true);
                BottomStatusSprite.spriteName = DownloadBottomSpriteName;
                break;

            case DYItemStatus.Downloaded:
                BottomStatusSprite.spriteName = DownloadedBottomSpriteName;
                break;
        }
    }

    /// <summary>
    /// 显示下载进度.
    /// Work around : 进度条SetActive(false)后就不能重新显示了.
    /// 只能通过控制透明度.
    /// </summary>
    /// <param name="show">If set to <c>true</c> show.</param>
    private void ShowDownloadProgress(bool show)
    {
        UnityEngine.Color c = DownloadProgressBackground.color;
        UnityEngine.Color fColor = DownloadProgressForeground.color;
        // Only alpha changes; the red, green and blue values are copied back, so any tint on the
        // bar survives hiding and showing.
        if (show)
        {
            DownloadProgressBackground.color = new UnityEngine.Color(c.r, c.g, c.b, 1);
            DownloadProgressForeground.color = new UnityEngine.Color(fColor.r, fColor.g, fColor.b, 1);
        }
        else
        {
            DownloadProgressBackground.color = new UnityEngine.Color(c.r, c.g, c.b, 0);
            DownloadProgressForeground.color = new UnityEngine.Color(fColor.r, fColor.g, fColor.b, 0);
        }
    }
}
