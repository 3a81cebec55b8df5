/// <summary>
/// Forwards each local-video request to a static Java method through Java.CallStatic, with the
/// arguments in an object array; the panorama check counts only the exact string "true" as yes.
/// LocalVideoService's static constructor installs this Android implementation as the shared
/// Instance.
/// </summary>
public class AndroidLocalVideoService : AndroidServiceBase, ILocalVideoService
{
    public int CheckVideoType(string path)
    {
        return Java.CallStatic<int>("checkVideoType", new object[1] { path });
    }

    public bool UseHardMideaPlayer(string strUrl, string bytesize)
    {
        return Java.CallStatic<string>("localVideoIsNeedSystemPlayPanorama", new object[2] { strUrl, bytesize }) == "true";
    }

    public void LoadHistory(string path)
    {
        Java.CallStatic("getLocalHistory", new object[1] { path });
    }

    public void SaveHistory(string json)
    {
        Java.CallStatic("saveLocalHistory", new object[1] { json });
    }
}


public static class LocalVideoService{public static ILocalVideoService Instance;static LocalVideoService(){Instance = new AndroidLocalVideoService();}}
