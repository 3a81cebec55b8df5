using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.Host;

/// <summary>The host's typed commands (see README.md): remote keys, Escape, touch, gaze and head, messages from the Android side, pause and resume, waiting, the screen dump.</summary>
public static class Shell
{
    const string Remote = "PTInputManager";

    public static void Start(string scene)
    {
        Player.Reset();
        SceneTable.Register();
        Player.LoadNow(scene);
    }

    /// <summary>Runs one command line; false once the program has quit.</summary>
    public static bool Run(string line)
    {
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return true;
        string rest = w.Length > 1 ? w[1] : "";
        switch (w[0])
        {
            case "ok": case "back": case "menu": case "up": case "down": case "left": case "right":
                string key = w[0] == "ok" || w[0] == "back" || w[0] == "menu" ? w[0].ToUpperInvariant() : w[0].ToUpperInvariant() + "_BUTTON";
                SendJava(Remote, "TelvafenDownBtn", key);
                Player.Frame();
                SendJava(Remote, "TelvafenUpBtn", key);
                break;
            case "remote":
                SendJava(Remote, "TelvafenStatus", rest == "on" ? "CONNECT_SUCCED" : "CONNECT_FAILED");
                break;
            case "esc": Input.Press(KeyCode.Escape); break;
            case "touch": Input.Touch(); break;
            case "gaze": // gaze <object path> [<x> <y>]: the ray hits the object's centre, or that local point of it
                string[] g = rest.Split(' ');
                float x = 0, y = 0;
                bool at = g.Length > 2 && float.TryParse(g[^2], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                    && float.TryParse(g[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
                string path = at ? string.Join(" ", g[..^2]) : rest;
                Physics.gazePoint = at ? new Vector3(x, y, 0) : Vector3.zero;
                Physics.gazeTarget = path == "" ? null : GameObject.Find(path);
                if (path != "" && Physics.gazeTarget == null) Player.Print("gaze: no object " + path);
                break;
            case "head":
                float[] e = Array.ConvertAll(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries), s => float.Parse(s, CultureInfo.InvariantCulture));
                Mojing.SDK.headPose.Orientation = Quaternion.Euler(e[0], e[1], e[2]);
                break;
            case "send":
                string[] a = rest.Split(' ', 3);
                SendJava(a[0], a[1], a.Length > 2 ? a[2] : "");
                break;
            case "pause": case "resume": // the application leaves and comes back, as Unity tells every object
                Player.SendAll("OnApplicationPause", w[0] == "pause");
                Player.SendAll("OnApplicationFocus", w[0] == "resume");
                break;
            case "wait":
                Player.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return !Player.QuitRequested;
            case "show":
                Player.Out.Write(Player.Dump());
                break;
            case "quit":
                return false;
            default:
                Player.Print("unknown command: " + w[0]);
                return true;
        }
        Player.Frame();
        return !Player.QuitRequested;
    }

    /// <summary>UnitySendMessage from the Android side: the named object gets the message with the text.</summary>
    static void SendJava(string objectName, string method, string text)
    {
        GameObject go = GameObject.Find(objectName);
        if (go == null) Player.Print("send: no object " + objectName);
        else go.SendMessage(method, text, SendMessageOptions.DontRequireReceiver);
    }
}
