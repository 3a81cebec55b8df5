/*
 * Turns the gaze point's horizontal position along the sprite into a fraction, Value, and passes
 * the item to SelectCallback. For example, width 200 and local x 50 give (50+100)/200 = 0.75. The
 * value is not clamped here.
 */
using UnityEngine;

namespace ralrarex.localvideo
{
    public class LocalPanoProgressBarItem : PlayerHeadControlItem
    {
        private float _width;

        public float Value { get; private set; }

        private void Awake()
        {
            _width = gameObject.GetComponent<UISprite>().width;
        }

        public override void OnClick()
        {
            Vector3 localPosition = transform.InverseTransformPoint(CenterCross.Instance.GetHead().position);
            Value = (localPosition.x + _width / 2) / _width;

            if (SelectCallback != null)
            {
                SelectCallback(this);
            }
        }
    }
}
