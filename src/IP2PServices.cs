/// <summary>
/// P2P播放代理服务
/// </summary>
public abstract class IP2PServices
{
    /// <summary>
    /// The shared instance is the Android implementation, made once when the type is first used;
    /// the field is not readonly, so it can be replaced.
    /// </summary>
    public static IP2PServices Instance = new AndroidP2PServices();

    public abstract void Init();
    public abstract int InitProxy(string url);
    public abstract void P2PInit();
    public abstract void P2PUnInit();
    public abstract int P2PStartPlay(string qstp);
    public abstract void P2PStopPlay();
    public abstract bool P2PActive();
    public abstract int P2PGetSpeed();
}
