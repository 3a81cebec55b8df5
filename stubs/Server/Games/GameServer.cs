// Stand-in for the game CMS (a small replacement, not the product's server): the CMS serves static files, and this
// answers each GET on 127.0.0.1 with the file of its data folder at the request's path, e.g.
//   /20160412/resource/android/list/gamejingnei/new.js        the recommended list's first page (with "version")
//   /20160412/resource/android/list/gamejingnei/{version}/{n}.js   its page n
//   /20160412/resource/detail/{id}.js                          a game's detail
// and 404 when there is no such file. UNITY_HOST_MAP points the code's CMS hosts at it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading.Tasks;

public sealed class GameServer : LoopbackServer
{
    readonly string dataDir;

    /// <summary>The paths asked for, in order.</summary>
    public List<string> Requests { get; } = new List<string>();

    /// <summary>Serves dataDir on the port (0: a free one) until disposed.</summary>
    public GameServer(string dataDir = null, int port = 0)
    {
        this.dataDir = Path.GetFullPath(dataDir ?? Path.Combine(AppContext.BaseDirectory, "GameData"));
        Start(port);
    }

    /// <summary>The UNITY_HOST_MAP value for this server: the public CMS and the LAN test server.</summary>
    public string HostMap => "http://game-cms.example=" + Url + ",http://192.168.12.58:3333=" + Url;

    protected override async Task Handle(HttpListenerContext context)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
        lock (Requests) Requests.Add(path);
        string file = Path.GetFullPath(Path.Combine(dataDir, path.TrimStart('/')));
        bool found = file.StartsWith(dataDir + Path.DirectorySeparatorChar) && File.Exists(file);
        context.Response.StatusCode = found ? 200 : 404;
        if (found) await context.Response.OutputStream.WriteAsync(File.ReadAllBytes(file));
        context.Response.Close();
    }

    /// <summary>dotnet run --project stubs/Server/Games [-- data-folder [port]]; Enter stops it.</summary>
    public static void Main(string[] args)
    {
        using var server = new GameServer(args.Length > 0 ? args[0] : null, args.Length > 1 ? int.Parse(args[1]) : 8091);
        Console.WriteLine("game CMS stand-in: " + server.Url + " serving " + server.dataDir);
        Console.WriteLine("UNITY_HOST_MAP=" + server.HostMap);
        Console.ReadLine();
    }
}
