using UnityEngine;

public static class AndroidActivity
{
    /// <summary>
    /// Unity's current Android activity.
    /// </summary>
    public static AndroidJavaObject Current()
    {
        return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    }
}
