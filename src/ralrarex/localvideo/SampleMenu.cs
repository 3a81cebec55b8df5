/*
 * Menu button built on LocalVideoToolItem that swaps a background sprite (m_Bg) for a focus sprite
 * (m_Focus) as it gains selection or focus. With a Bluetooth controller connected, the sprites
 * follow the state in both directions; without one, only the gained state is drawn, and
 * OnItemClick, which TitleWin and LocalVideoPageManager call, hides both sprites. OK is offered to
 * the child windows in order, and OnClick toggles m_Select before it invokes the click callback.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class SampleMenu : LocalVideoToolItem
    {
        private WinBase _CurrentWin;

        private void Start()
        {
            Init();
        }

        public override void SetSelect(bool bFlag)
        {
            // The select callback receives the new state before any sprite changes; each sprite is
            // optional and is skipped when null.
            if (GetOnSelectCallback() != null)
            {
                GetOnSelectCallback()(this, bFlag);
            }

            if (PTInputManager.isConnectBlueTooth)
            {
                if (bFlag)
                {
                    if (m_Bg != null)
                    {
                        m_Bg.gameObject.SetActive(false);
                    }

                    if (m_Focus != null)
                    {
                        m_Focus.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (m_Bg != null)
                    {
                        m_Bg.gameObject.SetActive(true);
                    }

                    if (m_Focus != null)
                    {
                        m_Focus.gameObject.SetActive(false);
                    }
                }
            }
            else if (bFlag)
            {
                // Without a controller, deselection leaves the sprites as they are; OnItemClick
                // clears them.
                if (m_Bg != null)
                {
                    m_Bg.gameObject.SetActive(false);
                }

                if (m_Focus != null)
                {
                    m_Focus.gameObject.SetActive(true);
                }
            }
        }

        public override void SetFocus(bool isFocus)
        {
            if (GetOnSelectCallback() != null)
            {
                GetOnSelectCallback()(this, isFocus);
            }

            if (PTInputManager.isConnectBlueTooth)
            {
                // With a controller, focus is drawn only when the item is also selected. For
                // example, a focus of true with IsSelected false still shows the background.
                if (isFocus && IsSelected)
                {
                    if (m_Bg != null)
                    {
                        m_Bg.gameObject.SetActive(false);
                    }

                    if (m_Focus != null)
                    {
                        m_Focus.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (m_Bg != null)
                    {
                        m_Bg.gameObject.SetActive(true);
                    }

                    if (m_Focus != null)
                    {
                        m_Focus.gameObject.SetActive(false);
                    }
                }
            }
            else if (isFocus && IsSelected)
            {
                // Without a controller, losing focus leaves the sprites unchanged.
                if (m_Bg != null)
                {
                    m_Bg.gameObject.SetActive(false);
                }

                if (m_Focus != null)
                {
                    m_Focus.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Hides both sprites, so the button shows neither background nor focus until the next
        /// select or focus change.
        /// </summary>
        public void OnItemClick()
        {
            if (m_Bg != null)
            {
                m_Bg.gameObject.SetActive(false);
            }

            if (m_Focus != null)
            {
                m_Focus.gameObject.SetActive(false);
            }
        }

        public override bool OnOkButtonClick()
        {
            // While canDoEvent is false, OK is refused and the children are not asked.
            if (!canDoEvent)
            {
                return false;
            }

            // The first child that accepts OK ends the loop, and children with canDoEvent false
            // are skipped. Both sprites are hidden whether or not a child accepted.
            foreach (WinBase item in _Childs)
            {
                if (item.canDoEvent && item.OnOkButtonClick())
                {
                    if (m_Bg != null)
                    {
                        m_Bg.gameObject.SetActive(false);
                    }

                    if (m_Focus != null)
                    {
                        m_Focus.gameObject.SetActive(false);
                    }

                    return true;
                }
            }

            if (m_Bg != null)
            {
                m_Bg.gameObject.SetActive(false);
            }

            if (m_Focus != null)
            {
                m_Focus.gameObject.SetActive(false);
            }

            return false;
        }

        public override void OnClick()
        {
            Debug.LogWarning("samplemenu OnClick");
            // Each click toggles m_Select, so hidden becomes shown and the next click hides it
            // again; a missing m_Select only skips the toggle.
            if (m_Select != null)
            {
                if (m_Select.activeSelf)
                {
                    m_Select.SetActive(false);
                }
                else
                {
                    m_Select.SetActive(true);
                }
            }

            if (GetOnClickCallback() != null)
            {
                GetOnClickCallback()(this);
            }
        }
    }
}
