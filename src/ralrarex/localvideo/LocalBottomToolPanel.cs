using System;
using UnityEngine;

namespace ralrarex.localvideo
{
    /// <summary>
    /// The bottom tool bar under a list: its Back item calls OnBack.
    /// </summary>
    public class LocalBottomToolPanel : MonoBehaviour
    {
        public OperatableItem BackItem;

        public Action OnBack;

        void Awake()
        {
            BackItem.SelectCallback = OnBackItemSelected;
        }

        private void OnBackItemSelected(OperatableItem item)
        {
            if (OnBack != null)
            {
                OnBack();
            }
        }
    }
}
