/*
 * Picks the target scene for a local-video launch from intent extras and keeps the launch
 * parameters in static fields that other scene code reads. When localfrom is u_locallist, only
 * Type is set and the list play type is chosen. Any other launch first copies name, path, 3D flag,
 * subtitle index, player type and panorama type, then maps localfrom to a play type. Both paths
 * return local_video. TheaterMode caches a theater setting that is persisted through
 * PlayerPrefsProxy.
 */
using System;
using UnityEngine;

public class LocalVideoJumpLogic : JumpLogicBase
{
    /// <summary>
    /// Empty after a back return, "0" for a list launch and "1" for a direct playback launch.
    /// TitleWin quits the app on back only when this is "0"; any other value makes it load the
    /// launcher scene.
    /// </summary>
    public static string Type = string.Empty;

    public static string CurrentPlayerUrl = string.Empty;

    public static string Is3DVideo = "0";

    public static string VideoName = string.Empty;

    public static string VideoSize = "0";

    public static string LocalVideoTime = string.Empty;

    public static string PlayerType = "-1";

    public static string VideoSubIndex = "-1";

    public static string Localfrom = "1";

    public static VideoPlayType VideoPlayType;

    public static int PanoramaType;

    public static bool IsExternal;

    public const string FontSelectColor = "[3E94B8]";

    private const string TheatherModeKey = "TheatherMode";

    /// <summary>
    /// Null until TheaterMode is first read, which then loads it from preferences once.
    /// </summary>
    private static TheaterModeType? _theaterMode;

    public override string GetTargetScene()
    {
        string intentData = GetIntentData("localfrom");
        if (intentData != null && intentData == "u_locallist")
        {
            // An isBack of 1 clears Type, so TitleWin's back key goes to the launcher instead of
            // offering to quit.
            int isBack = GetIntIntentData("isBack");
            if (isBack == 1)
            {
                Type = string.Empty;
            }
            else
            {
                Type = "0";
            }

            VideoPlayType = VideoPlayType.LocalList;
            return "local_video";
        }

        VideoName = GetIntentData("name");
        Is3DVideo = GetIntentData("is3d");
        LocalVideoTime = GetIntentData("ltime");
        VideoSubIndex = GetIntIntentData("subtitle_index").ToString();
        PlayerType = GetIntentData("PlayerType");
        CurrentPlayerUrl = GetIntentData("Path");
        IsExternal = GetBooleanIntentData("isexternal");
        Localfrom = GetIntentData("local_from_type");
        // A missing local_from_type defaults to "2" and keeps the isexternal flag; a supplied
        // value forces IsExternal to false.
        if (string.IsNullOrEmpty(Localfrom))
        {
            Localfrom = "2";
        }
        else
        {
            IsExternal = false;
        }

        PanoramaType = GetIntIntentData("mPanoramaType");
        // The same localfrom value read at the top picks the play type; any value other than
        // u_localfly or u_StreamingMedia, null included, means OutSideLocal.
        if (intentData != null && intentData == "u_localfly")
        {
            VideoPlayType = VideoPlayType.OutSideFly;
        }
        else if (intentData != null && intentData == "u_StreamingMedia")
        {
            VideoPlayType = VideoPlayType.StreamingMedia;
        }
        else
        {
            VideoPlayType = VideoPlayType.OutSideLocal;
        }

        // A value of 1 clears Type the same way isBack does in the list branch; any other value, 0
        // included, gives "1".
        int backToHorizontal = GetIntIntentData("backToHoriental");
        if (backToHorizontal == 1)
        {
            Type = string.Empty;
        }
        else
        {
            Type = "1";
        }

        return "local_video";
    }

    public static TheaterModeType TheaterMode
    {
        get
        {
            // Example: with no saved key, the first read yields Forest and caches it, so later
            // reads skip PlayerPrefsProxy.
            if (!_theaterMode.HasValue)
            {
                if (PlayerPrefsProxy.HasKey(TheatherModeKey))
                {
                    _theaterMode = (TheaterModeType)PlayerPrefsProxy.Get<int>(TheatherModeKey);
                }
                else
                {
                    _theaterMode = TheaterModeType.Forest;
                }
            }

            return _theaterMode.Value;
        }
        set
        {
            // Updates the cache and stores the value as an int, so the getter can restore it in
            // later sessions.
            _theaterMode = value;
            PlayerPrefsProxy.Set(TheatherModeKey, (int)value);
        }
    }
}
