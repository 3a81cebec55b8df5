// Stand-in for the online video catalogue server (a small replacement, not the product's server): it answers on
// 127.0.0.1 from its data folder by the request's own parameters. Paths below /android/, ending in .js:
//   list/{index}/{page}.js         page {page} (from 1, PageSize items) of the array list/{index}.json: {"total":n,"data":[...]}
//   filter/{index}/{area}_{cate}_{year}_{hd}/{page}.js   the same, of the items whose "area", "cate", "year" and "hd"
//                                  ids match (0 matches any)
//   {path}.js                      the file {path}.json (live/list.json, filter.json), else the entry {id} of the
//                                  object {dir}.json for {dir}/{id}.js (detail/1101.js: detail.json's "1101")
// Any other path is a file of the data folder as it is (the posters in img/).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

public sealed class CatalogueServer : LoopbackServer
{
    public const int PageSize = 20;
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    readonly string dataDir;

    /// <summary>Serves dataDir on the port (0: a free one) until disposed.</summary>
    public CatalogueServer(string dataDir, int port = 0)
    {
        this.dataDir = dataDir;
        Start(port);
    }

    protected override async Task Handle(HttpListenerContext context)
    {
        byte[] body = Answer(Uri.UnescapeDataString(context.Request.Url.AbsolutePath));
        context.Response.StatusCode = body == null ? 404 : 200;
        await context.Response.OutputStream.WriteAsync(body ?? new byte[0]);
        context.Response.Close();
    }

    /// <summary>The reply to a path, or null when the data folder has nothing for it.</summary>
    public byte[] Answer(string path)
    {
        const string root = "/android/";
        if (path.Contains("..")) return null;
        if (!path.StartsWith(root) || !path.EndsWith(".js"))
        {
            string file = Path.Combine(dataDir, path.TrimStart('/'));
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }
        string[] parts = path.Substring(root.Length, path.Length - root.Length - 3).Split('/');
        string json;
        if (parts[0] == "list" && parts.Length == 3) json = Page(parts[1], null, parts[2]);
        else if (parts[0] == "filter" && parts.Length == 4) json = Page(parts[1], parts[2].Split('_'), parts[3]);
        else json = Read(Path.Combine(parts) + ".json") ?? Read(Path.Combine(parts[..^1]) + ".json", parts[^1]);
        return json == null ? null : Encoding.UTF8.GetBytes(json);
    }

    /// <summary>A JSON file of the data folder, or its entry key when a key is given; null when there is none.</summary>
    string Read(string file, string key = null)
    {
        file = Path.Combine(dataDir, file);
        if (!File.Exists(file)) return null;
        string text = File.ReadAllText(file);
        return key == null ? text : (JsonNode.Parse(text) as JsonObject)?[key]?.ToJsonString(Options);
    }

    string Page(string index, string[] filter, string page)
    {
        string list = Read(Path.Combine("list", index + ".json"));
        if (list == null || !int.TryParse(page, out int number) || number < 1) return null;
        var items = JsonNode.Parse(list).AsArray().Where(item => Matches(item, filter)).ToList();
        var data = new JsonArray(items.Skip((number - 1) * PageSize).Take(PageSize).Select(item => item.DeepClone()).ToArray());
        return new JsonObject { ["total"] = items.Count, ["data"] = data }.ToJsonString(Options);
    }

    static bool Matches(JsonNode item, string[] filter)
    {
        if (filter == null) return true;
        string[] keys = { "area", "cate", "year", "hd" };
        for (int i = 0; i < keys.Length && i < filter.Length; i++)
            if (filter[i] != "0" && item[keys[i]]?.ToString() != filter[i]) return false;
        return true;
    }
}
