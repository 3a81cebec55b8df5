/*
 * Global debug switches and a verbose log call gated on bOpenLog.
 */
using UnityEngine;



public class NDebug
{
    public static bool bTest = false;

    public static bool bOpenLog = false;

    //输出详细
    public static void v(string s, string  f)
    {
        if (NDebug.bOpenLog)
        {
        }
    }
}
