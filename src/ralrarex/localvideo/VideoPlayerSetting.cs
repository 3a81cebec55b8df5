/*
 * Drives the settings panel of the local video player: it finds its UI widgets under fixed child
 * paths, shows the current settings, and turns panel clicks into calls on the player window,
 * global brightness, view lock and saved preferences. Unity calls Awake, which sets the singleton
 * and subscribes to the subtitle event and the controller connection event; OnDestroy removes
 * both. InitVideoControl must run before any handler that uses the cached labels and sprites.
 * Clicks reach OnToolItemClick, which dispatches on the item type. OnEnable and the connection
 * handler both decide default selection and reapply the saved view lock.
 */
using Valtetor.Services;
using ralrarex.localvideo.services;
using UnityEngine;
using System;
using Valtetor.UI;
using Valtetor.Utils;
using UnityCommonLibs;
using ralrarex.unity.commonlibs.events;

namespace ralrarex.localvideo {
    /// <summary>
    /// Settings window; most state lives in the player window, PlayerData, PlayerPrefs and
    /// GlobalService, and this class mirrors it in sprite names and label colours.
    /// </summary>
    public class VideoPlayerSetting : WinBase {

        /// <summary>
        /// Player window that every setting change is pushed to; it must be assigned before any
        /// click or enable handler runs.
        /// </summary>
        public VideoPlayerWindow m_pVideoPlayer;
        public bool m_bIs3DMode = false;
        public FontSize m_eFontSize;
        public int m_nLight;
        public bool m_bLocked = false;
        public TheaterModeType m_Theatre;

        /// <summary>
        /// 主题模式
        /// </summary>
        private const string SCENE_TYPE = "VideoSetting_SceneType";
        /// <summary>
        /// 右侧播放模式
        /// </summary>
        private const string PLAY_MODE = "VideoSetting_PlayMode";
        /// <summary>
        /// 旋转模式
        /// </summary>
        private const string SREEN_ROTATION = "VideoSetting_ScreenRotation";
        /// <summary>
        /// 字体大小
        /// </summary>
        private const string FONT_SIZE = "VideoSetting_FontSize";
        /// <summary>
        /// 画面亮度
        /// </summary>
        private const string PLAY_BRIGHTNESS = "VideoSetting_Brightness";

        public enum FontSize {
            Size_Big,
            Size_Mid,
            Size_Small
        }

        /// <summary>
        /// Brightness is a step count from 0 to 10, and the label shows it divided by 10 as a
        /// percentage.
        /// </summary>
        public const int MAX_BRIGHTNESS = 10;
        public const int MIN_BRIGHTNESS = 0;
        SampleBtn Button_Theatre;
        UISprite Button_Theatre_Bg;
        UISprite Button_Theatre_Focus;
        UISprite Button_Mode_Bg;
        UISprite Button_Mode_Focus;
        GameObject D3Obj;
        private UILabel subtitleText;
        UILabel Font_Big;
        UILabel Font_Mid;
        UILabel Font_Small;
        UILabel Label_Brightness;

        UISprite Checkbox_Lock_Bg;
        UISprite Checkbox_Lock_Focus;
        UISprite Checkbox_Unlock_Bg;
        UISprite Checkbox_Unlock_Focus;

        /// <summary>
        /// Set in Awake, so it is null until the first instance wakes and then points at the most
        /// recently woken instance.
        /// </summary>
        private static VideoPlayerSetting _instance;

        public bool IsLocked {
            get {
                return isLocked;
            }
            set {
                isLocked = value;
            }
        }

        public static VideoPlayerSetting Instance {
            get {
                return _instance;
            }
        }

        private bool isLocked;

        public UILabel FontHard;
        public UILabel FontSoft;
        public UILabel FontHardPlus;

        AndroidJavaObject m_pUnityActivity = null;

        private ISubject subOnSetSubTitle;
        private bool _IsSoftPlayer = false;

        private int subCurrentIndex;

        public int SubCurrentIndex {
            get {
                return subCurrentIndex;
            }

            set {
                subCurrentIndex = value;
            }
        }

