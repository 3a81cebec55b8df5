/*
 * Drives playback from a remote's buttons: OK toggles play, Up and Down change volume, and holding
 * Left or Right seeks repeatedly with a growing step. A press arms the hold state, Update feeds it
 * to ChangeProgress each frame, and the release clears it and adds one last SeekStep jump.
 */
using UnityEngine;

public class DYTelvafenPlayerControlPanel : DYPlayerControlPanelBase
{
    private DYTelvafenPlayerInfoPanel TelvafenInfoPanel
    {
        get
        {
            return this.InfoPanel as DYTelvafenPlayerInfoPanel;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // Step for single taps and the starting step of a held seek.
        this.SeekStep = 5;
    }

    protected override void Update()
    {
        base.Update();

        if (this._isChangingProgress)
        {
            this.ChangeProgress();
        }
    }

    public override void OnOkButtonClick()
    {
        base.OnOkButtonClick();
        this.TogglePlayStatus();
    }

    public void OnCancelButtonClick()
    {
        this.ConfirmAndBack();
    }

    public virtual void OnMenuButtonClick()
    {
        base.ToggleMenu();
    }



    /// <summary>
    /// The step restarts at SeekStep and both timers restart now, so the first repeated seek comes
    /// one second after the press.
    /// </summary>
    public override void OnLeftButtonClick()
    {
        _isForward = false;
        _isChangingProgress = true;
        _changeProgressStartTime = Time.time;
        LastProgressTime = _changeProgressStartTime;
        _lastChangeProgressStep = SeekStep;
    }

    public override void OnRightButtonClick()
    {
        _isForward = true;
        _isChangingProgress = true;
        _changeProgressStartTime = Time.time;
        LastProgressTime = _changeProgressStartTime;
        _lastChangeProgressStep = SeekStep;
    }

    public override void OnUpButtonClick()
    {
        IncreaseVolume();
    }

    public override void OnDownButtonClick()
    {
        DecreaseVolume();
    }

    /// <summary>
    /// Ends the hold and always seeks once more by SeekStep, so a quick tap gives exactly one
    /// SeekStep jump.
    /// </summary>
    public override void OnLeftButtonUpClick()
    {
        _isChangingProgress = false;
        GoBackward(SeekStep);
    }

    public override void OnRightButtonUpClick()
    {
        _isChangingProgress = false;
        GoForward(SeekStep);
    }

    /// <summary>
    /// Trace with SeekStep 5: seeks of 5 at 1 s and 2 s, then the step doubles to 10; seeks of 10
    /// at 3 s and 4 s, then 20, then 40, where it stays capped.
    /// </summary>
    private void ChangeProgress()
    {
        if (!this._isChangingProgress)
        {
            return;
        }
        float currentTime = Time.time;
        if (currentTime - LastProgressTime >= 1f)
        {
            LastProgressTime = currentTime;
            if (_isForward)
            {
                GoForward(_lastChangeProgressStep);
            }
            else
            {
                GoBackward(_lastChangeProgressStep);
            }
        }
        if (currentTime - _changeProgressStartTime >= 2f)
        {
            _changeProgressStartTime = currentTime;
            _lastChangeProgressStep *= 2;
            if (this._lastChangeProgressStep > 40)
            {
                this._lastChangeProgressStep = 40;
            }
        }
    }

    private float LastProgressTime;
}
