/*
 * Turns on the settings table picked by control mode and live mode and turns off the rest; other
 * scripts reach Binning through the Instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// 播放设置窗口的布局：头控与遥控器、点播与直播各有一套，Binning只显示对应的一套
/// </summary>
public class OnlineVideoUITableManager : MonoBehaviour
{
    public static OnlineVideoUITableManager Instance;

    /// <summary>
    /// 下标：遥控点播、头控点播、遥控直播、头控直播
    /// </summary>
    public GameObject[] Tables;

    void Awake()
    {
        Instance = this;
    }

    public void Binning(bool headControl, bool liveMode)
    {
        // Head control adds 1 and live adds 2, so head control on a live stream gives 3, the
        // fourth table.
        int index = (headControl ? 1 : 0) + (liveMode ? 2 : 0);
        for (int i = 0; i < Tables.Length; ++i)
        {
            Tables[i].SetActive(i == index);
        }
    }
}