        /// <summary>
        /// Colour for labels that are not the current choice; the chosen label is painted white
        /// instead.
        /// </summary>
        Color32 FONT_COLOR = new Color32(37, 139, 224, 255);

        public SampleBtn closeBtn;
        /// <summary>
        /// Invoked by both the Close item and the back button to leave the menu; a null callback is
        /// skipped.
        /// </summary>
        public System.Action OnMenuCallback;

        void Awake() {
            _instance = this;
            m_Theatre = TheaterModeType.Forest;
            m_bIs3DMode = false;
            m_eFontSize = FontSize.Size_Mid;

            // The handle is kept so OnDestroy can detach it; without that, subtitle events would
            // still reach a destroyed window.
            subOnSetSubTitle = EventManager.Instance.Attach("OnSetSubTitle", OnSetSubTitle);
            PTInputManager.Instance.TelvafenStatusChanged += OnTelvafenCnn;
        }

        void Start() {
            Init();
            // The theatre button is only preselected while a controller is connected over
            // Bluetooth; without one it stays unselected.
            IsSelected = true;

            if (!PTInputManager.isConnectBlueTooth && Button_Theatre != null) {
                Button_Theatre.IsSelected = false;
            }
            else if (Button_Theatre != null) {
                Button_Theatre.IsSelected = true;
            }
        }

        /// <summary>
        /// Cleared when the subtitle window is opened, so the next OnEnable keeps the current
        /// selection instead of jumping back to the default item.
        /// </summary>
        private bool _IsSelectDefault = true;

        void OnEnable() {

            // With no Bluetooth controller the default selection is always applied, whatever the
            // subtitle flow left in the flag.
            if(!PTInputManager.isConnectBlueTooth) {
                _IsSelectDefault = true;
            }
            if(_IsSelectDefault) {
                IsSelected = true;
                SelectDefault();
            }
            // Without a controller the centre cursor must stay visible so the gaze pointer can be
            // used, and OnDisable allows hiding it again.
            if (!PTInputManager.isConnectBlueTooth) {
                CenterCross.Instance.EnableHide = false;
                CenterCross.Instance.Show(true);
            }

            if (!PTInputManager.isConnectBlueTooth && Button_Theatre != null) {
                Button_Theatre.IsSelected = false;
            }
            else if (Button_Theatre != null && _IsSelectDefault) {
                Button_Theatre.IsSelected = true;
            }

            UpdateViewButton();
            // The saved view lock is applied to the scene again on every enable, but not while
            // head control is active.
            bool bHeadCtrlView = PlayerData.GetViewLock();
            if (!PlayerData.HeadControl) {
                SceneInitializer.Instance.SetViewLock(bHeadCtrlView, false);
            }

            UpdateDecodeFont();

            // Reset after use, so only the enable that directly follows a subtitle click skips the
            // default selection.
            _IsSelectDefault = true;
        }

        void OnDisable() {
            CenterCross.Instance.EnableHide = true;
        }


        void InitActivity() {
            AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_pUnityActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }

        void OnToolItemSelect(WinBase operatableItem, bool isSelect) {
            // Every item reporting through these callbacks is assumed to be a
            // LocalVideoSettingTool; another WinBase here would make the cast throw.
            LocalVideoSettingTool item = (LocalVideoSettingTool)operatableItem;
            LocalVideoSettingToolItemType type = item.ItemType;
            // Only the subtitle button changes colour on focus: white while selected, the normal
            // blue otherwise.
            if (type == LocalVideoSettingToolItemType.PlaySubtitle) {
                if (isSelect) {
                    subtitleText.color = Color.white;
                }
                else {
                    subtitleText.color = FONT_COLOR;
                }
            }
        }

