/*
 * Moves the video screen under the screen anchor of the chosen theatre environment; other scripts
 * reach AssignParent through the Instance set in Awake.
 */
using UnityEngine;

/// <summary>
/// 播放器的影院环境：把视频屏幕放到所选环境中它的位置下
/// </summary>
public class OnlineVideoUIVideoPlayerManager : MonoBehaviour
{
    public static OnlineVideoUIVideoPlayerManager Instance;

    public Transform VideoScreen;

    /// <summary>
    /// 各环境中屏幕的位置，下标为OLTheaterModeType
    /// </summary>
    public Transform[] TheatreScreenParents;

    void Awake()
    {
        Instance = this;
    }

    public void AssignParent(OLTheaterModeType type)
    {
        int index = (int)type;
        // An enum value with no matching anchor leaves the screen where it is.
        if (index >= 0 && index < TheatreScreenParents.Length)
        {
            // With false the screen keeps its local position, rotation and scale, so it takes its
            // place relative to the new anchor.
            VideoScreen.SetParent(TheatreScreenParents[index], false);
        }
    }
}
