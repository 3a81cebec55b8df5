using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The local video scene's jobs, run through the host as a user would.</summary>
public class LocalVideoTests : IDisposable
{
    readonly string dir = Directory.CreateTempSubdirectory("local-video").FullName;

    public void Dispose() => Directory.Delete(dir, true);

    /// <summary>A file whose header gives the duration in ms, as a video's does.</summary>
    string Video(string name, int ms)
    {
        byte[] Box(string type, byte[] data)
        {
            var b = new byte[8 + data.Length];
            BitConverter.GetBytes(b.Length).CopyTo(b, 0); Array.Reverse(b, 0, 4);
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(b, 4); data.CopyTo(b, 8);
            return b;
        }
        byte[] Be(params int[] v) { var b = new byte[v.Length * 4]; for (int i = 0; i < v.Length; i++) { BitConverter.GetBytes(v[i]).CopyTo(b, i * 4); Array.Reverse(b, i * 4, 4); } return b; }
        var mvhd = new System.Collections.Generic.List<byte>(Be(0, 0, 0, 1000, ms, 0x10000));
        mvhd.AddRange(new byte[] { 1, 0 }); mvhd.AddRange(new byte[10]);
        mvhd.AddRange(Be(0x10000, 0, 0, 0, 0x10000, 0, 0, 0, 0x40000000)); mvhd.AddRange(new byte[24]); mvhd.AddRange(Be(2));
        var file = new System.Collections.Generic.List<byte>(Box("ftyp", System.Text.Encoding.ASCII.GetBytes("isom\0\0\u0002\0isomiso2mp41")));
        file.AddRange(Box("moov", Box("mvhd", mvhd.ToArray())));
        string path = Path.Combine(dir, name);
        File.WriteAllBytes(path, file.ToArray());
        return path;
    }

    [Fact]
    public void Scratch()
    {
        string a = Video("a.mp4", 125000);
        string answers = "{\"isLocalVideoViewMode\": true, \"getMaxVolume\": 15, \"getVolume\": 7, \"getBrightness\": 5, \"localVideoIsNeedSystemPlay\": \"1\","
            + "\"getLocalVideoList\": [{\"name\": \"Movies\", \"path\": \"" + dir + "\", \"videos\": [{\"name\": \"a.mp4\", \"path\": \"" + a + "\", \"size\": \"1000\"}]}]}";
        using var s = new Session(answers);
        s.Start("start").Do("wait 0.2", "remote on");
        s.Start("local_video").Do("wait 1", "down", "wait 0.5", "ok", "wait 1", "ok", "wait 1",
            "send PlayVideoHandle LocalHistoryCallback {\"name\":\"a.mp4\",\"path\":\"" + a + "\",\"is3d\":0,\"playtime\":60000}", "wait 3", "ok", "wait 1");
        string show = s.Show();
        File.WriteAllText("/tmp/scratch/out.txt", s.Output.ToString());
    }
}
