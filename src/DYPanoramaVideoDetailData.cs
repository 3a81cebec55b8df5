/*
 * Reads the three play URLs of a panorama video from a detail data object, and each key must be
 * present.
 */
using LitJson;

public class DYPanoramaVideoDetailData {    
    public string gd_playurl { get; set;}
    public string hd_playurl { get; set;}
    public string sd_playurl { get; set;}

    public DYPanoramaVideoDetailData(JsonData jd) {
        gd_playurl = jd ["gd_playurl"].ToString ();
        hd_playurl = jd ["hd_playurl"].ToString ();
        sd_playurl = jd ["sd_playurl"].ToString ();
    }
}
