/// <summary>
/// Carries one episode's zero-based index, its picture url and a second url handed to the picture
/// loader with it.
/// </summary>
public class OLDetailSetItemData
{
    public OLDetailSetItemData(int setIndex, string pictureUrl, string retryUrl)
    {
        SetIndex = setIndex;
        PictureUrl = pictureUrl;
        RetryUrl = retryUrl;
    }

    public string PictureUrl;
    public string RetryUrl;
    public int SetIndex;
}
