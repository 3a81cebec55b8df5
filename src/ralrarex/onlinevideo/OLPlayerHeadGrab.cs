/*
 * Turns the progress slider into a head-gaze scrubber. Selecting this item starts a grab that,
 * each frame, maps the head pointer onto the slider and shows the matching time. Deselecting seeks
 * to that fraction through the control panel's SeekToPercent, which seeks at once without
 * buffering.
 */
using System;
using UnityEngine;

namespace ralrarex.onlinevideo
{
    public class OLPlayerHeadGrab : OLPlayerControlItem
    {

        private bool _beGrab = false;
        public CenterCross HeadController;
        public OLPlayerControlPanelBase PlayerControlPanel;
        public UISlider PlayProgressSlider;
        private float m_Width = 0;
        private float m_HalfWidth = 0f;
        private BoxCollider m_boxCollider = null;
        private Transform m_BGTransform = null;
        public UILabel TipLabel;
        private int m_maxValue;

        private Vector3 m_boxColliderSize;

        public void Start()
        {
            // Type None makes the head panel's focus handlers leave basic info alone for this
            // item.
            Type = OLPlayerControlItemType.None;
            Grabable = true;
            
            _beGrab = false;

            ReSelectable = true;
            
            m_boxCollider = transform.GetComponent<BoxCollider>();
            // The original collider size is kept so DeSelect can restore it after Select enlarges
            // it.
            m_boxColliderSize = m_boxCollider.size;
            
            m_BGTransform = PlayProgressSlider.transform;
            UISprite progressBg = PlayProgressSlider.gameObject.GetComponent<UISprite>();
            m_Width = progressBg.width;
            m_HalfWidth = m_Width * 0.5f;
        }

        public void Update()
        {
            if (!_beGrab)
                return;

            Vector3 pt = m_BGTransform.InverseTransformPoint(HeadController.GetHead().position);
            // Converts the head point to slider space and shifts it by half the width, treating
            // the slider origin as its centre. Example: width 400 and x of -100 give 100/400 =
            // 0.25, and with a duration of 200000 the label shows the time for 50000.
            float posX = pt.x + m_HalfWidth;
            float v = (posX / m_Width);
            if (v < 0)
                v = 0;
            if (v > 1f)
                v = 1f;
            
            PlayProgressSlider.value = v;
            
            float pos = m_maxValue * v;
            string s = PlayerControlPanel.InfoPanel.FormatIntToTimeStr((int)pos);
            TipLabel.text = s;
        }

        public override void Select()
        {
            base.Select();
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1.5f, 1.5f, 1f));
            if (PlayerControlPanel.MediaController != null)
            {
                m_maxValue = PlayerControlPanel.MediaController.GetDuration();
            }
            else
            {
                m_maxValue = 0;
            }
            // A grab starts only with a positive duration, so DeSelect never seeks a clip with no
            // length.
            if (m_maxValue>0)
            {
                _beGrab = true;
                TipLabel.gameObject.SetActive(true);
            }
            else
            {
                _beGrab = false;
                TipLabel.gameObject.SetActive(false); 
            }
            if (m_boxCollider)
            {
                // Widens the collider fivefold and raises its height by half, so the gaze can move
                // along the bar without leaving the item.
                m_boxCollider.size = new Vector3(m_boxColliderSize.x * 5, m_boxColliderSize.y*1.5f , 1f);
            }
            
        }

        public override void DeSelect()
        {
            base.DeSelect();
            // Only an active grab commits a seek.
            if(_beGrab)
                PlayerControlPanel.SeekToPercent(PlayProgressSlider.value);

           
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
            if (m_boxCollider)
            {
                m_boxCollider.size = m_boxColliderSize;
            }

            TipLabel.gameObject.SetActive(false);
            _beGrab = false;
        }

        public override void GotFocus()
        {
            base.GotFocus();
            TweenScale.Begin(gameObject, 0.2f, new Vector3(1.2f, 1.2f, 1f));
        }

        public override void LostFocus()
        {
            base.LostFocus();
            TweenScale.Begin(gameObject, 0.2f, Vector3.one);
            // Looking away while the item is held commits the seek through DeSelect.
            if (Selected)
            {
                DeSelect();
            }
        }
    }
}
