/*
 * Manages a table of downloaded items with an edit mode driven by a small button panel: the
 * start-edit button swaps in delete and cancel buttons, and cancel swaps them back to the single
 * start-edit button. The current mode lives in IsEditMode and is copied onto every item's data,
 * after which each visible row is told to refresh. Deleting takes the checked items and asks for
 * confirmation. It then passes them to DeleteCallback, removes them from Data and from the page
 * panel, and leaves edit mode. When data is first loaded, each item is marked Downloaded or
 * Downloading according to CheckDownloadStatus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralrarex.Panorama.List.Scripts.Data;
using ralrarex.Panorama.List.Scripts.Items;
using UnityEngine;

namespace ralrarex.Panorama.List.Scripts.Panels
{
    public class PanoramaDownloadedTablePanel : PanoramaTablePanel
    {
        public OperatablePanel EditPanel;
        public OperatableItem DeleteButton;
        public OperatableItem CancelButton;
        public OperatableItem StartEditButton;

        /// <summary>
        /// 点击删除的回调
        /// </summary>
        public Action<List<PanoramaItemData>> DeleteCallback;

        public bool IsEditMode { get; set; }

        public override OperatablePanel FirstPanel { get { return EditPanel; } }
        
        protected override void Awake()
        {
            // Buttons start in the non-edit layout before the base setup runs, and the edit
            // panel's selection handler is assigned only after base.Awake.
            DeleteButton.gameObject.SetActive(false);
            CancelButton.gameObject.SetActive(false);
            StartEditButton.gameObject.SetActive(true);

            base.Awake();
            EditPanel.ItemSelected = OnEditPanelItemSelected;
        }

        public override void Hide()
        {
            // Leaving edit mode on hide means the panel reopens in the normal layout with no items
            // checked.
            if (IsEditMode)
            {
                Cancel();
            }
            base.Hide();
        }

        protected override void RefreshData()
        {
            // The edit panel stays hidden while data reloads, and SetData shows it again only if
            // there are items.
            EditPanel.gameObject.SetActive(false);
            base.RefreshData();
        }

        protected override void SetInitStatus(List<PanoramaItemData> datas)
        {
            foreach (var item in datas)
            {
                // Each item carries the panel's current mode, so rows built from it match that
                // mode.
                item.IsEditMode = IsEditMode;

                // Only two outcomes are possible here: an item is Downloaded or Downloading, never
                // Pause.
                if (CheckDownloadStatus(item))
                {
                    item.Status = PanoramaItemStatus.Downloaded;
                }
                else
                {
                    item.Status = PanoramaItemStatus.Downloading;
                }
            }
        }

        private void OnEditPanelItemSelected(OperatableItem operatableItem)
        {
            if (operatableItem == StartEditButton)
            {
                StartEdit();
            }
            else if (operatableItem == DeleteButton)
            {
                Delete();
            }
            else
            {
                // Any item other than the start-edit and delete buttons, which means the cancel
                // button, falls through to Cancel.
                Cancel();
            }
        }

        private void StartEdit()
        {
            DeleteButton.gameObject.SetActive(true);
            CancelButton.gameObject.SetActive(true);
            StartEditButton.gameObject.SetActive(false);
            // The panel's navigable items are replaced with delete and cancel, and focus moves to
            // delete.
            EditPanel.ClearItems();
            EditPanel.AddItems(new List<OperatableItem>{DeleteButton, CancelButton});
            DeleteButton.GotFocus();
            IsEditMode = true;
            // RefreshEditMode also clears every check mark.
            RefreshEditMode();
        }

        private void Delete()
        {
            // The lambda below captures this list, so the confirmation acts on the items that were
            // checked at the moment delete was pressed.
            var items = Data.Items.Where(p => p.IsChecked).ToList();
            if (items.Count == 0)
            {
                MessageBox.ShowPromptMessage("请至少选择一个资源", "确定");
                return;
            }
            if (items.Count>0)
            {
                MessageBox.ShowConfirmMessage("确认删除这些资源吗？").ConfirmCallback = (b) =>
                {
                    // Nothing happens unless the dialog answers true, and declining leaves edit
                    // mode on.
                    if (b)
                    {
                        if (DeleteCallback != null)
                        {
                            // The callback receives the list before the items are removed locally.
                            DeleteCallback(items);
                        }
                        foreach (var item in items)
                        {
                            Data.Items.Remove(item);
                            // TotalNumber drops by one for each removed item; for example, 10
                            // items with 3 checked leaves 7.
                            Data.TotalNumber--;
                        }
                        PagePanel.RemoveData(items.Cast<object>().ToList());
                        // Once the last item is gone, RefreshData hides the edit panel and reloads
                        // through the base class.
                        if (Data.Items.Count == 0)
                        {
                            RefreshData();
                        }
                        Cancel();
                    }
                };
            }
        }

        public void Cancel()
        {
            DeleteButton.gameObject.SetActive(false);
            CancelButton.gameObject.SetActive(false);
            StartEditButton.gameObject.SetActive(true);
            EditPanel.ClearItems();
            EditPanel.AddItems(new List<OperatableItem> { StartEditButton });

            // Focus moves to start-edit only when the edit panel is visible and selected, so a
            // cancel triggered from Hide does not pull focus.
            if (EditPanel.gameObject.activeSelf && EditPanel.Selected)
            {
                StartEditButton.GotFocus();
            }
            IsEditMode = false;
            RefreshEditMode();
        }

        public override void SetData(PanoramaData datas)
        {
            base.SetData(datas);
            // The edit panel is visible only when the page panel holds at least one item.
            EditPanel.gameObject.SetActive(PagePanel.TotalItemCount > 0);
            if (Data != null && Data.Items != null)
            {
                foreach (var item in Data.Items)
                {
                    item.IsEditMode = IsEditMode;
                }
            }
        }

        private void RefreshEditMode()
        {
            if (Data == null)
            {
                return;
            }
            // Check marks are reset on every data item in both modes, but only the rows currently
            // in PagePanel.Items are redrawn.
            foreach (var item in Data.Items)
            {
                item.IsEditMode = IsEditMode;
                item.IsChecked = false;
            }
            foreach (var item in PagePanel.Items)
            {
                var tableItem = (PanoramaTableItem)item;
                tableItem.RefreshEditMode();
            }
        }
        

    }
}
