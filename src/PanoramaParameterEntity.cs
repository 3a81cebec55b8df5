/*
 * Plain data holders for the values the jump logic reads from the launching intent. A shared base
 * carries the id, title, resource type and page fields, and one subclass each for videos, walks
 * and pictures adds the fields that its parser and scene use. They have no behaviour; every
 * property is a public auto-property.
 */
using ralrarex.Panorama.List.Scripts;

public class PanoramaParameterBase
{
    public string Id { get; set; }
    public string Title { get; set; }
    public PanoramaResourceType ResourceType { get; set; }
    public string PageType { get; set; }
    public string FromPage { get; set; }
}

public class PanoramaVideoParameter : PanoramaParameterBase
{
    public string POVHead { get; set; }

    /// <summary>
    /// Kept as text because ParseVideoParameter tests it for "1" or "2" to choose 360 or 180 degree
    /// playback.
    /// </summary>
    public string IsPanorama { get; set; }
    public bool IsLive { get; set; }
    public bool IsHd { get; set; }
    public bool IsOnline { get; set; }
    public string Dimension { get; set; }

    public string LocalPath { get; set; }
    public string GdPlayUrl { get; set; }
    public string SdPlayUrl { get; set; }
    public string HdPlayUrl { get; set; }
}

public class PanoramaWalkParameter : PanoramaParameterBase
{
    public string LocalPath { get; set; }
}

public class PanoramaPictureParameter : PanoramaParameterBase
{
    public string POVHead { get; set; }
    public bool IsOnline { get; set; }
    public string Dimension { get; set; }
    public string LocalPath { get; set; }
    public string Url { get; set; }
    public string LogoUrl { get; set; }
    public string OtherParameters { get; set; }
}
