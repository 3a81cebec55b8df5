/// <summary>
/// 统计上报：把上报类型和键值对交给Android端
/// </summary>
public class ReportLogAndroidInterface : AndroidServiceBase
{
    /// <summary>
    /// Each member goes to Android as its name through ToString, so renaming one changes what is
    /// reported.
    /// </summary>
    public enum ReportType
    {
        PV,
        ACTIVE,
        WODIGE,
        VV,
        GameClick,
        STANDARD_REPORT_PLAY,
        Click,
        CLICK,
        ClickReport,
        ClickVent,
        Common,
        ENTER_FUNCTION,
        Info,
        JUMPTOVRMODE,
        Page,
        PageReport,
        PageView,
        Play,
        Type_F,
        VideoPlayer,
        View,
        VRSDK_LOCAL_PLAY,
    }

    /// <summary>
    /// The one shared instance, created when the class is first used.
    /// </summary>
    public static readonly ReportLogAndroidInterface Instance = new ReportLogAndroidInterface();

    /// <summary>
    /// keyValues alternates keys and values: "pagetype", "D_home", "clicktype", "play".
    /// </summary>
    public void ReportLogRequest(ReportType type, params string[] keyValues)
    {
        // The type's name and the key-value array go together to the static Java method reportLog.
        Java.CallStatic("reportLog", type.ToString(), keyValues);
    }
}
