/*
 * A UI window that collects the OperatablePanel components beneath it and routes OK, back and
 * directional button presses to whichever panel is selected. Input is ignored unless the window
 * itself is selected. For directional presses, the panel gets the first chance to react. If the
 * panel's focus and selection state stay the same, the press falls through to the base window.
 * OnInit must run before anything else, because it creates the Panels list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ralrarex.onlinevideo
{
    public class Operate2UIWindow : UIWindow
    {
        public List<OperatablePanel> Panels { get; private set; }
        /// <summary>
        /// Recomputed on every read by scanning Panels. If several panels are selected, the
        /// earliest in list order wins. It is null when none is selected.
        /// </summary>
        public OperatablePanel CurrentPanel
        {
            get
            {
                return Panels.FirstOrDefault(p => p.Selected);
            }
        }

        public override void OnInit()
        {
            base.OnInit();
            Panels = new List<OperatablePanel>();
            FindPanels();
        }

        /// <summary>
        /// Snapshots the panel's nullable focus index and selection flag, runs the action, and
        /// reports whether either changed. For example, focus moving from 2 to 3 counts as handled.
        /// Focus staying null with Selected unchanged counts as unhandled.
        /// </summary>
        bool CheckPanelAction(OperatablePanel panel, System.Action act)
        {
            int? oldfocus = panel.FocusedItemIndex;
            bool oldselect = panel.Selected;
            act();
            int? newfocus = panel.FocusedItemIndex;
            if (newfocus != oldfocus || panel.Selected != oldselect)
            {
                return true;
            }
            return false;
        }
        public override bool OnOkButtonClick()
        {
            if (Selected == false)
            {
                return false;
            }
            if (CurrentPanel != null)
            {
                CurrentPanel.OnOkButtonClick();
                return true;
            }
            return false;
        }
        public override bool OnBackButtonClick()
        {
            if (Selected == false)
            {
                return false;
            }
            if (CurrentPanel != null)
            {
                // The panel handles back first, then the whole window hides, which also clears the
                // window's selection.
                CurrentPanel.OnBackButtonClick();
                Hide();
                return true;
            }
            return false;
        }
        public override bool OnLeftButtonClick()
        {
            if (Selected == false)
            {
                return false;
            }
            if (CurrentPanel == null)
            {
                return false;
            }
            bool handled = CheckPanelAction(CurrentPanel, () =>
            {
                CurrentPanel.OnLeftButtonClick();
            });

            if (handled)
                return true;

            // Reached only when the panel changed neither focus nor selection.
            return base.OnLeftButtonClick();
        }
        public override bool OnRightButtonClick()
        {
            if (Selected == false)
            {
                return false;
            }
            if (CurrentPanel == null)
            {
                return false;
            }
            bool handled = CheckPanelAction(CurrentPanel, () =>
            {
                CurrentPanel.OnRightButtonClick();
            });

            if (handled)
                return true;

            return base.OnRightButtonClick();
        }
        public override bool OnUpButtonClick()
        {
            if (Selected == false)
            {
                return false;
            }
            if (CurrentPanel == null)
            {
                return false;
            }
            bool handled = CheckPanelAction(CurrentPanel, () =>
            {
                CurrentPanel.OnUpButtonClick();
            });

            if (handled)
                return true;

            return base.OnUpButtonClick();
        }
        public override bool OnDownButtonClick()
        {
            if (Selected == false)
            {
                return false;
            }
            if (CurrentPanel == null)
            {
                return false;
            }
            bool handled = CheckPanelAction(CurrentPanel, () =>
            {
                CurrentPanel.OnDownButtonClick();
            });

            if (handled)
                return true;

            return base.OnDownButtonClick();
        }

        public virtual void Show()
        {
            this.gameObject.SetActive(true);
        }
        public virtual void Hide()
        {
            // Selection is cleared before deactivation, so later button presses return false until
            // the window is selected again.
            SetSelected(false);
            this.gameObject.SetActive(false);
        }
        public virtual void SetSelectedPanel(OperatablePanel panel)
        {
            // Deselecting first means passing null simply leaves no panel selected.
            if (CurrentPanel != null)
            {
                CurrentPanel.SetSelected(false);
            }
            if (panel == null)
            {
                return;
            }
            // Panels not found at init are adopted here, so CurrentPanel can see them.
            if (Panels.Contains(panel) == false)
            {
                Panels.Add(panel);
            }
            panel.SetSelected(true);
        }

        protected void FindPanels()
        {
            // Without the includeInactive flag, Unity skips inactive objects. The duplicate check
            // lets this run again to add new panels. Existing entries are never removed.
            var panels = GetComponentsInChildren<OperatablePanel>();
            foreach (var panel in panels)
            {
                if (Panels.Contains(panel) == false)
                {
                    Panels.Add(panel);
                }
            }
        }
    }
}
