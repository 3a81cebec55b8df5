/*
 * Chooses which panorama scene to open and holds the parameters that scene reads. GetTargetScene
 * reads the intent's "Type" value into the static LOCATE_TYPE and builds a video, picture or walk
 * parameter object from further intent values into the static PanoramaParameter. It then passes
 * that object to the matching ParsePanoramaParameter method and turns the returned product type
 * into a SenceName string. The static setters let other code replace LOCATE_TYPE and
 * PanoramaParameter directly, after which JumpScene does the same mapping and loads the scene
 * itself. Both paths share these statics, so whichever ran last decides what the loaded scene
 * reads.
 */
using System;
using System.Linq;
using UnityEngine;

using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.List.Scripts;
using ralrarex.Panorama.List.Scripts.Data;

public class PanoramaJumpLogic : JumpLogicBase
{
    /// <summary>
    /// Holds "Movie", "SingleImage" or "tours" when set by the code here; any other value,
    /// including the initial empty string, makes GetTargetScene return an empty string and makes
    /// JumpScene do nothing.
    /// </summary>
    public static string LOCATE_TYPE = string.Empty;
    /// <summary>
    /// GetTargetScene sets this to "Vertical" and JumpScene sets it to the type string itself, so
    /// it shows which of the two entry paths ran last.
    /// </summary>
    public static string LastSceneName = "Vertical";
    /// <summary>
    /// Shared by both entry paths. Its runtime type must match LOCATE_TYPE, because the Parse
    /// methods cast it to the video, picture or walk class and a mismatched pair throws
    /// InvalidCastException.
    /// </summary>
    public static PanoramaParameterBase PanoramaParameter { get; private set; }

    public override string GetTargetScene()
    {
        // Must be assigned before SetPanoramaParameterForHost runs, because that method branches
        // on it to choose which parameter class to build.
        LOCATE_TYPE = GetIntentData("Type");
        SetPanoramaParameterForHost();

        if (LOCATE_TYPE == "Movie")
        {
            LastSceneName = "Vertical";
            return ParsePanoramaVideoAndLoadScene();
        }
        else if (LOCATE_TYPE == "SingleImage")
        {
            LastSceneName = "Vertical";
            return ParsePanoramaImageAndLoadScene();
        }
        else if (LOCATE_TYPE == "tours")
        {
            LastSceneName = "Vertical";
            return ParsePanoramaRoamingAndLoadScene();
        }

        // For an unrecognised type, the static PanoramaParameter keeps its earlier value and no
        // scene name is returned.
        return string.Empty;
    }

