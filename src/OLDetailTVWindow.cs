/*
 * Opens the detail screen. Show stores the detail, activates the object, closes and refills the
 * info card, fills the play panel and episode window, then selects this window and the play panel
 * over the info panel. UpdateShowBack forwards to the episode window to refresh history.
 */
using ralrarex.onlinevideo;

public class OLDetailTVWindow : UIWindow
{
    private OnlineVideoDetail VideoDetail;
    public OLDetailTVInfoPanel InfoPanel;
    public OLDetailTVPlayPanel PlayPanel;
    public OLDetailSetWindow SetWindow;

    public override void OnInit()
    {
        base.OnInit();

    }

    public void Show(OnlineVideoDetail detail)
    {
        VideoDetail = detail;
        gameObject.SetActive(true);
        
        InfoPanel.CloseInfoPanel();
        InfoPanel.UpdatePanelInfo(VideoDetail);
        PlayPanel.UpdatePanelInfo(VideoDetail);
        SetWindow.Show(detail);
        //设置列表选中
        SetSelected(true);
        InfoPanel.SetSelected(false);
        PlayPanel.SetSelected(true);
    }

    public void UpdateShowBack()
    {
        SetWindow.UpdateShowBack();
    }
}
