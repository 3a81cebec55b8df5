/// <summary>
/// Windows counterpart that reports type 0 and no hardware player, broadcasts
/// TestForLoadLocalHistory to load history, and ignores saves.
/// </summary>
public class WindowsLocalVideoService : WindowsServiceBase, ILocalVideoService
{
    public int CheckVideoType(string path)
    {
        return 0;
    }

    public bool UseHardMideaPlayer(string strUrl, string bytesize)
    {
        return false;
    }

    public void LoadHistory(string path)
    {
        NGUITools.Broadcast("TestForLoadLocalHistory");
    }

    public void SaveHistory(string json)
    {
    }
}
