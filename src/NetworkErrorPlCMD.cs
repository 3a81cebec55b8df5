/*
 * Drives the two-button network error panel of the online 2D panorama player with remote-control
 * keys. OnPanelEnter stores the scene manager and subscribes OK, Back, Left and Right handlers and
 * the remote status event on the PTInputManager singleton, and OnPanelExist removes the same
 * handlers. Left and Right move the selection held in curHightLight, and SetCurHighit mirrors that
 * selection onto the buttons' highlight sprites. OK either restarts the stream at the current
 * resolution and hides the panel, or goes back a scene. The Left, Right and OK handlers return
 * early while PlayerData.HeadControl is true, which leaves input to gaze items.
 */
using UnityEngine;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.QJ.PanoVideo;
using ralrarex.Panorama.QJ.PanoVideo.Pano2DVideo_Online;

public class NetworkErrorPlCMD : MonoBehaviour {

    public UIButton btn_Bakc;

    public UIButton btn_Load;

    Pano2DVideo_OnlineSceneManager manager;

    /// <summary>
    /// Selected button: 0 is the load button and 1 is the back button. Only these two values are
    /// ever assigned, and the value carries over between panel entries.
    /// </summary>
    private int curHightLight = 0;// 0 加载 1 返回

	// Use this for initialization 
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// 设置高亮按钮
    /// </summary>
    /// <param name="b"></param>
    public void SetCurHighit(bool b)
    {
        // false turns off both highlight sprites. true lights only the selected button and clears
        // the other, so at most one is lit. Each button needs a child named Sp_Highlight with a
        // UISprite; otherwise FindChild returns null and the member access throws.
        if (!b)
        {
            btn_Load.gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
            btn_Bakc.gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
        }
        else
        {
            if (curHightLight == 0)
            {
                btn_Load.gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = true;
                btn_Bakc.gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
            }
            else
            {
                btn_Bakc.gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = true;
                btn_Load.gameObject.transform.FindChild("Sp_Highlight").transform.GetComponent<UISprite>().enabled = false;
            }
        }
    }



    /// <summary>
    /// The cast throws InvalidCastException unless the caller passes a
    /// Pano2DVideo_OnlineSceneManager. OKBtnDo depends on the manager stored here.
    /// </summary>
    public void OnPanelEnter(ralrarex.Panorama.QJ.PanoVideo.Base.SceneManagerBase sceneManager)
    {
        manager = (Pano2DVideo_OnlineSceneManager)sceneManager;
        // These handlers go into the shared PTInputManager lists, so OnPanelExist must be called
        // when the panel closes or they keep firing.
        EventDelegate.Add(PTInputManager.Instance.OKBtnDo, new EventDelegate.Callback(OKBtnDo));
        EventDelegate.Add(PTInputManager.Instance.BackBtnDo, new EventDelegate.Callback(BackBtnDo));
        EventDelegate.Add(PTInputManager.Instance.LeftBtnDo, new EventDelegate.Callback(LeftBtnDo));
        EventDelegate.Add(PTInputManager.Instance.RightBtnDo, new EventDelegate.Callback(RightBtnDo));
        PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;
    }

    /// <summary>
    /// The connected flag is ignored. When the player is not in head-control mode, the highlight is
    /// redrawn so the current selection shows for remote use.
    /// </summary>
    private void OnTelvafenCnn(bool connected)
    {
        if (!PlayerData.HeadControl)
        {
            SetCurHighit(true);
        }
    }

    private void RightBtnDo()
    {

        if (PlayerData.HeadControl)
        {
            return;
        }
        // With two buttons, stepping either way toggles the selection: 0 becomes 1 and 1 becomes
        // 0, then the highlight is redrawn. For example, Right with Load selected lights Back.
        if (curHightLight == 0)
        {
            curHightLight = 1;
        }
        else if (curHightLight == 1)
        {
            curHightLight = 0;
        }
        SetCurHighit(true);
    }

    private void LeftBtnDo()
    {

        if (PlayerData.HeadControl)
        {
            return;
        }
        // Same toggle as RightBtnDo, because moving left or right across two buttons always lands
        // on the other one.
        if (curHightLight == 0)
        {
            curHightLight = 1;
        }
        else if (curHightLight == 1)
        {
            curHightLight = 0;
        }
        SetCurHighit(true);
    }

    private void OKBtnDo()
    {
        if (PlayerData.HeadControl)
        {
            return;
        }
        if (curHightLight == 0)
        {
            // The reload runs only when the manager has a parameter object. Otherwise OK on Load
            // does nothing and the panel stays.
            if (manager.m_PanoParameter != null)
            {
                manager.m_VideoPlayerController.Stop();
                // curResolution picks the URL: 0 plays GdPlayUrl, 1 SdPlayUrl, 2 HdPlayUrl, and
                // any other value falls back to SdPlayUrl. NetworkLoadLogic uses the same mapping.
                switch (Pano2DVideo_OnlineSceneManager.curResolution)
                {
                    case 0:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.GdPlayUrl);
                        break;
                    case 1:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.SdPlayUrl);
                        break;
                    case 2:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.HdPlayUrl);
                        break;
                    default:
                        manager.m_CurrentProductCtrl.PlayVideo(manager.m_PanoParameter.SdPlayUrl);
                        break;
                }
                // Playback is stopped before the new URL is requested. The manager then goes back
                // into its load stage, its coroutines are stopped, its tip is reset and the gaze
                // cursor is cleared, all before the error panel is hidden.
                manager.m_IsLoadStage = true;
                manager.StopAllCoroutines();
                manager.InitTip();
                HeadCtr.Instance.UICross.fillAmount = 0f;
                manager.ShowNetworkErrorPanel(false);
            }
        }

        if (curHightLight == 1)
        {
            // Selection 1 leaves the current scene through SceneCtrl.
            SceneCtrl.CreateInstance().Back();
        }
    }

    private void BackBtnDo()
    {
    }

    public void OnPanelExist()
    {
        // Each Remove builds a new Callback for the same instance method. Removal relies on it
        // comparing equal, under delegate equality, to the one added in OnPanelEnter.
        EventDelegate.Remove(PTInputManager.Instance.OKBtnDo, new EventDelegate.Callback(OKBtnDo));
        EventDelegate.Remove(PTInputManager.Instance.BackBtnDo, new EventDelegate.Callback(BackBtnDo));
        EventDelegate.Remove(PTInputManager.Instance.LeftBtnDo, new EventDelegate.Callback(LeftBtnDo));
        EventDelegate.Remove(PTInputManager.Instance.RightBtnDo, new EventDelegate.Callback(RightBtnDo));
        PTInputManager.Instance.TelvafenStatusChanged -= OnTelvafenCnn;
    }

}
