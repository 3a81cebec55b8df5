/*
 * Implements the global service on Android by passing each call to a static method with the same
 * lower-camel name, through the Java member it inherits from AndroidServiceBase. Getters return
 * whatever that call returns. GetServerTime returns nothing, and its answer arrives later as a
 * message. Quit also ends the Unity player. ReportLog goes through ReportLogAndroidInterface
 * instead of Java.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidGlobalService : AndroidServiceBase, IGlobalService
{
    public void GetServerTime()
    {
        // The answer comes back later as a message from the Android side.
        Java.CallStatic("getServerTime");
    }

    public void SaveInitVolume()
    {
        Java.CallStatic("saveInitVolume");
    }

    public void RestoreInitVolume()
    {
        Java.CallStatic("restoreInitVolume");
    }

    public int GetMaxVolume()
    {
        return Java.CallStatic<int>("getMaxVolume");
    }

    public void SetVolume(int volume)
    {
        Java.CallStatic("setVolume", volume);
    }

    public int GetVolume()
    {
        return Java.CallStatic<int>("getVolume");
    }

    public void InitSceneBrightness()
    {
        Java.CallStatic("initSceneBrightness");
    }

    public void InitPlayerBrightness()
    {
        Java.CallStatic("initPlayerBrightness");
    }

    public void SetBrightness(float brightness)
    {
        Java.CallStatic("setBrightness", brightness);
    }

    public int GetBrightness()
    {
        return Java.CallStatic<int>("getBrightness");
    }

    public NetworkStatus GetNetworkStatus()
    {
        // The Java int is cast straight to NetworkStatus, so the Android side's numbers must match
        // the enum's values; an unknown number passes through as an unnamed enum value.
        return (NetworkStatus)Java.CallStatic<int>("getNetworkStatus");
    }

    public bool IsHdEnabled()
    {
        return Java.CallStatic<bool>("isHdEnabled");
    }

    public int GetHdTestResult()
    {
        return Java.CallStatic<int>("getHdTestResult");
    }

    public bool IsAllowGprsDownload()
    {
        return Java.CallStatic<bool>("isAllowGprsDownload");
    }

    public bool IsLogin()
    {
        return Java.CallStatic<bool>("isLogin");
    }

    public void Quit()
    {
        // The Android side is told first, then Unity's Application.Quit ends the player.
        Java.CallStatic("quit");
        Application.Quit();
    }

    /// <summary>
    /// The pairs go to the Android side flattened as key, value, key, value.
    /// </summary>
    public void ReportLog(ReportLogAndroidInterface.ReportType reportType, List<KeyValuePair<string, string>> parameters)
    {
        // Order is kept, so pairs (a,1),(b,2) give the array a, 1, b, 2; an empty list sends an
        // empty array.
        var keyValues = new List<string>();
        foreach (var pair in parameters)
        {
            keyValues.Add(pair.Key);
            keyValues.Add(pair.Value);
        }
        ReportLogAndroidInterface.Instance.ReportLogRequest(reportType, keyValues.ToArray());
    }
}
