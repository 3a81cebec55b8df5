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

    private System.Action _hidden;

    /// <summary>
    /// A new tip replaces the shown one and gets its full time; hidden, when given, is called once it hides.
    /// </summary>
    public void ShowTip(string tip, float seconds = 2, System.Action hidden = null)
    {
        mTipLabel.text = tip;
        mTipLabel.gameObject.SetActive(true);
        _hidden = hidden;
        CancelInvoke("HideTip");
        Invoke("HideTip", seconds);
    }

    void HideTip()
    {
        mTipLabel.gameObject.SetActive(false);
        if (_hidden != null)
        {
            _hidden();
        }
    }
}
