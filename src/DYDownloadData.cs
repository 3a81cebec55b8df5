using System;
using System.Linq;
using LitJson;

/// <summary>
/// Dy download data.
/// </summary>
public class DYDownloadData
{
    public DYDownloadData()
    {
    }

    /// <summary>
    /// Each key is read only when its name appears in the raw text. Missing keys leave the defaults
    /// 0, 0 and null.
    /// </summary>
    public DYDownloadData(string json)
    {
        JsonData jd = JsonMapper.ToObject(json);
        if (json.Contains("progress"))
        {
            // The host sends a percentage, for example 45 becomes 0.45.
            Progress = float.Parse(jd["progress"].ToString()) / 100f;
        }
        if (json.Contains("id"))
        {
            Id = int.Parse(jd["id"].ToString());
        }		
        /* 返回下载状态
         * 任务状态(1：暂停，2：下载中，3：下载成功，4：等待下载，0:未知错误)*/
        if (json.Contains("downloadstate"))
        {
            DownloadStatus = jd["downloadstate"].ToString();
        }
    }

	
    public float Progress
    {
        get;
        set;
    }

    public int Id
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the download status.
    /// 订阅模块返回这个字段，1表示暂停状态
    /// </summary>
    /// <value>The status.</value>
    public string DownloadStatus
    {
        get;
        set;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="DYDownloadData"/> is paused.
    /// </summary>
    /// <value><c>true</c> if is paused; otherwise, <c>false</c>.</value>
    public bool IsPaused
    { 
        get
        {
            // States: 1 paused, 2 downloading, 3 done, 4 waiting, 0 error.
            return DownloadStatus == "1";			
        } 
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="DYDownloadData"/> is completed.
    /// </summary>
    /// <value><c>true</c> if is completed; otherwise, <c>false</c>.</value>
    public bool IsCompleted
    {
        get
        {
            return DownloadStatus == "3";			
        }
    }
}