    /// <summary>
    /// Builds the type-specific parameter object from intent values, then fills the shared base
    /// fields and logs the result.
    /// </summary>
    void SetPanoramaParameterForHost()
    {
        if (LOCATE_TYPE == "Movie")
        {
            // bool.Parse accepts only "True" or "False", in any letter case, and throws on
            // anything else. ToUpper needs a non-null dimension and turns "3d" into "3D", so the
            // Contains checks in ParseVideoParameter match. "is360Hd" and "isOnline" count as true
            // only when they are exactly "1".
            PanoramaParameter = new PanoramaVideoParameter
            {
                IsLive = bool.Parse(GetIntentData("is_live")),
                POVHead = GetIntentData("MainViewAngle"),
                IsPanorama = GetIntentData("is_panorama"),
                GdPlayUrl = GetIntentData("gd_playurl"),
                SdPlayUrl = GetIntentData("sd_playurl"),
                HdPlayUrl = GetIntentData("hd_playurl"),

                LocalPath = GetIntentData("localpath"),
                IsHd = GetIntentData("is360Hd") == "1",
                IsOnline = GetIntentData("isOnline") == "1",
                Dimension = GetIntentData("dimension").ToUpper()
            };
            // The base fields are filled after construction because the object initializer above
            // sets only the subclass properties.
            SetBasePanoramaParamaters(PanoramaParameter);
            PanoramaVideoParameter video = (PanoramaVideoParameter)PanoramaParameter;
            DebugHelper.Log(string.Format("Panorama video parameter, id:{0}, title:{1}, type:{2}, from:{3}, page:{4}, localpath:{5}, islive:{6}, gd:{7}, sd:{8}, hd:{9}, isHd:{10}, isonline:{11}, dimension:{12}",
                PanoramaParameter.Id, PanoramaParameter.Title, PanoramaParameter.ResourceType.ToString(), PanoramaParameter.FromPage, PanoramaParameter.PageType, video.LocalPath, video.IsLive, video.GdPlayUrl, video.SdPlayUrl, video.HdPlayUrl, video.IsHd, video.IsOnline, video.Dimension));
        }
        else if (LOCATE_TYPE == "SingleImage")
        {
            // Uses the same string rules as the video branch: "isOnline" must be "1" to count as
            // online, and the dimension is upper-cased for ParsePictureParameter.
            PanoramaParameter = new PanoramaPictureParameter
            {
                POVHead = GetIntentData("MainViewAngle"),

                LocalPath = GetIntentData("localpath"),
                IsOnline = GetIntentData("isOnline") == "1",
                Dimension = GetIntentData("dimension").ToUpper(),

                Url = GetIntentData("image_online_play_url"),
                LogoUrl = GetIntentData("image_logourl"),
                OtherParameters = GetIntentData("image_json_data")
            };
            SetBasePanoramaParamaters(PanoramaParameter);
            PanoramaPictureParameter p = (PanoramaPictureParameter)PanoramaParameter;
            DebugHelper.Log(string.Format("Panorama picture parameter, id:{0}, title:{1}, type:{2}, from:{3}, page:{4}, localpath:{5}, isonline:{6}, dimension:{7}, url:{8}, logourl:{9}",
                PanoramaParameter.Id, PanoramaParameter.Title, PanoramaParameter.ResourceType.ToString(), PanoramaParameter.FromPage, PanoramaParameter.PageType, p.LocalPath, p.IsOnline, p.Dimension, p.Url, p.LogoUrl));
        }
        else if (LOCATE_TYPE == "tours")
        {
            // A walk carries only a local path beyond the base fields.
            PanoramaParameter = new PanoramaWalkParameter
            {
                LocalPath = GetIntentData("localpath")
            };
            SetBasePanoramaParamaters(PanoramaParameter);
            PanoramaWalkParameter p = (PanoramaWalkParameter)PanoramaParameter;
            DebugHelper.Log(string.Format("Panorama roam parameter, id:{0}, title:{1}, type:{2}, from:{3}, page:{4}, localpath:{5}",
                PanoramaParameter.Id, PanoramaParameter.Title, PanoramaParameter.ResourceType.ToString(), PanoramaParameter.FromPage, PanoramaParameter.PageType, p.LocalPath));
        }
    }

    void SetBasePanoramaParamaters(PanoramaParameterBase parameter)
    {
        parameter.Id = GetIntentData("res_ID");
        parameter.Title = GetIntentData("res_title");
        // res_type must be an integer string or int.Parse throws. The cast accepts any integer,
        // even one with no named PanoramaResourceType member.
        parameter.ResourceType = (PanoramaResourceType)int.Parse(GetIntentData("res_type"));
        parameter.PageType = GetIntentData("pagetype");
        parameter.FromPage = GetIntentData("frompage");
    }

