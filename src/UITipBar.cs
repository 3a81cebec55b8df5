using UnityEngine;

/// <summary>
/// 提示条：ShowTip显示一条提示，数秒后隐藏
/// </summary>
public class UITipBar : MonoBehaviour
{
    public static UITipBar Instance;

    public UILabel mTipLabel;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A new tip replaces the shown one and gets its full time.
    /// </summary>
    public void ShowTip(string tip, float seconds = 2)
    {
        mTipLabel.text = tip;
        mTipLabel.gameObject.SetActive(true);
        CancelInvoke("HideTip");
        Invoke("HideTip", seconds);
    }

    void HideTip()
    {
        mTipLabel.gameObject.SetActive(false);
    }
}
