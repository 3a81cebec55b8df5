/*
 * Base for game table windows. It holds a title panel and a list of content panels that subclasses
 * add. It routes list data to the panel with the matching index and reports views for the active
 * panels. Back moves focus to the title, or from the title leaves for the launcher scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Calrobex.Net;
using ralrarex;

namespace ralrarex.game
{
    public class GameTableWindowBase : GameWindowBase
    {
        public OperatablePanel TitlePanel;
        private readonly List<GameTablePanelBase> _panels = new List<GameTablePanelBase>();

        protected override void Awake()
        {
            base.Awake();

            TitlePanel.ItemSelected = OnTitlePanelItemSelected;
        }

        protected override void Start()
        {
            base.Start();

            SetSelectedPanel(TitlePanel);

            // With head control the title starts selected but shows no focus highlight.
            if (PlayerData.HeadControl)
            {
                TitlePanel.Items[TitlePanel.SelectedItemIndex.Value].LostFocus();
            }
        }

        public void ReportLog()
        {
            foreach (var item in _panels)
            {
                if (item.gameObject.activeSelf)
                {
                    item.ReportLog();
                }
            }
        }

        protected void AddPanel(GameTablePanelBase panel)
        {
            _panels.Add(panel);
        }

        protected virtual void OnTitlePanelItemSelected(OperatableItem operatableItem)
        {
        }

        /// <summary>
        /// A null result clears every panel. Otherwise only game resources are routed, and only to
        /// panels whose Index matches.
        /// </summary>
        public override void OnListDataCallBack(GameData data)
        {
            foreach (GameTablePanelBase item in _panels)
            {
                if (data != null)
                {
                    if (data.ResourceType == (int)ResourceType.Game && item.Index == data.Index)
                    {
                        item.SetData(data);
                    }
                }
                else
                {
                    item.SetData(null);
                }
            }
        }

        /// <summary>
        /// Back from the title loads the launcher scene. From anywhere else it returns focus to the
        /// selected title item.
        /// </summary>
        public override void OnBackButtonClick()
        {

            if (TitlePanel.Selected)
            {
                Application.LoadLevel("launcher");
            }
            else
            {
                SetSelectedPanel(TitlePanel);
                TitlePanel.Items[TitlePanel.SelectedItemIndex.Value].GotFocus();
            }
        }
    }
}
