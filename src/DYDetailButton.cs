/*
 * Detail-screen button whose label, sprite names and download slider follow an item's
 * DYItemStatus. UpdateButtonUI maps each status to its text and sprites, and
 * UpdateDownloadProgress feeds the slider value while a download runs.
 */
using System;
using LitJson;

/// <summary>
/// 详情界面的按钮.
/// </summary>
public class DYDetailButton : OperatableButton
{
	public UILabel Label;

	public UISprite BackgroundSprite;

	public UISprite FocusSprite;

    public UISlider DownloadSlider;

	void Awake()
	{
		// These flags are set in Awake, so they hold before the button is first focused or
		// selected.
		ReSelectable = true;
		EnableAnimation = false;
	}

	public void UpdateButtonUI(DYItemStatus status)
	{
        // Clickable is restored on every status update. A status with no case below keeps its
        // previous label and sprites.
        Clickable = true;

		switch (status)
		{
			case DYItemStatus.NotBuy:
				Label.text = "购 买";
				BackgroundSprite.spriteName = "Play_Focus";
				FocusSprite.spriteName = "Play";
                // The slider is shown only for Downloading and Pause, the two states in which
                // progress is meaningful.
                DownloadSlider.gameObject.SetActive(false);
				break;

			case DYItemStatus.NotDownloaded:
				Label.text = "下 载";
				BackgroundSprite.spriteName = "Download_Focus";
				FocusSprite.spriteName = "Download";
				DownloadSlider.gameObject.SetActive(false);
				break;

			case DYItemStatus.Downloading:
				Label.text = "暂 停";
				BackgroundSprite.spriteName = "Download_Focus";
				FocusSprite.spriteName = "Download";
                DownloadSlider.gameObject.SetActive(true);
				break;

			case DYItemStatus.Pause:
				Label.text = "继 续";
				BackgroundSprite.spriteName = "Download_Focus";
				FocusSprite.spriteName = "Download";
                DownloadSlider.gameObject.SetActive(true);
				break;

			case DYItemStatus.Downloaded:
				Label.text = "播 放";
				BackgroundSprite.spriteName = "Play_Focus";
				FocusSprite.spriteName = "Play";
                DownloadSlider.gameObject.SetActive(false);
				break;
		}
	}

    /// <summary>
    /// 更新下载进度.
    /// </summary>
    /// <param name="progress">Progress.</param>
    public void UpdateDownloadProgress(float progress)
    {
        // This guards against an unassigned slider, which UpdateButtonUI does not check before
        // calling SetActive on it.
        if (null == DownloadSlider)
        {
            return;
        }
        DownloadSlider.value = progress;
    }
}
