using System;
using UnityEngine;

public static class DateUtil
{
    // The engine's clock is simulated, so the stamp is the wall clock at the first use plus the
    // engine's time: a simulated wait of 5 s moves it by 5000.
    private static readonly long _anchor = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

    /// <summary>
    /// Milliseconds since 1970.
    /// </summary>
    public static long getTimeStamp()
    {
        return _anchor + (long)(Time.realtimeSinceStartup * 1000);
    }

    /// <summary>
    /// Seconds since 1970.
    /// </summary>
    public static int NowSec
    {
        get { return (int)(getTimeStamp() / 1000); }
    }

    /// <summary>
    /// 3723 gives "01:02:03".
    /// </summary>
    public static string FormatHourAndMinAndSec(int sec)
    {
        return string.Format("{0:D2}:{1:D2}:{2:D2}", sec / 3600, sec / 60 % 60, sec % 60);
    }
}
