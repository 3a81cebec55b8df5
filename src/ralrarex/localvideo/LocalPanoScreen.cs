/*
 * Shows the panoramic video sphere and a bottom control panel under it. The sphere is either one
 * 2D sphere or a pair of left and right eye spheres for 3D. Awake stores the panel's starting
 * pose, works out the fade angles and hooks the panel's focus and selection events to handlers
 * here. Each frame, Update shows the panel only while a screen is up (ShowScreen sets the flag,
 * HideScreen clears it), head control is on, and the head is pitched into the 35–47 degree band.
 * Selecting the panel item with Id 0 runs ShowControlPanelCallback, and any other Id runs
 * QuitCallback; both are assigned by other code.
 */
using System;
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoScreen : MonoBehaviour
    {
        const float BottomPanelStartAngle = 35f;
        const float BottomPanelEndAngle = 47f;
        /// <summary>
        /// The share of the band at each edge where the panel fades. The band is 12 degrees wide,
        /// so each fade zone is 12 * 0.2 = 2.4 degrees.
        /// </summary>
        const float TransparentRatio = 0.2f;

        private static LocalPanoScreen _instance;
        /// <summary>
        /// Returns the instance cached by Awake. Before that, or after OnDestroy, it searches the
        /// scene on every call without caching the result, and gives null if no LocalPanoScreen
        /// exists.
        /// </summary>
        public static LocalPanoScreen Instance
        {
            get
            {
                if (_instance == null)
                {
                    return FindObjectOfType<LocalPanoScreen>();
                }
                return _instance;
            }
        }

        private AlroliaVRHead _vrHead;
        private Vector3 _bottomPanelDefaultPosition;
        private Quaternion _bottomPanelDefaultRotation;
        private bool _isShowingScreen = false;
        private float _topTransparentAngle;
        private float _bottomTransparentAngle;

        public BFScreenSphereInside TwoDScreen;
        public BFScreenSphereInside ThreeDLeftScreen;
        public BFScreenSphereInside ThreeDRightScreen;
        public OperatablePanel BottomPanel;
        public OperatableButton ControlPanelSwitchButton;
        public SpriteRenderer ControlPanelSwitchButtonSprite;
        public SpriteRenderer ControlPanelSwitchButtonFocusSprite;
        public SpriteRenderer QuitButtonSprite;
        public SpriteRenderer QuitButtonFocusSprite;
        public Texture2D DefaultTexture;
        public Action QuitCallback;
        public Action ShowControlPanelCallback;

        void Awake()
        {
            _instance = this;
            _vrHead = FindObjectOfType<AlroliaVRHead>();
            // The pose is captured once, so every reshow starts from the same place before it is
            // turned to the head's current yaw.
            _bottomPanelDefaultPosition = BottomPanel.transform.position;
            _bottomPanelDefaultRotation = BottomPanel.transform.rotation;

            // Upper end of full opacity: 35 + 12 * 0.2 = 37.4 degrees.
            _topTransparentAngle = BottomPanelStartAngle + (BottomPanelEndAngle - BottomPanelStartAngle) * TransparentRatio;
            // Lower end of full opacity: 47 - 2.4 = 44.6 degrees.
            _bottomTransparentAngle = BottomPanelEndAngle - (BottomPanelEndAngle - BottomPanelStartAngle) * TransparentRatio;

            BottomPanel.ItemGotFocus = OnBottomPanelItemGotFocus;
            BottomPanel.ItemLostFocus = OnBottomPanelItemLostFocus;
            BottomPanel.ItemSelected = OnBottomPanelItemSelected;
        }

        void Update()
        {
            if (_isShowingScreen && PlayerData.HeadControl)
            {
                // localEulerAngles.x lies in 0..360, so only pitches strictly between 35 and 47
                // count. Looking up gives values near 360, which fall outside the band.
                if (_vrHead.transform.localEulerAngles.x > BottomPanelStartAngle && _vrHead.transform.localEulerAngles.x < BottomPanelEndAngle)
                {
                    ShowBottomPanel(true);
                }
                else
                {
                    ShowBottomPanel(false);
                }
            }
            else
            {
                // With no screen shown or head control off, the panel is hidden every frame.
                ShowBottomPanel(false);
            }
        }

        void OnDestroy()
        {
            _instance = null;
        }
        void ShowBottomPanel(bool show)
        {
            if (show)
            {
                // The panel is placed only on the hidden-to-shown transition. While it stays
                // visible it stays fixed in the world and does not follow head yaw.
                if (!BottomPanel.gameObject.activeSelf)
                {
                    BottomPanel.gameObject.SetActive(true);
                    BottomPanel.transform.position = _bottomPanelDefaultPosition;
                    BottomPanel.transform.rotation = _bottomPanelDefaultRotation;
                    // Swings the panel about the world origin by the head's yaw, so it appears
                    // below the direction the user faces.
                    BottomPanel.transform.RotateAround(Vector3.zero, Vector3.up, _vrHead.transform.localEulerAngles.y);
                }

                float currentAngle = _vrHead.transform.localEulerAngles.x;
                float alpha = 1f;

                // Fade-in zone. At 36.2 degrees, alpha = (36.2 - 35) / 2.4 = 0.5. At the symmetric
                // 45.8 degrees, the next branch gives (47 - 45.8) / 2.4 = 0.5. Between 37.4 and
                // 44.6 the alpha stays 1.
                if (currentAngle < _topTransparentAngle)
                {
                    alpha = (currentAngle - BottomPanelStartAngle) / (_topTransparentAngle - BottomPanelStartAngle);
                }
                else if (currentAngle > _bottomTransparentAngle)
                {
                    alpha = (BottomPanelEndAngle - currentAngle) / (BottomPanelEndAngle - _bottomTransparentAngle);
                }

                // The same white tint with alpha goes to the normal and focus sprites of both
                // buttons, so both states fade together.
                Color color = new Color(1f, 1f, 1f, alpha);

                ControlPanelSwitchButtonSprite.color = color;
                ControlPanelSwitchButtonFocusSprite.color = color;
                QuitButtonSprite.color = color;
                QuitButtonFocusSprite.color = color;
            }
            else
            {
                // This runs every frame while hidden. Because the panel is then inactive, the next
                // show goes through the repositioning branch again.
                BottomPanel.gameObject.SetActive(false);
            }
        }

        private void OnBottomPanelItemSelected(OperatableItem operatableItem)
        {
            // Item Id 0 opens the control panel. Every other Id quits.
            if (operatableItem.Id == 0)
            {
                if (ShowControlPanelCallback != null)
                {
                    ShowControlPanelCallback();
                }
            }
            else
            {
                if (QuitCallback != null)
                {
                    QuitCallback();
                }
            }
        }

        private void OnBottomPanelItemLostFocus(OperatableItem operatableItem)
        {
            CenterCross.Instance.Show(false);
        }

        private void OnBottomPanelItemGotFocus(OperatableItem operatableItem)
        {
            CenterCross.Instance.Show(true);
        }

        /// <summary>
        /// Activates either the single 2D sphere or both eye spheres and turns off the rest. It
        /// resets the visible spheres to DefaultTexture and enables the bottom-panel logic in
        /// Update.
        /// </summary>
        public void ShowScreen(bool is3D)
        {
            _isShowingScreen = true;

            if (is3D)
            {
                TwoDScreen.gameObject.SetActive(false);
                ThreeDLeftScreen.gameObject.SetActive(true);
                ThreeDRightScreen.gameObject.SetActive(true);
                ThreeDLeftScreen.SetTexture(DefaultTexture);
                ThreeDRightScreen.SetTexture(DefaultTexture);
            }
            else
            {
                TwoDScreen.gameObject.SetActive(true);
                ThreeDLeftScreen.gameObject.SetActive(false);
                ThreeDRightScreen.gameObject.SetActive(false);
                TwoDScreen.SetTexture(DefaultTexture);
            }
        }

        public void HideScreen()
        {
            _isShowingScreen = false;
            TwoDScreen.gameObject.SetActive(false);
            ThreeDLeftScreen.gameObject.SetActive(false);
            ThreeDRightScreen.gameObject.SetActive(false);
        }

        /// <summary>
        /// The negative z scale mirrors the 2D sphere for the soft player.
        /// SetScreenForHardMediaPlayer sets the scale back to 1. The soft controller calls this
        /// right after PlayPanorama.
        /// </summary>
        public void SetScreenForSoftMediaPlayer()
        {
            TwoDScreen.gameObject.transform.localScale = new Vector3(1f, 1f, -1f);
        }

        public void SetScreenForHardMediaPlayer()
        {
            TwoDScreen.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    } 
}
