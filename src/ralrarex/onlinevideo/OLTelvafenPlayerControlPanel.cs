/*
 * Maps remote buttons to player actions: OK toggles play, Back confirms and exits, Menu toggles
 * the menu, Up and Down change volume, and holding Left or Right seeks. A press arms the hold
 * state, and each Update calls ChangeProgress while it lasts. ChangeProgress seeks repeatedly,
 * speeding up after two seconds, and pushes the signed multiplier to the info panel for display.
 * Releasing the button ends the hold with one more single step.
 */
using UnityEngine;
using ralrarex.onlinevideo;

namespace ralrarex.onlinevideo
{
    class OLTelvafenPlayerControlPanel : OLPlayerControlPanelBase
    {
        private float m_ChangeTime = 1;

        private int ProgressMutl = 0;
        private bool AddMutl = false;
        private OLTelvafenControlInfoPanel OLInfoPanel;
        private float LastProgressTime = 0;
        private float ChangeMutlTime = 0;

        protected override void Awake()
        {
            base.Awake();
            // Sets the base seek step to 10 for every seek this panel makes, each multiplied by
            // ProgressMutl during a hold.
            SeekStep = 10;
        }

        void Start()
        {
            // InfoPanel must be an OLTelvafenControlInfoPanel or this cast throws. The button
            // handlers use OLInfoPanel, so it has to be set before any press.
            OLInfoPanel = (OLTelvafenControlInfoPanel)(this.InfoPanel);

        }

        protected override void Update()
        {
            base.Update();
            if (_isChangingProgress)
            {
                ChangeProgress();
            }
        }

        public override void OnOkButtonClick()
        {
            base.OnOkButtonClick();
            TogglePlayStatus();
        }
        public override void OnBackButtonClick()
        {
            ConfirmAndBack();
        }
        public override void OnMenuButtonClick()
        {
            base.ToggleMenu();
        }
        public override  void OnLeftButtonClick()
        {
            // Starts a backward hold. The timers start now, so the first repeat seek comes one
            // second later, at the slow interval with multiplier 1.
            _isForward = false;
            _isChangingProgress = true;
            _changeProgressStartTime = Time.time;
            LastProgressTime = _changeProgressStartTime;
            _lastChangeProgressStep = SeekStep;
            m_ChangeTime = 1;

            ProgressMutl = 1;
            AddMutl = false;
            OLInfoPanel.ProgresChangeMult = -ProgressMutl;
        }
        public override  void OnRightButtonClick()
        {
            _isForward = true;
            _isChangingProgress = true;
            _changeProgressStartTime = Time.time;
            LastProgressTime = _changeProgressStartTime;
            _lastChangeProgressStep = SeekStep;
            m_ChangeTime = 1;

            ProgressMutl = 1;
            AddMutl = false;
            OLInfoPanel.ProgresChangeMult = ProgressMutl;
        }
        public override  void OnUpButtonClick()
        {
            IncreaseVolume();
        }
        public override  void OnDownButtonClick()
        {
            DecreaseVolume();
        }

        public override  void OnLeftButtonUpClick()
        {
            // The release applies one more plain SeekStep only while a hold is active, then ends
            // the hold.
            if (_isChangingProgress)
            {
                _isChangingProgress = false;
                GoBackward(SeekStep);
            }
        }
        public override  void OnRightButtonUpClick()
        {
            if (_isChangingProgress)
            {
                _isChangingProgress = false;
                GoForward(SeekStep);
            }
        }



        /// <summary>
        /// For the first 2 seconds, it seeks every 1 second by SeekStep. After that, the interval
        /// drops to 0.5 seconds, and the multiplier rises by 1 for each further second, up to 12.
        /// For example, a press at t=0 gives seeks of 10 at t=1 and t=2. After that, seeks come
        /// every half second, reaching 20 a step a little after t=3, and 120 a step, the maximum,
        /// about ten seconds later.
        /// </summary>
        private void ChangeProgress()
        {
            if (!_isChangingProgress)
                return;

            float CurrentTime = Time.time;

            // Repeat seeks are spaced by m_ChangeTime measured from the last seek, not from the
            // press.
            if (CurrentTime - LastProgressTime >= m_ChangeTime)
            {
                LastProgressTime = CurrentTime;

                if (_isForward)
                {
                    OLInfoPanel.ProgresChangeMult = ProgressMutl;
                    GoForward(SeekStep * ProgressMutl);
                }
                else
                {
                    OLInfoPanel.ProgresChangeMult = -ProgressMutl;
                    GoBackward(SeekStep* ProgressMutl);
                }
            }

            // The switch to fast mode happens only once per hold, and the multiplier ramp is
            // measured from ChangeMutlTime.
            if (!AddMutl)
            {
                if (CurrentTime - _changeProgressStartTime >= 2)
                {
                    AddMutl = true;
                    m_ChangeTime = 0.5f;
                    ChangeMutlTime = CurrentTime;
                    ProgressMutl = 1;
                }
            }
            else
            {
                if (ProgressMutl < 12)
                {
                    if (CurrentTime - ChangeMutlTime > 1)
                    {
                        ChangeMutlTime = CurrentTime;
                        ProgressMutl++;
                    }
                }
            }
        }

    }
}
