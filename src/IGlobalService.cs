/// <summary>
/// 全局相关的服务
/// </summary>
public interface IGlobalService
{
    /// <summary>
    /// 获取服务器的时间，需要进行网络请求
    /// </summary>
    void GetServerTime();

    /// <summary>
    /// Volume is set and read as an integer level, with GetMaxVolume giving the top level.
    /// Brightness is set as a float but read back as an int, so a value may not round-trip exactly.
    /// </summary>
    void SaveInitVolume();
    void RestoreInitVolume();
    int GetMaxVolume();
    void SetVolume(int volume);
    int GetVolume();

    void InitSceneBrightness();
    void InitPlayerBrightness();
    void SetBrightness(float brightness);
    int GetBrightness();

    /// <summary>
    /// The result may be NotReachable (-1), which has the same value as NoneOrUnknown and differs
    /// from Unknown (0).
    /// </summary>
    NetworkStatus GetNetworkStatus();

    bool IsHdEnabled();
    int GetHdTestResult();
    bool IsAllowGprsDownload();
    bool IsLogin();

    void Quit();
    /// <summary>
    /// Parameters are an ordered list of pairs rather than a dictionary, so their order and any
    /// repeated keys are passed through.
    /// </summary>
    void ReportLog(ReportLogAndroidInterface.ReportType reportType,
        System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> parameters);
}
