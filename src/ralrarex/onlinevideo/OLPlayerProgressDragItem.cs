/*
 * Lets the user scrub through the video by aiming the head cursor along a progress bar sprite. On
 * focus, tracking starts only when the media controller reports a positive duration, and the
 * head's x offset is recorded as a baseline. Each frame, the head position is converted into the
 * bar's local space and mapped to a fraction of the bar. The time tip label is moved to follow the
 * cursor and shows the matching time. Select seeks the control panel to that fraction.
 */
using System;
using UnityEngine;

namespace ralrarex.onlinevideo
{
    public class OLPlayerProgressDragItem : OLPlayerControlItem
    {
        public CenterCross HeadController;
        public OLPlayerControlPanelBase PlayerControlPanel;

        private float _Width;
        private float _HalfWidth;

        public UILabel TipLabel;
        private Transform _TipTransform;
        private int _MaxValue;


        private bool _hitBar = false;
        private float _StartPointX = 0;
        private void Start()
        {
            _TipTransform = TipLabel.transform;
            Type = OLPlayerControlItemType.None;
            UISprite sprite = this.gameObject.GetComponent<UISprite>();
            // The bar is assumed centred on the pivot, so local x from -_HalfWidth to +_HalfWidth
            // maps to 0 to 1.
            _Width = sprite.width;
            _HalfWidth = _Width * 0.5f;
        }

        void Update()
        {
            if (_hitBar)
            {
                // A jump of more than 100 local units from the baseline resets the cursor's
                // selection and takes the new x as the baseline, skipping that frame's update.
                Vector3 p = this.transform.InverseTransformPoint(HeadController.GetHead().position);
                if (Mathf.Abs(_StartPointX - p.x) > 100)
                {
                    CenterCross.Instance.ResetSelect();
                   this._StartPointX = p.x;
                    return; 
                }
                float temp = p.x + _HalfWidth;
                // For example, width 400 and p.x -100 give temp 100 and percent 0.25. A duration
                // of 600000 ms then shows 150000 ms, which is "0:02:30".
                float percent = temp / _Width;

                Vector3 pos = _TipTransform.localPosition;
                pos.x = p.x;

                _TipTransform.localPosition = pos;

                float value = (float)_MaxValue * percent;
                string s = PlayerControlPanel.InfoPanel.FormatIntToTimeStr((int)value);

                TipLabel.text = s;

            }
        }

        public override void GotFocus()
        {
            base.GotFocus();
            // With no media controller or a non-positive duration, the tip stays hidden and Select
            // does nothing.
            if (PlayerControlPanel.MediaController != null)
            {
                _MaxValue = PlayerControlPanel.MediaController.GetDuration();
            }
            else
            {
                _MaxValue = 0;
            }

            if (_MaxValue > 0)
            {
                _hitBar = true;
                TipLabel.gameObject.SetActive(true);
                Vector3 p = this.transform.InverseTransformPoint(HeadController.GetHead().position);
                this._StartPointX = p.x;
            }
            else
            {
                _hitBar = false;
                TipLabel.gameObject.SetActive(false);
                return;
            }
        }
        public override void LostFocus()
        {
            base.LostFocus();
            _hitBar = false;
            TipLabel.gameObject.SetActive(false);
        }
        /// <summary>
        /// Uses the cursor position at the moment of selection, not the last value shown on the
        /// tip.
        /// </summary>
        public override void Select()
        {
            if (!_hitBar) return;
            Vector3 p = this.transform.InverseTransformPoint(HeadController.GetHead().position);
            float temp = p.x + _HalfWidth;
            float percent = temp / _Width;
            PlayerControlPanel.SeekToPercent(percent);
        }

    }
}