        void OnToolItemClick(WinBase operatableItem) {
            LocalVideoSettingTool item = (LocalVideoSettingTool)operatableItem;
            DebugHelper.Log("OnItemSelected" + item.ItemType.ToString());
            switch (item.ItemType) {
                case LocalVideoSettingToolItemType.Close:
                    if (OnMenuCallback != null) {
                        OnMenuCallback();
                    }
                    break;
                case LocalVideoSettingToolItemType.Theatre:
                    if (GetCanTheatreClick()) {
                        PlayTheatre();
                    }
                    break;
                case LocalVideoSettingToolItemType.PlayMode:
                    PlayMode();
                    break;
                case LocalVideoSettingToolItemType.Rotation:
                    PlayRotation();
                    break;
                case LocalVideoSettingToolItemType.PlaySubtitle:
                    PlaySubtitle();
                    break;
                case LocalVideoSettingToolItemType.PlaySmall:
                    PlaySmall();
                    break;
                case LocalVideoSettingToolItemType.PlayMiddle:
                    PlayMiddle();
                    break;
                case LocalVideoSettingToolItemType.PlayBig:
                    PlayBig();
                    break;
                case LocalVideoSettingToolItemType.PlaySub:
                    PlaySub();
                    break;
                case LocalVideoSettingToolItemType.PlayAdd:
                    PlayAdd();
                    break;
                // Lock and unlock also set canChange on the player, and PlayTheatre refuses to run
                // while it is false.
                case LocalVideoSettingToolItemType.PlayLock:
                    PlayLock();
                    m_pVideoPlayer.canChange = false;
                    break;
                case LocalVideoSettingToolItemType.PlayUnLock:
                    PlayUnlock();
                    m_pVideoPlayer.canChange = true;
                    break;
                // The three decoder items share one path; the item type itself tells the player
                // which decoder to restart with.
                case LocalVideoSettingToolItemType.PlayHard:
                case LocalVideoSettingToolItemType.PlaySoft:
                case LocalVideoSettingToolItemType.PlayHardPlus:
                    PlayDecode(item.ItemType);
                    break;
            }
        }

        /// <summary>
        /// Must run before this panel is used: it registers the click and select handlers and
        /// caches every widget by its path under content, so renaming a child object in the prefab
        /// breaks the matching Find call.
        /// </summary>
        public void InitVideoControl() {

            SetOnSelectCallback(OnToolItemSelect);
            SetOnClickCallback(OnToolItemClick);

            _IsSelectDefault = true;

            InitActivity();

           	Button_Theatre = transform.Find("content/left/Button_Theatre").gameObject.GetComponent<SampleBtn>();
            Button_Theatre_Bg = transform.Find("content/left/Button_Theatre/Bg").gameObject.GetComponent<UISprite>();
            Button_Theatre_Focus = transform.Find("content/left/Button_Theatre/Focus").gameObject.GetComponent<UISprite>();
            Button_Theatre.IsSelected = true;
            Button_Theatre.SetFocus(true);

            Button_Mode_Bg = transform.Find("content/left/Button_Mode/Bg").gameObject.GetComponent<UISprite>();
            Button_Mode_Focus = transform.Find("content/left/Button_Mode/Focus").gameObject.GetComponent<UISprite>();

            D3Obj = transform.Find("content/right/3d").gameObject;

            subtitleText = transform.Find("content/right/3d/Subtitle/Button_Subtitle/Label").gameObject.GetComponent<UILabel>();
            // Shown until an OnSetSubTitle event supplies the name of the chosen track.
            subtitleText.text = "无字幕";
            Font_Mid = transform.Find("content/right/3d/font/Checkbox_Middle/Label").gameObject.GetComponent<UILabel>();
            Font_Big = transform.Find("content/right/3d/font/Checkbox_Big/Label").gameObject.GetComponent<UILabel>();
            Font_Small = transform.Find("content/right/3d/font/Checkbox_Small/Label").gameObject.GetComponent<UILabel>();
            Label_Brightness = transform.Find("content/right/Brightness/Label_Brightness").gameObject.GetComponent<UILabel>();

            Checkbox_Lock_Bg = transform.Find("content/right/view/Checkbox_Lock/Bg").gameObject.GetComponent<UISprite>();
            Checkbox_Lock_Focus = transform.Find("content/right/view/Checkbox_Lock/Focus").gameObject.GetComponent<UISprite>();
            Checkbox_Unlock_Bg = transform.Find("content/right/view/Checkbox_Unlock/Bg").gameObject.GetComponent<UISprite>();
            Checkbox_Unlock_Focus = transform.Find("content/right/view/Checkbox_Unlock/Focus").gameObject.GetComponent<UISprite>();

            // View buttons are refreshed here only when the view is locked, and the scene lock is
            // skipped under head control.
            bool bLockView = PlayerData.GetViewLock();
            if (bLockView) {
                UpdateViewButton();
                if (!PlayerData.HeadControl) {
                    SceneInitializer.Instance.SetViewLock(bLockView, false);
                }
            }

            // The theatre mode is taken from LocalVideoJumpLogic, so the panel opens showing the
            // scene already in use.
            m_Theatre = LocalVideoJumpLogic.TheaterMode;
            UpdateTheatreButton();

            // The saved integer is cast straight to FontSize, with 0, 1 and 2 matching Big, Mid
            // and Small in declaration order; with no saved key the Mid set in Awake is kept.
            if (PlayerPrefs.HasKey(FONT_SIZE)) {
                m_eFontSize = (FontSize)PlayerPrefs.GetInt(FONT_SIZE);
            }
            UpdateFontSize();

            // The label shows brightness over 10 as a percentage with no decimals; a level of 7
            // gives 0.7, shown as 70%.
            Services.GlobalService.InitPlayerBrightness();
            //获取亮度
            int brightness = Services.GlobalService.GetBrightness();
            Services.GlobalService.SetBrightness(brightness);
            Label_Brightness.text = string.Format("{0:p0}", (float)brightness / 10);

            if (!PTInputManager.isConnectBlueTooth && Button_Theatre != null) {
                Button_Theatre.IsSelected = false;
            }
        }

