/*
 * Reads launch intent extras into static fields for the Subscription scene and decides whether a
 * video launch is requested.
 */
using UnityEngine;

public class SubscriptionJumpLogic : JumpLogicBase
{
    public static string VideoPath;
    public static string VideoName;
    public static string VideoIs3D;
    public static int VideoType;
    public static string VideoID;
    public static string VideoAlbumID;
    public static string SingleScreenType;

    public override string GetTargetScene()
    {
        // Set before parsing, so if int.Parse below throws on a null or non-numeric video_type,
        // the flag stays true.
        DYManager.BeLaunchVideo = true;

        VideoName = JumpLogicBase.GetIntentData("name");
        VideoIs3D = JumpLogicBase.GetIntentData("is3d");
        VideoPath = JumpLogicBase.GetIntentData("Path");
        VideoID = JumpLogicBase.GetIntentData("videoID");

        VideoAlbumID = JumpLogicBase.GetIntentData("albumid");

        SingleScreenType = JumpLogicBase.GetIntentData("pre_acti");
        VideoType = int.Parse(JumpLogicBase.GetIntentData("video_type"));

        // A name of "Pano" turns the launch flag back off.
        if (VideoName.Equals("Pano"))
        {
            DYManager.BeLaunchVideo = false; 
        }

        return "Subscription";
    }
}
