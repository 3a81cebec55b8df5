/*
 * Abstract base from which each player backend derives, so callers drive any backend through one
 * set of calls. These cover playing and seeking a url, sizing the screen, 3D mode and subtitles.
 * Callbacks report info, errors, start, end and seek completion.
 */
using System;
using UnityEngine;

/// <summary>
/// 播放器后端(软解/硬解)的统一接口，时间单位为毫秒
/// </summary>
public abstract class IMediaController : MonoBehaviour
{
    /// <summary>
    /// 字幕显示
    /// </summary>
    public UILabel m_SubTitleText;

    public abstract void Stop();
    public abstract void Pause();
    public abstract void Play();
    public abstract void SetScreenSize(int width, int height, bool aspect = true);
    public abstract void PlayMovie(string url, bool is3D, int startTime = 0);
    public abstract int GetDuration();
    public abstract int GetSeekPosition();
    public abstract void SetSeekPosition(int position);
    public abstract int GetDownLoadSpeed();
    public abstract void TrunVideoScreen();
    public abstract void SetPlayMode(bool bIs3DMode);
    /// <summary>
    /// Info, error, end, start and seek-complete events reach the caller only through the callbacks
    /// set here.
    /// </summary>
    public abstract void SetInfoCallBack(Action<int, object> onInfo);
    public abstract void SetErrorCallBack(Action<int, int> onError);
    public abstract void SetOnEndCallBack(Action onEnd);
    public abstract void SetOnStartCallBack(Action onStart);
    public abstract void SetOnSeekComplateCallBack(Action onSeekEnd);
    public abstract void setSubTitleIndex(int index);
    public abstract int GetDecodeType();

    /// <summary>
    /// 3D片源的画面按单眼缩放(在线播放器按片源设置，此处的播放器替身不绘制画面)
    /// </summary>
    public bool Scale3DTexture { get; set; }
}
