/*
 * Typed wrapper over PlayerPrefs: Get and Set branch on the type, store bool as the int 1 or 0,
 * and treat every other type as a string.
 */
using UnityEngine;

/// <summary>
/// PlayerPrefs按类型读写：bool存为1/0
/// </summary>
public static class PlayerPrefsProxy
{
    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static T Get<T>(string key)
    {
        object value;
        if (typeof(T) == typeof(bool))
        {
            // Only a stored 1 reads as true; a missing key reads as false.
            value = PlayerPrefs.GetInt(key, 0) == 1;
        }
        else if (typeof(T) == typeof(int))
        {
            value = PlayerPrefs.GetInt(key, 0);
        }
        else if (typeof(T) == typeof(float))
        {
            value = PlayerPrefs.GetFloat(key, 0f);
        }
        else
        {
            // Any type but bool, int and float is read as a string, so the cast below succeeds
            // only when T is string or object.
            value = PlayerPrefs.GetString(key, string.Empty);
        }
        return (T)value;
    }

    public static void Set<T>(string key, T value)
    {
        object v = value;
        if (v is bool)
        {
            PlayerPrefs.SetInt(key, (bool)v ? 1 : 0);
        }
        else if (v is int)
        {
            PlayerPrefs.SetInt(key, (int)v);
        }
        else if (v is float)
        {
            PlayerPrefs.SetFloat(key, (float)v);
        }
        else
        {
            // Other values are saved through ToString, and null as an empty string.
            PlayerPrefs.SetString(key, v == null ? string.Empty : v.ToString());
        }
        // Every Set writes to disk at once.
        PlayerPrefs.Save();
    }
}
