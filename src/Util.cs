/// <summary>
/// 界面工具
/// </summary>
public static class Util
{
    /// <summary>
    /// Text wider than the label (fontSize per character) is cut to fit and ends with "...".
    /// </summary>
    public static void LabelWarp(UILabel label)
    {
        int fit = label.width / UnityEngine.Mathf.Max(1, label.fontSize);
        if (fit > 1 && label.text.Length > fit)
        {
            label.text = label.text.Substring(0, fit - 1) + "...";
        }
    }
}