        /// <summary>
        /// Runs on controller connect and disconnect. On disconnect the panel is deselected and the
        /// centre cursor shown, unless the view is locked, in which case the panel stays selected.
        /// On connect the theatre button and default item are selected again.
        /// </summary>
        private void OnTelvafenCnn(bool connected) {
            if (!connected) {
                IsSelected = false;
                if (gameObject.activeSelf) {
                    if (!isLocked) {
                        CenterCross.Instance.EnableHide = false;
                        CenterCross.Instance.Show(true);
                    }
                    else {
                        IsSelected = true;
                    }
                }
            }
            else {
                Button_Theatre.IsSelected = true;
                IsSelected = true;
                SelectDefault();
            }
            UpdateViewButton();
            bool bHeadCtrlView = PlayerData.GetViewLock();
            if (!PlayerData.HeadControl) {
                SceneInitializer.Instance.SetViewLock(bHeadCtrlView, false);
            }
        }

        /// <summary>
        /// Theatre clicks are dropped while the player is animating the background; PlayTheatre
        /// checks this again and also checks canChange.
        /// </summary>
        private bool GetCanTheatreClick() {
            return !m_pVideoPlayer.IsAnimatingBackground;
        }

        void OnDestroy() {
            if (subOnSetSubTitle != null) {
                subOnSetSubTitle.Deatch();
            }
            if (PTInputManager.Instance != null) {
                PTInputManager.Instance.TelvafenStatusChanged -= OnTelvafenCnn;
            }
        }

        /// <summary>
        /// Expects the subtitle name at index 1 and the track index at index 2, as text that
        /// int.Parse accepts; an empty array or a null first element returns with nothing changed.
        /// </summary>
        void OnSetSubTitle(params object[] param) {
            if (param.Length <= 0 || param[0] == null) {
                return;
            }
            string title = param[1].ToString();
           
            subtitleText.text = title;
            Util.LabelWarp(subtitleText);
            SubCurrentIndex = int.Parse(param[2].ToString());
        }

