/*
 * Thin wrappers that pass each message straight to Unity's Debug log at info, warning or error
 * level.
 */
using UnityEngine;

public static class DebugHelper
{
    public static void Log(string msg)
    {
        Debug.Log(msg);
    }

    public static void LogWarning(string msg)
    {
        Debug.LogWarning(msg);
    }

    public static void LogError(string msg)
    {
        Debug.LogError(msg);
    }
}
