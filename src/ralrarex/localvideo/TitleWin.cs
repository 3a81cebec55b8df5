/*
 * Title bar of the local video scene. It maps its tool buttons (back, local list, fly screen,
 * commit/help, settings, file and folder view) to LocalVideo window changes and handles the back
 * key. Start does nothing for outside launches (fly, outside local, streaming), so only list
 * launches get click handling and selection. The folder-or-file view mode is kept on the Android
 * activity: Start reads it, the File and Folder buttons write it, and _IsFolder mirrors it. A
 * PlayerPrefs flag records the first opening of help and sets the commit button's sprites.
 */
using System.Collections;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class TitleWin : WinBase
    {
        /// <summary>
        /// Reads as 1 until the Commit button is first pressed and stores 0; GetInt's default of 1
        /// covers a missing key.
        /// </summary>
        private const string FIRST_RUN = "First_Run_Local_Video1000";
        public GameObject quitMessage;

        public SampleMenu _SettingWin;

        public WinBase _Foler;

        public WinBase _File;

        public WinBase _BackWin;

        public WinBase _LocalWin;

        public SampleBtn _CommitBtn;

        public GameObject FirstCommit;

        /// <summary>
        /// Local copy of the activity's view mode: true means folder view and false means the file
        /// list.
        /// </summary>
        private bool _IsFolder;

        public UILabel localLabel;

        public UILabel flyLabel;

        public Color origColor;

        public Color selectColor;

        private void Start()
        {
            // Outside launches return before any setup, so ClickItem and OnSelectItem are never
            // wired and the bar is not selected.
            if (LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideFly || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.OutSideLocal || LocalVideoJumpLogic.VideoPlayType == VideoPlayType.StreamingMedia)
            {
                return;
            }

            OnItemClicked = ClickItem;
            Init();
            SetOnSelectCallback(OnSelectItem);
            _IsFolder = true;
            // Folder view stays the default unless the window is the local list, in which case the
            // activity's stored mode is read.
            if (LocalVideo.Instance.WinType == LocalVideo.WINDOW_TYPE.local_list)
            {
                // The using blocks dispose the JNI wrappers, which releases their Java references
                // after the call.
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        Debug.LogWarning("isLocalVideoViewMode");
                        _IsFolder = currentActivity.CallStatic<bool>("isLocalVideoViewMode", new object[0]);
                    }
                }

                Debug.LogWarning("_IsFolder" + _IsFolder);
                // Exactly one of the two view buttons is marked selected, matching the mode read
                // above.
                if (_IsFolder)
                {
                    _Foler.IsSelected = true;
                    _File.IsSelected = false;
                }
                else
                {
                    _Foler.IsSelected = false;
                    _File.IsSelected = true;
                }
            }

            if (_CommitBtn != null)
            {
                // Example: on a first run the default 1 shows FirstCommit; after Commit has stored
                // 0, the alternate sprites are used and FirstCommit stays hidden.
                int firstRun = PlayerPrefs.GetInt(FIRST_RUN, 1);
                if (firstRun != 1)
                {
                    _CommitBtn.m_Bg.GetComponent<UISprite>().spriteName = "commitno1";
                    _CommitBtn.m_Focus.GetComponent<UISprite>().spriteName = "commitno2";
                    FirstCommit.SetActive(false);
                }
                else
                {
                    FirstCommit.SetActive(true);
                }
            }

            // Runs the local button's OK action, then gives the title bar selection.
            _LocalWin.OnOkButtonClick();
            IsSelected = true;
        }

        public void SetSelectWin(LocalVideoToolItem.LocalVideoToolItemType type)
        {
            _LocalWin.OnOkButtonClick();
        }

        private void OnEnable()
        {
        }

        public override bool OnBackButtonClick()
        {
            // Back from help returns to the list. Otherwise, a list launch (Type "0") needs two
            // presses: the first shows quitMessage and schedules it to hide after 3.5 s, and a
            // second press while it is still visible quits the app. Any other Type loads the
            // launcher scene instead.
            if (LocalVideo.Instance.WinType == LocalVideo.WINDOW_TYPE.local_help)
            {
                LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.local_list;
            }
            else
            {
                DebugHelper.Log("LocalVideoJumpLogic.Type=" + LocalVideoJumpLogic.Type);
                if (LocalVideoJumpLogic.Type.Equals("0"))
                {
                    if (quitMessage.activeSelf)
                    {
                        quitMessage.SetActive(false);
                        Services.GlobalService.Quit();
                        LocalVideoJumpLogic.Type = string.Empty;
                    }
                    else
                    {
                        quitMessage.SetActive(true);
                        StartCoroutine(DelayHideQuitMessage());
                    }

                    DebugHelper.Log("quitMessage=" + quitMessage);
                }
                else
                {
                    SceneManager.Instance.LoadLevel("launcher");
                }
            }

            return true;
        }

        private IEnumerator DelayHideQuitMessage()
        {
            yield return new WaitForSeconds(3.5f);
            quitMessage.SetActive(false);
        }

        /// <summary>
        /// Expects winItem to be a LocalVideoToolItem, because its ItemType drives both checks
        /// below.
        /// </summary>
        private void OnSelectItem(WinBase winItem, bool isShow)
        {
            LocalVideoToolItem toolItem = winItem as LocalVideoToolItem;
            if (_SettingWin == null)
            {
                return;
            }

            // Without a controller, selecting any button other than Settings, Folder or File
            // clears the settings menu highlight.
            if (!PTInputManager.isConnectBlueTooth && toolItem.ItemType != LocalVideoToolItem.LocalVideoToolItemType.Setting && toolItem.ItemType != LocalVideoToolItem.LocalVideoToolItemType.Folder && toolItem.ItemType != LocalVideoToolItem.LocalVideoToolItemType.File)
            {
                _SettingWin.OnItemClick();
            }

            // Opening Settings marks Folder or File as selected again from _IsFolder, so the
            // submenu reflects the current mode.
            if (isShow && toolItem.ItemType == LocalVideoToolItem.LocalVideoToolItemType.Setting)
            {
                if (_IsFolder)
                {
                    _Foler.IsSelected = true;
                    _File.IsSelected = false;
                }
                else
                {
                    _Foler.IsSelected = false;
                    _File.IsSelected = true;
                }
            }
        }

        public void OnBackClick()
        {
            // Shared by the Back button and LocalVideoPageManager's back: from help it returns to
            // the list, and otherwise it asks LocalList to go back.
            if (LocalVideo.Instance.WinType == LocalVideo.WINDOW_TYPE.local_help)
            {
                LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.local_list;
            }
            else
            {
                LocalList.Instance.OnBackBtn(true);
            }
        }

        private void ClickItem(WinBase winItem)
        {
            LocalVideoToolItem localVideoToolItem = (LocalVideoToolItem)winItem;
            Debug.LogWarning("OnClickItem" + localVideoToolItem.ItemType);
            switch (localVideoToolItem.ItemType)
            {
                case LocalVideoToolItem.LocalVideoToolItemType.Back:
                    OnBackClick();
                    break;
                case LocalVideoToolItem.LocalVideoToolItemType.LocalVideo:
                    LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.local_list;
                    break;
                case LocalVideoToolItem.LocalVideoToolItemType.FlyScreen:
                    LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.fly_screen;
                    break;
                case LocalVideoToolItem.LocalVideoToolItemType.Commit:
                    {
                        // The first press stores 0 and switches to the alternate commit sprites;
                        // every press then opens help.
                        int firstRun = PlayerPrefs.GetInt(FIRST_RUN, 1);
                        if (firstRun == 1)
                        {
                            PlayerPrefs.SetInt(FIRST_RUN, 0);
                            _CommitBtn.m_Bg.GetComponent<UISprite>().spriteName = "commitno1";
                            _CommitBtn.m_Focus.GetComponent<UISprite>().spriteName = "commitno2";
                            FirstCommit.SetActive(false);
                        }

                        LocalVideo.Instance.WinType = LocalVideo.WINDOW_TYPE.local_help;
                        break;
                    }
                // File and Folder first clear the settings highlight. Choosing the mode that is
                // already active returns without calling Java; otherwise _IsFolder flips and the
                // new mode is saved on the activity. Example: in folder view, File sets _IsFolder
                // to false and sends false.
                case LocalVideoToolItem.LocalVideoToolItemType.File:
                    _SettingWin.OnItemClick();
                    if (!_IsFolder)
                    {
                        return;
                    }

                    _IsFolder = !_IsFolder;
                    using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            Debug.LogWarning("setLocalVideoViewMode false");
                            currentActivity.CallStatic("setLocalVideoViewMode", false);
                        }
                    }

                    break;
                // Mirror of File: it acts only when leaving file view, and then sends true.
                case LocalVideoToolItem.LocalVideoToolItemType.Folder:
                    _SettingWin.OnItemClick();
                    if (_IsFolder)
                    {
                        return;
                    }

                    _IsFolder = !_IsFolder;
                    using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                    {
                        using (AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                        {
                            Debug.LogWarning("setLocalVideoViewMode true");
                            currentActivity.CallStatic("setLocalVideoViewMode", true);
                        }
                    }

                    break;
            }
        }
    }
}
