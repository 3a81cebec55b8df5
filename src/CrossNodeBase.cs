/*
 * Holds a gaze target's timings and hooks, which CenterCross reads and calls. Subclasses override
 * SetSelect and OnClick; the base SetSelect only records the flag in m_bSelect.
 */
using UnityEngine;

/// <summary>
/// 准星(注视)目标：CenterCross注视停留HoverTime秒后选中，ClickTime秒后点击，移开时取消选中；Clickable为false时不响应
/// </summary>
public class CrossNodeBase : MonoBehaviour
{
    public float HoverTime = 1.0f;
    public float ClickTime = 1.5f;
    public bool m_bSelect;

    public bool Clickable { get; set; } = true;

    /// <summary>
    /// 可被注视拖动(如播放进度)
    /// </summary>
    public bool Grabable { get; set; }

    public virtual void SetSelect(bool bFlag)
    {
        m_bSelect = bFlag;
    }

    public virtual void OnClick()
    {
    }
}