        /// <summary>
        /// Saves the current size and repaints all three labels, so only the chosen size is white;
        /// this runs for every font change and on init.
        /// </summary>
        void UpdateFontSize() {
            PlayerPrefs.SetInt(FONT_SIZE, (int)m_eFontSize);

            Font_Small.color = FONT_COLOR;
            Font_Mid.color = FONT_COLOR;
            Font_Big.color = FONT_COLOR;

            switch (m_eFontSize) {
                case FontSize.Size_Big:
                    Font_Big.color = Color.white;
                    break;
                case FontSize.Size_Mid:
                    Font_Mid.color = Color.white;
                    break;
                case FontSize.Size_Small:
                    Font_Small.color = Color.white;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Steps to the next theatre mode, and a step past Forest wraps to Theater, so a click on
        /// Forest gives Theater. The new mode is stored in LocalVideoJumpLogic before the player is
        /// told, so the player reads the new value.
        /// </summary>
        void PlayTheatre() {
            if (m_pVideoPlayer.IsAnimatingBackground || !m_pVideoPlayer.canChange) {
                return;
            }

            m_Theatre++;
            if (m_Theatre > TheaterModeType.Forest) {
                m_Theatre = TheaterModeType.Theater;
            }

            UpdateTheatreButton();

            LocalVideoJumpLogic.TheaterMode = m_Theatre;
            m_pVideoPlayer.OnTheaterModeChange();
        }

        void UpdateTheatreButton() {
            if (m_Theatre == TheaterModeType.None) {
                Button_Theatre_Bg.spriteName = "NormScene";
                Button_Theatre_Focus.spriteName = "NormSceneFocus";
            }
            else if (m_Theatre == TheaterModeType.Theater) {
                Button_Theatre_Bg.spriteName = "Theatre";
                Button_Theatre_Focus.spriteName = "TheatreFocus";
            }
            else if (m_Theatre == TheaterModeType.Forest) {
                Button_Theatre_Bg.spriteName = "Forest";
                Button_Theatre_Focus.spriteName = "ForestFocus";
            }
        }

        /// <summary>
        /// Toggles only when the requested mode differs, so passing the current mode changes
        /// nothing and calls nothing on the player.
        /// </summary>
        public void SetPlayMode(bool is3DMode) {
            if (m_bIs3DMode == is3DMode) {
                return;
            }
            PlayMode();
        }

        void UpdatePlayModeButton() {
            if (m_bIs3DMode) {
                Button_Mode_Bg.spriteName = "3D";
                Button_Mode_Focus.spriteName = "3dFocus";
            }
            else {
                Button_Mode_Bg.spriteName = "2d";
                Button_Mode_Focus.spriteName = "2dFocus";
            }
        }

        /// <summary>
        /// Flips the flag, then sends the new value to the player and redraws the 2D/3D button.
        /// </summary>
        void PlayMode() {
            m_bIs3DMode = !m_bIs3DMode;
            m_pVideoPlayer.SetPlayMode(m_bIs3DMode);
            UpdatePlayModeButton();
        }

        void PlayRotation() {
            m_pVideoPlayer.TrunVideoScreen();
        }

        /// <summary>
        /// Opens the subtitle window only if it reports it can show, and then keeps the current
        /// selection when this panel is enabled again.
        /// </summary>
        void PlaySubtitle() {
            if (!subTitleWin.Instance.CanShow()) {
                return;
            }

            subTitleWin.Instance.Visiable = true;

            _IsSelectDefault = false;
        }

        /// <summary>
        /// Each size click sends its index on NotifyFontChange: 0 small, 1 middle, 2 big.
        /// </summary>
        void PlayMiddle() {
            m_eFontSize = FontSize.Size_Mid;
            PlayerPrefs.SetInt(FONT_SIZE, (int)m_eFontSize);
            EventManager.Instance.Notify("NotifyFontChange", 1);
            UpdateFontSize();
        }

        void PlayBig() {
            m_eFontSize = FontSize.Size_Big;
            UpdateFontSize();
            PlayerPrefs.SetInt(FONT_SIZE, (int)m_eFontSize);
            EventManager.Instance.Notify("NotifyFontChange", 2);
        }

        void PlaySmall() {
            m_eFontSize = FontSize.Size_Small;
            UpdateFontSize();
            PlayerPrefs.SetInt(FONT_SIZE, (int)m_eFontSize);
            EventManager.Instance.Notify("NotifyFontChange", 0);
        }

        void PlaySub() {
            ChangeBrightness(-1);
        }

        void PlayAdd() {
            ChangeBrightness(1);
        }

        /// <summary>
        /// Returns early while the checkbox sprites are not yet cached, which lets OnEnable and the
        /// connection handler run before InitVideoControl.
        /// </summary>
        void UpdateViewButton() {
            if (Checkbox_Lock_Bg == null) {
                return;
            }

            if (PlayerData.GetViewLock()) {
                Checkbox_Lock_Bg.spriteName = "lock01";
                Checkbox_Unlock_Bg.spriteName = "unlock03";
            }
            else {
                Checkbox_Lock_Bg.spriteName = "lock03";
                Checkbox_Unlock_Bg.spriteName = "unlock01";
            }
        }

        /// <summary>
        /// The background turns black and IsLocked is set even under head control, but then the
        /// method returns before the scene lock and saved flag are changed.
        /// </summary>
        void PlayLock() {
            m_pVideoPlayer.BackgroundRenderer.material.color = Color.black;
            Debug.LogWarning("PlayLock", null);
            IsLocked = true;

            if (PlayerData.HeadControl) {
                Debug.LogWarning("head ctrl", null);
                return;
            }

            SceneInitializer.Instance.SetViewLock(true, false);
            PlayerData.SetViewLock(true);
            UpdateViewButton();
        }

        /// <summary>
        /// The background goes back to white only while a theatre scene is in use. Unlock is always
        /// applied to the scene and saved, with no head control check.
        /// </summary>
        void PlayUnlock() {
            if(LocalVideoJumpLogic.TheaterMode != TheaterModeType.None) {
                m_pVideoPlayer.BackgroundRenderer.material.color = Color.white;
            }
            
            Debug.LogWarning("PlayUnlock", null);
            IsLocked = false;
            SceneInitializer.Instance.SetViewLock(false, true);
            PlayerData.SetViewLock(false);
            UpdateViewButton();
        }

        /// <summary>
        /// changeDecode is set before RestartPlay so the player can know the restart is a decoder
        /// change.
        /// </summary>
        void PlayDecode(LocalVideoSettingToolItemType type) {
            m_pVideoPlayer.changeDecode = true;
            m_pVideoPlayer.RestartPlay(type);
        }

        /// <summary>
        /// Resets all three decoder labels, then highlights the one matching the controller's
        /// decode type: 0 soft, 1 hard, 3 hard-plus. Any other value, or no media controller,
        /// leaves none highlighted.
        /// </summary>
        public void UpdateDecodeFont() {
            FontHard.color = FONT_COLOR;
            FontSoft.color = FONT_COLOR;
            FontHardPlus.color = FONT_COLOR;

            if (m_pVideoPlayer._MediaController == null) {
                return;
            }

            //添加硬解类型的标识（类型2是屏蔽类型）
            switch (m_pVideoPlayer._MediaController.GetDecodeType()) {
                case 0:
                    FontSoft.color = Color.white;
                    break;
                case 1:
                    FontHard.color = Color.white;
                    break;
                case 3:
                    FontHardPlus.color = Color.white;
                    break;
            }
        }

        /// <summary>
        /// Adds nInc to the stored level and clamps the result to 0..10; at 10, PlayAdd gives 11,
        /// clamped to 10, shown as 100%. The label is built from the value read back after
        /// SetBrightness, not the computed one.
        /// </summary>
        private void ChangeBrightness(int nInc) {
            //获取亮度
            int brightness = Services.GlobalService.GetBrightness();

            brightness += nInc;
            if (brightness > MAX_BRIGHTNESS) {
                brightness = MAX_BRIGHTNESS;
            }
            if (brightness < 0) {
                brightness = 0;
            }

            Services.GlobalService.SetBrightness(brightness);

            brightness = Services.GlobalService.GetBrightness();
            Label_Brightness.text = string.Format("{0:p0}", (float)brightness / 10);
            Debug.LogWarning("brightness" + brightness.ToString() + " Label_Brightness.text " + Label_Brightness.text, null);
        }

        /// <summary>
        /// Leaves the menu the same way as the Close item and returns true whether or not a
        /// callback is set.
        /// </summary>
        public override bool OnBackButtonClick() {
            if (OnMenuCallback != null) {
                OnMenuCallback();
            }
            return true;
        }
    }
}
