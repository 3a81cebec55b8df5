using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// 订阅后台的接口地址与请求参数：正式或测试环境由 bOnlineURL 决定（安卓端 getCurrentHuanjing 给出）
/// </summary>
public static class HttpHelper
{
    public static bool bOnlineURL = true;

    /// <summary>
    /// The rating sign's secret: the setting SUBSCRIPTION_GRADE_KEY, never written in the code.
    /// </summary>
    public static string GRADE_KEY
    {
        get { return Environment.GetEnvironmentVariable("SUBSCRIPTION_GRADE_KEY") ?? string.Empty; }
    }

    private static string Domain
    {
        get { return bOnlineURL ? "http://album.example/" : "http://album-test.example/"; }
    }

    // 订阅列表（POST）
    public static string GetDataListURL()
    {
        return Domain + "album/list";
    }

    // 资源详情（POST）
    public static string GetDetailURL()
    {
        return Domain + "album/detail";
    }

    // 评分（GET），调用方在后面接 "&page=..."
    public static string GetGradeURL()
    {
        return Domain + "comment/grade?requester=U3D";
    }

    /// <summary>
    /// Now since 1970: in seconds, else in milliseconds.
    /// </summary>
    public static string GetTimeStamp(bool bSecond)
    {
        long ms = DateUtil.getTimeStamp();
        return Convert.ToString(bSecond ? ms / 1000 : ms);
    }

    /// <summary>
    /// The body posted: the query itself.
    /// </summary>
    public static string GetNetStr(string param)
    {
        return param;
    }

    public static string Md5(string text)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(text));
        return BitConverter.ToString(hash).Replace("-", string.Empty);
    }
}
