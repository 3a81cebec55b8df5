/*
 * Assembles analytics events as ordered key-value lists and hands each one to
 * Services.GlobalService.ReportLog with a report type. PV is used for page views, ACTIVE for the
 * downloaded event, WODIGE for detail-button clicks and VV for video playback. Each call builds a
 * fresh list, so callers share no state. The local and panorama variants send identical payloads,
 * while the online variants have empty bodies and send nothing.
 */
using System;
using System.Collections.Generic;

public class ReportHelper
{
    //举报积木
    public static void ReportListWinPV()
    {
        // The album list page view carries only the pagetype.
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        reportList.Add(new KeyValuePair<string, string>("pagetype", "D_album"));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.PV, reportList);
    }

    public static void ReportLocalVideoDetailWinPV(int res_id, string res_subscription_type)
    {
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        // Detail page views send the pagetype, the resource id as text and the subscription type,
        // in that order.
        reportList.Add(new KeyValuePair<string, string>("pagetype", "D_album_detail"));
        reportList.Add(new KeyValuePair<string, string>("album_videoid", Convert.ToString(res_id)));
        reportList.Add(new KeyValuePair<string, string>("album_typeid", res_subscription_type));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.PV, reportList);
    }

    public static void ReportPanoVideoDetailWinPV(int res_id, string res_subscription_type)
    {
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        reportList.Add(new KeyValuePair<string, string>("pagetype", "D_album_detail"));
        reportList.Add(new KeyValuePair<string, string>("album_videoid", Convert.ToString(res_id)));
        reportList.Add(new KeyValuePair<string, string>("album_typeid", res_subscription_type));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.PV, reportList);
    }

    /// <summary>
    /// Empty body: online detail views send no report.
    /// </summary>
    public static void ReportOnlineVideoDetailWinPV()
    {
        //Do Nothing
    }

    //举报Action 特有
    public static void ReportDownloadedActive(string title, string albumid, string album_videoid, string res_subscription_type)
    {
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        // t and tpos are fixed at 10 and 0; the other four fields are passed through as given.
        reportList.Add(new KeyValuePair<string, string>("t", "10"));
        reportList.Add(new KeyValuePair<string, string>("tpos", "0"));
        reportList.Add(new KeyValuePair<string, string>("title", title));
        reportList.Add(new KeyValuePair<string, string>("albumid", albumid));
        reportList.Add(new KeyValuePair<string, string>("album_videoid", album_videoid));
        reportList.Add(new KeyValuePair<string, string>("album_typeid", res_subscription_type));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.ACTIVE, reportList);
    }

    //详情页 Button点击上报
    public static void ReportLocalVideoButtonClick(int res_id, string res_subscription_type, string clickType)
    {
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        reportList.Add(new KeyValuePair<string, string>("pagetype", "D_album_detail"));
        reportList.Add(new KeyValuePair<string, string>("album_videoid", Convert.ToString(res_id)));
        reportList.Add(new KeyValuePair<string, string>("album_typeid", res_subscription_type));
        // Click reports add clicktype to the detail-page fields, with values such as download or
        // play from the local detail window.
        reportList.Add(new KeyValuePair<string, string>("clicktype", clickType));
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.WODIGE, reportList);
    }

    public static void ReportPanoVideoButtonClick(int res_id, string res_subscription_type, string clickType)
    {
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        reportList.Add(new KeyValuePair<string, string>("pagetype", "D_album_detail"));
        reportList.Add(new KeyValuePair<string, string>("album_videoid", Convert.ToString(res_id)));
        reportList.Add(new KeyValuePair<string, string>("album_typeid", res_subscription_type));
        reportList.Add(new KeyValuePair<string, string>("clicktype", clickType));
        // Same payload and report type as the local click report.
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.WODIGE, reportList);
    }

    public static void ReportOnlineVideoButtonClick()
    {
        //Do Nothing
    }

    //视频交互上报
    public static void ReportLocalVideoVV(int type, string videoID, string albumid, long _FirstShowTime, float _playStartTime) //value ="1"视频层显示成功,"7"退出视频
    {
        List<KeyValuePair<string, string>> reportList = new List<KeyValuePair<string, string>>();
        // When DYManager.BeLaunchVideo is set, the pagetype comes from
        // SubscriptionJumpLogic.SingleScreenType instead of the detail page name.
        if (DYManager.BeLaunchVideo)
        {
            reportList.Add(new KeyValuePair<string, string>("pagetype", SubscriptionJumpLogic.SingleScreenType));
        }
        else
        {
            reportList.Add(new KeyValuePair<string, string>("pagetype", "D_album_detail"));
        }
            
        reportList.Add(new KeyValuePair<string, string>("type", Convert.ToString(type)));
        reportList.Add(new KeyValuePair<string, string>("album_videoid", videoID));
        reportList.Add(new KeyValuePair<string, string>("albumid", albumid));
        
        //统计持续时间 单位秒
        long content_lasting_time = 0;
        float exit_lasting_time = 0;
        switch (type)
        {
            case 1: //1视图已正常加载（调起次数）
                break;
            case 2: //2退出视频（退出成功次数）
                // ltime subtracts _FirstShowTime from DateUtil.getTimeStamp(), so both must use
                // the same unit; for example 1060 minus 1000 gives ltime 60.
                content_lasting_time = DateUtil.getTimeStamp() - _FirstShowTime;
                reportList.Add(new KeyValuePair<string, string>("ltime", Convert.ToString(content_lasting_time))); 
                break;

            case 7: //7视频流程结束，正常退出(秒)
                // utime3 uses Unity's Time.time, seconds since startup, so _playStartTime must
                // come from Time.time too; for example 125.5 minus 20 gives 105.5.
                exit_lasting_time =  UnityEngine.Time.time-_playStartTime;
                reportList.Add(new KeyValuePair<string, string>("utime3", Convert.ToString(exit_lasting_time))); 
                break;
        }
        // The log line prints both durations even for types that do not report them.
        NDebug.v("DYVideoWin.RepartVideoTime", "视频上报 type:" + type + " 调起ltime3:" + content_lasting_time + " 退出utime:" + exit_lasting_time);
        Services.GlobalService.ReportLog(ReportLogAndroidInterface.ReportType.VV, reportList);
    }

}