    /// <summary>
    /// Maps the Roaming product type to the PanoRoaming scene name; any other result gives an empty
    /// string.
    /// </summary>
    static string ParsePanoramaRoamingAndLoadScene()
    {
        PanoramaProductType pt = ParsePanoramaParameter.ParseRoamingParameter(PanoramaParameter);
        switch (pt)
        {
            case PanoramaProductType.Roaming:
                return ParsePanoramaParameter.SenceName.PanoRoaming.ToString();
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Online and downloaded pictures share a scene; only the 2D/3D split chooses between PanoImage
    /// and Pano3DImage.
    /// </summary>
    static string ParsePanoramaImageAndLoadScene()
    {
        PanoramaProductType pt = ParsePanoramaParameter.ParsePictureParameter(PanoramaParameter);
        switch (pt)
        {
            case PanoramaProductType.DownloadImage:
                return ParsePanoramaParameter.SenceName.PanoImage.ToString(); 
            case PanoramaProductType.OnlineImage:
                return ParsePanoramaParameter.SenceName.PanoImage.ToString(); 
            case PanoramaProductType.Download3DImage:
                return ParsePanoramaParameter.SenceName.Pano3DImage.ToString(); 
            case PanoramaProductType.Online3DImage:
                return ParsePanoramaParameter.SenceName.Pano3DImage.ToString(); 
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Downloaded and local videos of one format share a scene, as do live and online ones, so
    /// twelve product types map onto six scene names; None gives an empty string.
    /// </summary>
    static string ParsePanoramaVideoAndLoadScene()
    {
        PanoramaProductType pt = ParsePanoramaParameter.ParseVideoParameter(PanoramaParameter);
        switch (pt)
        {
            case PanoramaProductType.Download2DVideo:
            case PanoramaProductType.Local2DVideo:
                return ParsePanoramaParameter.SenceName.Pano2DVideo.ToString(); 
            case PanoramaProductType.Live2DVideo:
            case PanoramaProductType.Online2DVideo:
                return ParsePanoramaParameter.SenceName.Pano2DVideo_Online.ToString(); 
            case PanoramaProductType.Download3DVideo_180:
            case PanoramaProductType.Local3DVideo_180:
                return ParsePanoramaParameter.SenceName.Pano3DVideo_180.ToString(); 
            case PanoramaProductType.Live3DVideo_180:
            case PanoramaProductType.Online3DVideo_180:
                return ParsePanoramaParameter.SenceName.Pano3DVideo_180_Online.ToString(); 
            case PanoramaProductType.Download3DVideo_360:
            case PanoramaProductType.Local3DVideo_360:
                return ParsePanoramaParameter.SenceName.Pano3DVideo_360.ToString(); 
            case PanoramaProductType.Live3DVideo_360:
            case PanoramaProductType.Online3DVideo_360:
                return ParsePanoramaParameter.SenceName.Pano3DVideo_360_Online.ToString(); 
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Sets the type and the parameter together so that a later JumpScene call routes to the video
    /// scenes.
    /// </summary>
    public static void SetPanoramaVideoParameters(PanoramaVideoParameter video)
    {
        LOCATE_TYPE = "Movie";
        PanoramaParameter = video;
    }

    public static void SetPanoramaPictureParameters(PanoramaPictureParameter picture)
    {
        LOCATE_TYPE = "SingleImage";
        PanoramaParameter = picture;
    }

    public static void SetPanoramaRoamParameters(PanoramaWalkParameter walk)
    {
        LOCATE_TYPE = "tours";
        PanoramaParameter = walk;
    }

    /// <summary>
    /// Call this after one of the three setters. It maps the stored parameter to a scene name,
    /// records the type in LastSceneName and loads that scene.
    /// </summary>
    public static void JumpScene()
    {
        if (LOCATE_TYPE == "Movie")
        {
            LastSceneName = "Movie";
            Application.LoadLevel(ParsePanoramaVideoAndLoadScene());
        }
        else if (LOCATE_TYPE == "SingleImage")
        {
            LastSceneName = "SingleImage";
            Application.LoadLevel(ParsePanoramaImageAndLoadScene());
        }
        else if (LOCATE_TYPE == "tours")
        {
            LastSceneName = "tours";
            Application.LoadLevel(ParsePanoramaRoamingAndLoadScene());
        }
    }
}
