/// <summary>
/// 字符串工具
/// </summary>
public static class StringHelper
{
    /// <summary>
    /// Text longer than maxLength is cut to maxLength characters and ends with "...".
    /// </summary>
    public static string Truncate(string text, int maxLength)
    {
        if (string.IsNullOrEmpty(text) || text.Length <= maxLength)
        {
            return text ?? string.Empty;
        }
        return text.Substring(0, maxLength) + "...";
    }

    /// <summary>
    /// A network address (http, https, rtmp, rtsp), as opposed to a local file.
    /// </summary>
    public static bool IsOnlineVideoUrl(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }
        string lower = url.Trim().ToLower();
        return lower.StartsWith("http://") || lower.StartsWith("https://") || lower.StartsWith("rtmp://") || lower.StartsWith("rtsp://");
    }
}
