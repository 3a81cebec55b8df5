/*
 * Player control panel driven by head-control items, each of which carries a
 * DYPlayerHeadControlItemType. Selecting an item dispatches to the base playback actions: seeking
 * by SeekStep, toggling pause, changing volume, muting and opening the menu. Focus changes show or
 * hide the basic info panel or the center cross. Every override that can change Paused or Mute,
 * and Show, refreshes the pause and mute icons afterwards, so the sprites stay in step with base
 * state.
 */
using System;
using UnityEngine;

public class DYHeadControlPlayerControlPanel : DYPlayerControlPanelBase
{
    public DYPlayerHeadControlItem ContinueButton;

    public UISprite PauseButtonSprite;

    public UISprite PauseButtonFocusSprite;

    public UISprite MuteButtonSprite;

    public UISprite MuteButtonFocusSprite;

    public OperatableItem[] ItemList;

    protected override void Awake()
    {
        base.Awake();
        // This runs after base.Awake, so it replaces any step the base sets; GoBackward and
        // GoForward receive it on each press.
        SeekStep = 10;
    }

    void Start()
    {
        // Clearing first leaves the panel holding only the ItemList entries assigned to this
        // component.
        ClearItems();
        AddItems(ItemList);
    }

    public override void Show(bool show, bool paused, bool mute)
    {
        base.Show(show, paused, mute);
        UpdatePauseButton();
        UpdateMuteButton();
    }

    protected override void OnItemSelected(OperatableItem operatableItem)
    {
        base.OnItemSelected(operatableItem);
        // The cast requires every item in the panel to be a DYPlayerHeadControlItem; any other
        // item throws InvalidCastException.
        DYPlayerHeadControlItem headControl = (DYPlayerHeadControlItem)operatableItem;
        Debug.LogWarning("OnItemSelected" + headControl.Type);
        switch (headControl.Type)
        {
            case DYPlayerHeadControlItemType.Cancel:
                Back();
                break;

            case DYPlayerHeadControlItemType.ShowToolbar:
                InfoPanel.ShowBasicInfo(true);
                break;

            case DYPlayerHeadControlItemType.Backward:
                GoBackward(SeekStep);
                break;

            case DYPlayerHeadControlItemType.Pause:
            // Pause and Continue both toggle, so the direction comes from the current Paused state
            // rather than from which item was chosen.
            case DYPlayerHeadControlItemType.Continue:
                TogglePlayStatus();
                break;

            case DYPlayerHeadControlItemType.Forward:
                GoForward(SeekStep);
                break;

            case DYPlayerHeadControlItemType.AddVolume:
                IncreaseVolume();
                break;

            case DYPlayerHeadControlItemType.DecreaseVolume:
                DecreaseVolume();
                break;

            case DYPlayerHeadControlItemType.Mute:
                ToggleMute();
                break;

            case DYPlayerHeadControlItemType.Settings:
                ToggleMenu();
                break;
        }
    }

    void UpdatePauseButton()
    {
        // The icon shows the available action: a pause icon while playing and a play icon while
        // paused.
        if (!Paused)
        {
            PauseButtonSprite.spriteName = "Pause1";

            PauseButtonFocusSprite.spriteName = "Pause1_Focus";
        }
        else
        {
            PauseButtonSprite.spriteName = "Play";

            PauseButtonFocusSprite.spriteName = "Play_Focus";
        }
    }

    void UpdateMuteButton()
    {
        if (Mute)
        {
            MuteButtonSprite.spriteName = "Mute";
            MuteButtonFocusSprite.spriteName = "Mute_Focus";
        }
        else
        {
            MuteButtonSprite.spriteName = "Sound";
            MuteButtonFocusSprite.spriteName = "sound_item";
        }
    }

    protected override void OnItemGotFocus(OperatableItem operatableItem)
    {
        base.OnItemGotFocus(operatableItem);
        DYPlayerHeadControlItem headControl = (DYPlayerHeadControlItem)operatableItem;
        switch (headControl.Type)
        {
            // Focusing ShowToolbar or Cancel leaves the info panel as it is.
            case DYPlayerHeadControlItemType.ShowToolbar:
            case DYPlayerHeadControlItemType.Cancel:

                break;

            case DYPlayerHeadControlItemType.HidePanel:
                // While HidePanel has focus the center cross is hidden; OnItemLostFocus shows it
                // again.
                CenterCross.Instance.Show(false);
                break;

            default:
                InfoPanel.ShowBasicInfo(false);
                break;
        }
    }

    protected override void OnItemLostFocus(OperatableItem operatableItem)
    {
        base.OnItemLostFocus(operatableItem);
        DYPlayerHeadControlItem headControl = (DYPlayerHeadControlItem)operatableItem;
        switch (headControl.Type)
        {
            case DYPlayerHeadControlItemType.ShowToolbar:
            case DYPlayerHeadControlItemType.Cancel:

                break;

            case DYPlayerHeadControlItemType.HidePanel:
                CenterCross.Instance.Show(true);
                break;

            default:
                // Basic info stays on screen while the menu is open or playback is paused, so it
                // is hidden only during uninterrupted playback.
                if (!IsShowingMenu && !Paused)
                {
                    InfoPanel.HideBasicInfo();
                }
                break;
        }
    }

    public override void Pause()
    {
        base.Pause();
        UpdatePauseButton();
    }

    public override void Continue()
    {
        base.Continue();
        UpdatePauseButton();
    }

    public override void IncreaseVolume()
    {
        base.IncreaseVolume();
        // The mute icon is refreshed after any volume change so it matches whatever Mute the base
        // left.
        UpdateMuteButton();
    }

    public override void DecreaseVolume()
    {
        base.DecreaseVolume();
        UpdateMuteButton();
    }

    public override void ToggleMute()
    {
        base.ToggleMute();
        UpdateMuteButton();
    }
}
