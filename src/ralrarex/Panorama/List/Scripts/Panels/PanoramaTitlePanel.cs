/*
 * When the title bar gains selection with nothing selected, focuses and selects the tab at
 * PanoramaWindowManager.CurrentTabIndex, or tab 0 when that is null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ralrarex.Panorama.List.Scripts.Panels
{
    public class PanoramaTitlePanel : HorizontalPanel
    {
        public override void SetSelected(bool selected)
        {
            base.SetSelected(selected);
            if (selected)
            {
                // An existing selection is kept as it is. The stored index must lie within Items,
                // or the lookup below throws.
                if (SelectedItemIndex == null)
                {
                    int tabIndex = 0;
                    if (PanoramaWindowManager.CurrentTabIndex != null)
                    {
                        tabIndex = PanoramaWindowManager.CurrentTabIndex.Value;
                    }
                    Items[tabIndex].GotFocus();
                    Items[tabIndex].Select();
                }
            }
        }
    }
}
