using System;
using System.IO;
using System.Linq;
using UnityEngine.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One run of the program through the host: its own settings files, its output captured.</summary>
public sealed class Session : IDisposable
{
    public readonly StringWriter Output = new StringWriter();
    readonly string dir = Directory.CreateTempSubdirectory("launcher-test").FullName;

    public Session(string javaAnswers = "{}", string screen = "1920x1080", string prefsFrom = null)
    {
        string prefs = Path.Combine(dir, "prefs.json");
        if (prefsFrom != null) File.Copy(prefsFrom, prefs);
        File.WriteAllText(Path.Combine(dir, "java.json"), javaAnswers);
        Environment.SetEnvironmentVariable("UNITY_PREFS", prefs);
        Environment.SetEnvironmentVariable("UNITY_JAVA_ANSWERS", Path.Combine(dir, "java.json"));
        Environment.SetEnvironmentVariable("UNITY_SCREEN", screen);
        Player.Out = Output;
        (PTInputManager.isConnectBlueTooth, PlayerData.HeadControl) = (false, true); // no remote: head control
        Mojing.SDK.Tracking = true; // a fresh device: the tracker runs, the head looks ahead
        Mojing.SDK.headPose.Orientation = UnityEngine.Quaternion.identity;
    }

    public string PrefsFile => Path.Combine(dir, "prefs.json");

    /// <summary>Writes a video file whose header gives its length in ms, as a real one's does; returns its path.</summary>
    public static string Video(string path, int ms)
    {
        byte[] Be(params int[] v) => v.SelectMany(x => BitConverter.GetBytes(x).Reverse()).ToArray();
        byte[] Box(string type, byte[] body) => Be(8 + body.Length).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
        var mvhd = new int[25];
        (mvhd[3], mvhd[4], mvhd[5], mvhd[6], mvhd[9], mvhd[13], mvhd[17], mvhd[24]) = (1000, ms, 0x10000, 0x1000000, 0x10000, 0x10000, 0x40000000, 2);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, Box("ftyp", System.Text.Encoding.ASCII.GetBytes("isom\0\0\u0002\0isom")).Concat(Box("moov", Box("mvhd", Be(mvhd)))).ToArray());
        return path;
    }

    public Session Start(string scene = "start") { Shell.Start(scene); return this; }

    /// <summary>Types the commands, as a user would at the host.</summary>
    public Session Do(params string[] commands)
    {
        foreach (string c in commands) Shell.Run(c);
        return this;
    }

    public string Show() { int at = Output.GetStringBuilder().Length; Shell.Run("show"); return Output.ToString().Substring(at); }

    /// <summary>A job that prints an exception doesn't work: every run ends without one.</summary>
    public void Dispose()
    {
        string output = Output.ToString();
        Player.Reset();
        Player.Out = Console.Out;
        foreach (string v in new[] { "UNITY_PREFS", "UNITY_JAVA_ANSWERS", "UNITY_SCREEN" }) Environment.SetEnvironmentVariable(v, null);
        Directory.Delete(dir, true);
        Assert.DoesNotContain("exception in", output);
    }
}
