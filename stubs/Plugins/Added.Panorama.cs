// Members of the plugin stand-ins that the panorama viewers call (stand-ins, not the plugins' code): iTween's
// MoveTo, which moves the object on the simulated clock, and the video player's file name and state.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public partial class iTween
{
    Hashtable args;
    Vector3 from, to;
    float delay, time = 1, elapsed;
    bool local, started;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>
    /// Moves to the given x, y, z (world, or local with "islocal") over "time" seconds after "delay"; the easing is not
    /// modelled. As iTween does for calls made every frame, the same move again leaves the running one, another replaces it.
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running.args.Count == args.Count && args.Keys.Cast<object>().All(k => Equals(running.args[k], args[k]))) return;
            Destroy(running);
        }
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.local = args.ContainsKey("islocal") && (bool)args["islocal"];
        Vector3 p = tween.Position;
        tween.to = new Vector3(Get(args, "x", p.x), Get(args, "y", p.y), Get(args, "z", p.z));
        tween.delay = Get(args, "delay", 0);
        tween.time = Get(args, "time", 1);
    }

    static float Get(Hashtable args, string key, float value) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;

    Vector3 Position
    {
        get => local ? transform.localPosition : transform.position;
        set { if (local) transform.localPosition = value; else transform.position = value; }
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!started) { started = true; from = Position; }
        float k = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
        Position = Vector3.Lerp(from, to, k);
        if (k >= 1) Destroy(this);
    }
}

public partial class MediaPlayerCtrl
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    string fileName = "";

    /// <summary>Naming a file opens it, as the plugin does for a new name; an empty name leaves the player as it is.</summary>
    public string m_strFileName
    {
        get => fileName;
        set { fileName = value; if (!string.IsNullOrEmpty(value)) Load(value, 0); }
    }

    public MEDIAPLAYER_STATE GetCurrentState()
    {
        if (movie.Failed) return MEDIAPLAYER_STATE.ERROR;
        if (!movie.Ready) return MEDIAPLAYER_STATE.NOT_READY;
        if (movie.Duration > 0 && movie.Position >= movie.Duration) return MEDIAPLAYER_STATE.END;
        return movie.Playing ? MEDIAPLAYER_STATE.PLAYING : MEDIAPLAYER_STATE.PAUSED;
    }
}
