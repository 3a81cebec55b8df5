// Stand-in for the subscription back end, which isn't here: a small HTTP server on 127.0.0.1 that answers the
// subscription list, a resource's detail and its rating from a data folder, by the request's own parameters:
//   POST /album/list     body uid=..   -> list/<uid>.json (the user's res_list; none: an empty list)
//   POST /album/detail   body album_id=..&id=..   -> detail/<album_id>_<id>.json
//   GET  /comment/grade?res_id=..&page=..&page_num=..&res_type=..&sign=..   -> grade/<res_id>.json, when the sign is
//        md5(page+res_id+page_num+res_type+key) with the key of the setting SUBSCRIPTION_GRADE_KEY
//   GET  /img/<file>     -> img/<file> (the thumbnails)
// A missing file answers 404, a wrong sign 403.
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public sealed class SubscriptionServer : LoopbackServer
{
    readonly string data;

    /// <summary>Serves the data folder on 127.0.0.1, on the port given or else a free one.</summary>
    public SubscriptionServer(string dataFolder, int port = 0)
    {
        data = dataFolder;
        Start(port);
    }

    public static void Main(string[] args)
    {
        string folder = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "SubscriptionData");
        using var server = new SubscriptionServer(folder, args.Length > 1 ? int.Parse(args[1]) : 0);
        Console.WriteLine("subscription server: " + server.Url + " serving " + Path.GetFullPath(folder));
        Console.WriteLine("UNITY_HOST_MAP=http://album.example=" + server.Url + ",http://album-test.example=" + server.Url +
                          ",http://img.album.example=" + server.Url + "/img");
        Console.ReadLine();
    }

    protected override Task Handle(HttpListenerContext c)
    {
        try { Answer(c); }
        catch (Exception e) { Reply(c, 500, e.Message); }
        return Task.CompletedTask;
    }

    void Answer(HttpListenerContext c)
    {
        string path = c.Request.Url.AbsolutePath;
        var query = HttpUtility.ParseQueryString(c.Request.Url.Query);
        if (c.Request.HttpMethod == "POST")
            using (var body = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                query = HttpUtility.ParseQueryString(body.ReadToEnd());
        switch (path)
        {
            case "/album/list":
                string list = Read("list", query["uid"] + ".json") ?? "[]";
                Reply(c, 200, "{\"status\":\"0\",\"msg\":\"ok\",\"data\":{\"res_list\":" + list + "}}");
                return;
            case "/album/detail":
                Found(c, Read("detail", query["album_id"] + "_" + query["id"] + ".json"));
                return;
            case "/comment/grade":
                string signed = query["page"] + query["res_id"] + query["page_num"] + query["res_type"] + Environment.GetEnvironmentVariable("SUBSCRIPTION_GRADE_KEY");
                if (query["sign"] != Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(signed))))
                    Reply(c, 403, "{\"status\":\"1\",\"msg\":\"bad sign\"}");
                else
                    Found(c, Read("grade", query["res_id"] + ".json"));
                return;
        }
        string file = path.StartsWith("/img/") ? Path.Combine(data, "img", Path.GetFileName(path)) : null;
        if (file == null || !File.Exists(file)) { Reply(c, 404, "not found"); return; }
        Send(c, 200, File.ReadAllBytes(file));
    }

    /// <summary>A data file's text; null when there's none. Names are kept to one file name inside the folder.</summary>
    string Read(string folder, string name)
    {
        string file = Path.Combine(data, folder, Path.GetFileName(name));
        return File.Exists(file) ? File.ReadAllText(file) : null;
    }

    static void Found(HttpListenerContext c, string json)
    {
        if (json == null) Reply(c, 404, "{\"status\":\"1\",\"msg\":\"not found\"}");
        else Reply(c, 200, "{\"status\":\"0\",\"msg\":\"ok\",\"data\":" + json + "}");
    }

    static void Reply(HttpListenerContext c, int status, string text) => Send(c, status, Encoding.UTF8.GetBytes(text));

    static void Send(HttpListenerContext c, int status, byte[] body)
    {
        c.Response.StatusCode = status;
        c.Response.OutputStream.Write(body, 0, body.Length);
        c.Response.Close();
    }
}
