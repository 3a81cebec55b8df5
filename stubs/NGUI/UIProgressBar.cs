// Stand-in for NGUI's progress bar, slider and scroll bar (a stand-in, not NGUI's code): a value kept
// between 0 and 1, printed by the host's `show`.
using System.Globalization;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    protected internal override string DumpInfo() { return "value=" + mValue.ToString("0.00", CultureInfo.InvariantCulture); }
}

public class UISlider : UIProgressBar
{
}

public class UIScrollBar : UISlider
{
}
