/// <summary>
/// 本地视频的相关服务
/// </summary>
public interface ILocalVideoService
{
    /// <summary>
    /// 获取文件的类型
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    int CheckVideoType(string path);
	/// <summary>
	/// 是否需要android播放器播放
	/// </summary>
	/// <param name="strUrl"></param>
	/// <returns></returns>
    bool UseHardMideaPlayer(string strUrl, string bytesize);
    /// <summary>
    /// 加载本地历史记录
    /// </summary>
    /// <param name="path"></param>
    void LoadHistory(string path);
    /// <summary>
    /// 保存本地历史记录
    /// </summary>
    /// <param name="path"></param>
    void SaveHistory(string json);
}
