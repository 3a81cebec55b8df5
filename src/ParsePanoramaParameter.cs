/*
 * Sorts a panorama parameter object into a PanoramaProductType and names the scenes that the jump
 * logic can load. The video and picture parsers join their flags into one string such as
 * "IsOnlineTrueDimension3D" and test it with Contains in a fixed order, returning the first match.
 * The roaming parser always returns Roaming. SenceName member names are also the scene names
 * passed to the loader, so renaming a member changes which scene loads.
 */
using System;
using System.Linq;

using UnityEngine;
using ralrarex.Panorama.QJ.Common;
using ralrarex.Panorama.List.Scripts;

public class ParsePanoramaParameter
{
    public enum SenceName
    {
        PanoRoaming,

        PanoImage,      // 图片
        Pano3DImage,    // 3D图片

        Pano2DVideo,            //2D视频
        Pano2DVideo_Online,     // 2D在线视频

        Pano3DVideo_180,
        Pano3DVideo_180_Online,

        Pano3DVideo_360,
        Pano3DVideo_360_Online,
    }

    // 解析视频类型
    public static PanoramaProductType ParseVideoParameter(PanoramaParameterBase pvb)
    {
        PanoramaVideoParameter pv = (PanoramaVideoParameter)pvb;
        // bool values print as "True" or "False". A non-live online 360 3D video therefore gives
        // "IsLiveFalseIsOnlineTrueIsPanorama1Dimension3D", which fails the live tests, passes the
        // first online 3D test and returns Online3DVideo_360.
        string strType = "IsLive" + pv.IsLive + "IsOnline" + pv.IsOnline + "IsPanorama" + pv.IsPanorama + "Dimension" + (pv.Dimension == null ? "Null" : pv.Dimension);

        // Live checks run first, so a video flagged both live and online is treated as live; a
        // null dimension counts as 2D.
        if (strType.Contains("IsLiveTrue") && (strType.Contains("Dimension2D") || strType.Contains("DimensionNull")))
            return PanoramaProductType.Live2DVideo;

        if (strType.Contains("IsLiveTrue") && strType.Contains("Dimension3D") && strType.Contains("IsPanorama1"))
            return PanoramaProductType.Live3DVideo_360;

        if (strType.Contains("IsLiveTrue") && strType.Contains("Dimension3D") && strType.Contains("IsPanorama2"))
            return PanoramaProductType.Live3DVideo_180;

        if (strType.Contains("IsOnlineTrue") && (strType.Contains("Dimension2D") || strType.Contains("DimensionNull")))
            return PanoramaProductType.Online2DVideo;

        if (strType.Contains("IsOnlineTrue") && strType.Contains("Dimension3D") && strType.Contains("IsPanorama1"))
            return PanoramaProductType.Online3DVideo_360;

        if (strType.Contains("IsOnlineTrue") && strType.Contains("Dimension3D") && strType.Contains("IsPanorama2"))
            return PanoramaProductType.Online3DVideo_180;

        if (strType.Contains("IsOnlineFalse") && (strType.Contains("Dimension2D") || strType.Contains("DimensionNull")))
        {
            // An empty id marks a file played from a local path, and any other id marks a
            // downloaded resource.
            if (pv.Id == string.Empty)
                return PanoramaProductType.Local2DVideo;
            else
                return PanoramaProductType.Download2DVideo;
        }

        if (strType.Contains("IsOnlineFalse") && strType.Contains("Dimension3D") && strType.Contains("IsPanorama1"))
        { 
            if (pv.Id == string.Empty)
                return PanoramaProductType.Local3DVideo_360;
            else
                return PanoramaProductType.Download3DVideo_360;
        }

        if (strType.Contains("IsOnlineFalse") && strType.Contains("Dimension3D") && strType.Contains("IsPanorama2"))
        { 
            if (pv.Id == string.Empty)
                return PanoramaProductType.Local3DVideo_180;
            else
                return PanoramaProductType.Download3DVideo_180;
        }
        // Reached when no test matches, for example a 3D video whose IsPanorama is neither "1" nor
        // "2".
        return PanoramaProductType.None;
    }

    // 解析图片类型
    public static PanoramaProductType ParsePictureParameter(PanoramaParameterBase ppb)
    {
        PanoramaPictureParameter pp = (PanoramaPictureParameter)ppb;
        // Uses the same scheme as the video parser but without the live and panorama flags; only
        // online state and 2D/3D decide the result.
        string strType = "IsOnline" + pp.IsOnline + "Dimension" + (pp.Dimension == null ? "Null" : pp.Dimension);

        if (strType.Contains("IsOnlineTrue") && (strType.Contains("Dimension2D") || strType.Contains("DimensionNull")))
            return PanoramaProductType.OnlineImage;

        if (strType.Contains("IsOnlineTrue") && strType.Contains("Dimension3D"))
            return PanoramaProductType.Online3DImage;

        if (strType.Contains("IsOnlineFalse") && (strType.Contains("Dimension2D") || strType.Contains("DimensionNull")))
            return PanoramaProductType.DownloadImage;

        if (strType.Contains("IsOnlineFalse") && strType.Contains("Dimension3D"))
            return PanoramaProductType.Download3DImage;

        return PanoramaProductType.None;
    }

    // 解析漫游类型
    public static PanoramaProductType ParseRoamingParameter(PanoramaParameterBase pwb)
    {
        // The cast checks only the runtime type and throws InvalidCastException for a non-walk
        // parameter; no field of the object is read.
        PanoramaWalkParameter pw = (PanoramaWalkParameter)pwb;

        return PanoramaProductType.Roaming;
    }
}
