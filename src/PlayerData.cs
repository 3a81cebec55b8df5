using UnityEngine;

/// <summary>
/// 玩家状态：头控、头部跟踪，以及保存在PlayerPrefs中的新手引导标记和视角锁定
/// </summary>
public static class PlayerData
{
    private const string GuideFlagsKey = "GuideFlags";
    private const string ViewLockKey = "ViewLock";

    // One bit per GuideType.
    private static int _guideFlags = PlayerPrefs.GetInt(GuideFlagsKey, 0);

    /// <summary>
    /// True while no remote is connected and the gaze drives the UI.
    /// </summary>
    public static bool HeadControl { get; set; } = true;

    public static bool TrackRotation { get; set; }

    /// <summary>
    /// The screen is shown upside down (the head-roll unlock of the players reads it).
    /// </summary>
    public static bool ScreenFlipped { get; set; }

    /// <summary>
    /// Starts or stops the head tracker.
    /// </summary>
    public static bool StartTracker
    {
        set
        {
            TrackRotation = value;
            Mojing.SDK.Tracking = value;
        }
    }

    public static void InitGuideFlags()
    {
        _guideFlags = PlayerPrefs.GetInt(GuideFlagsKey, 0);
    }

    public static bool IsGuideFinished(GuideType type)
    {
        return (_guideFlags & (1 << (int)type)) != 0;
    }

    public static void FinishGuide(GuideType type)
    {
        _guideFlags |= 1 << (int)type;
        PlayerPrefs.SetInt(GuideFlagsKey, _guideFlags);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Whether the user is logged in, as the Android side says.
    /// </summary>
    public static bool UserLogin
    {
        get { return Services.GlobalService.IsLogin(); }
    }

    public static bool HaveNetWork()
    {
        return Services.GlobalService.GetNetworkStatus() != NetworkStatus.NotReachable;
    }

    public static bool GetViewLock()
    {
        return PlayerPrefs.GetInt(ViewLockKey, 0) == 1;
    }

    public static void SetViewLock(bool bLock)
    {
        PlayerPrefs.SetInt(ViewLockKey, bLock ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The release talks to the public game CMS; false points it at the LAN test server.
    /// </summary>
    public static bool? IsOnline = true;
}
