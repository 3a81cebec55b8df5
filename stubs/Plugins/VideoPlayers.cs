// Stand-ins for the video player plugins (MediaPlayerCtrl, the hard decoder; BFMovie with PlayMovietListener and
// BFScreenSphereInside, the soft decoder): a renderer and a device that aren't here, not the plugins' code. A local
// file that is missing reports an error (10200). An http(s) URL is requested (through UNITY_HOST_MAP, as WWW does);
// no answer or an error status reports the error for an unreachable source: Android's MediaPlayer's what 1, extra
// -1004 from MediaPlayerCtrl, 10200 from BFMovie. Otherwise the video is ready on the next frame, its position runs
// on the simulated clock while playing, its duration is read from the file or the reply's body with TagLibSharp
// where it can be (0, a live stream, for a URL it can't request or a body without a readable length), and the end
// callback fires once at the end.
using System;
using System.IO;
using UnityEngine;

/// <summary>What both players share: the opened source, its duration and the position on the clock.</summary>
class StandInMovie
{
    public const int PlayError = 10200;
    public bool Ready, Playing, Failed;
    /// <summary>The source couldn't be requested or answered an error status.</summary>
    public bool Unreachable;
    public int Duration;
    float position;
    bool ended;
    System.Threading.Tasks.Task<(byte[] body, string error)> request;
    string requested;

    public int Position => (int)position;

    /// <summary>A URL with a scheme other than file: is a stream (http and https are requested); anything else is a file of this machine.</summary>
    public void Open(string url, int startTime)
    {
        string path = url.StartsWith("file:/") ? url.Substring("file:/".Length) : url;
        bool stream = path.Contains("://");
        Failed = !stream && !File.Exists(path);
        Unreachable = false;
        requested = path;
        request = path.StartsWith("http://") || path.StartsWith("https://") ? WWW.Request(path) : null;
        Duration = !stream && !Failed ? Length(path) : 0;
        position = startTime;
        Ready = false; Playing = true; ended = false;
    }

    /// <summary>The source is open once a requested URL's reply is in (the clock doesn't run ahead of the network).</summary>
    public void Opened()
    {
        if (request == null) return;
        (byte[] body, string error) = request.Result;
        request = null;
        if (error != null) { Failed = Unreachable = true; return; }
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Path.GetExtension(new Uri(requested).AbsolutePath));
        File.WriteAllBytes(file, body);
        Duration = Length(file);
        File.Delete(file);
    }

    static int Length(string file)
    {
        try { using (var f = TagLib.File.Create(file)) return (int)f.Properties.Duration.TotalMilliseconds; }
        catch (Exception) { return 0; }
    }

    public void Seek(int ms) => position = Math.Max(0, Duration > 0 ? Math.Min(ms, Duration) : ms);

    public void Close() { Ready = false; Playing = false; }

    /// <summary>One frame: true once when the end is reached.</summary>
    public bool Advance()
    {
        if (!Ready || !Playing || ended) return false;
        position += Time.deltaTime * 1000f;
        if (Duration <= 0 || position < Duration) return false;
        position = Duration;
        ended = true; Playing = false;
        return true;
    }
}

public partial class MediaPlayerCtrl : MonoBehaviour
{
    public GameObject m_TargetMaterial;
    public GameObject m_TargetMaterial_right;
    public bool OnApplicationResumePlay = true;
    public Action OnReady;
    public Action OnEnd;
    public Action<int, int> OnErrorBack;
    public float volume = 1f;
    readonly StandInMovie movie = new StandInMovie();
    bool loading;

    public void Load(string url, int startTime) { movie.Open(url, startTime); loading = true; }
    public void Play() => movie.Playing = true;
    public void Pause() => movie.Playing = false;
    public void Stop() { movie.Playing = false; loading = false; }
    public void UnLoad() { movie.Close(); loading = false; }
    public int GetDuration() => movie.Duration;
    public int GetSeekPosition() => movie.Position;
    public void SeekTo(int ms) => movie.Seek(ms);
    public void SetVolume(float v) => volume = v;
    protected internal override string DumpInfo() =>
        m_TargetMaterial == null ? null : "target=" + m_TargetMaterial.name + (m_TargetMaterial_right == null ? "" : " right=" + m_TargetMaterial_right.name);

    void Update()
    {
        if (loading)
        {
            loading = false;
            movie.Opened();
            if (movie.Failed) { OnErrorBack?.Invoke(movie.Unreachable ? 1 : StandInMovie.PlayError, movie.Unreachable ? -1004 : 0); return; }
            movie.Ready = true;
            OnReady?.Invoke();
            return;
        }
        if (movie.Advance()) OnEnd?.Invoke();
    }
}

public class PlayMovietListener
{
    public readonly BFMovie Movie;
    public PlayMovietListener(BFMovie movie) { Movie = movie; }
}

public class BFScreenSphereInside : MonoBehaviour
{
    public Texture2D texture;
    public void SetTexture(Texture2D t) => texture = t;
}

public class BFMovie : MonoBehaviour
{
    public Action<int, object> OnInfoCallBack;
    public Action<int> OnErrorCallback;
    public Action OnEnd, OnStart, OnSeekComplate;
    public bool flipped, is3D, logEnabled = true;
    public BFScreenSphereInside screen;
    readonly StandInMovie movie = new StandInMovie();
    bool loading;

    public bool IsInitPtr => movie.Ready;

    public void PlayPanorama(string url, int startTime, PlayMovietListener listener, BFScreenSphereInside screen)
    {
        this.screen = screen;
        PlayMovie(url, startTime, listener);
    }

    public void PlayMovie(string url, int startTime, PlayMovietListener listener) { movie.Open(url, startTime); loading = true; }
    public void Resume() => movie.Playing = true;
    public void Pause() => movie.Playing = false;
    public void Stop() { movie.Close(); loading = false; }
    public void CheckDestroy() { }
    public void SetScreenSize(int width, int height, bool aspect) { }
    public void SetLogEnabled(bool enabled) => logEnabled = enabled;
    public int GetDuration() => movie.Duration;
    public int Current() => movie.Position;
    public void Seek(int ms) { movie.Seek(ms); OnSeekComplate?.Invoke(); }
    public int GetDownLoadSpeed() => 0;
    public void FlipLR() => flipped = !flipped;
    public void SwitchTo3D(bool on) => is3D = on;
    public void SwitchTo2D() => is3D = false;

    void Update()
    {
        if (loading)
        {
            loading = false;
            movie.Opened();
            if (movie.Failed) { OnErrorCallback?.Invoke(StandInMovie.PlayError); return; }
            movie.Ready = true;
            OnStart?.Invoke();
            OnInfoCallBack?.Invoke(704, null);
            return;
        }
        if (movie.Advance()) OnEnd?.Invoke();
    }
}
