using UnityEngine;

/// <summary>
/// 输出日志
/// </summary>
public static class OutLog
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }
}
