/// <summary>
/// 启动跳转：从Android启动Intent读取参数，决定进入的场景
/// </summary>
public abstract class JumpLogicBase
{
    /// <summary>
    /// The scene the launch asks for; empty when this launch isn't of this kind.
    /// </summary>
    public abstract string GetTargetScene();

    public static string GetIntentData(string key)
    {
        return AndroidActivity.Current().CallStatic<string>("getIntentData", key);
    }

    public static int GetIntIntentData(string key)
    {
        return AndroidActivity.Current().CallStatic<int>("getIntIntentData", key);
    }

    public static bool GetBooleanIntentData(string key)
    {
        return AndroidActivity.Current().CallStatic<bool>("getBooleanIntentData", key);
    }
}
