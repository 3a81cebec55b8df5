// Stand-in for the Unity engine's WWW: real requests through HttpClient (file:// reads the file). The setting
// UNITY_HOST_MAP ("from=to,from=to") rewrites the start of a URL, so the addresses written in the code reach this machine.
using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public partial class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<(byte[] body, string error)> task;
        public string url { get; }

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            task = Fetch(Map(url), postData, headers);
        }

        public static string Map(string url)
        {
            foreach (string pair in (Environment.GetEnvironmentVariable("UNITY_HOST_MAP") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && url.StartsWith(pair.Substring(0, eq))) return pair.Substring(eq + 1) + url.Substring(eq);
            }
            return url;
        }

        /// <summary>A GET as WWW makes it, for the video players' stand-ins: the body, or the error.</summary>
        internal static Task<(byte[] body, string error)> Request(string url) => Fetch(Map(url), null, null);

        static async Task<(byte[], string)> Fetch(string url, byte[] post, Hashtable headers)
        {
            try
            {
                if (url.StartsWith("file://")) return (await System.IO.File.ReadAllBytesAsync(new Uri(url).LocalPath), null);
                var req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
                // No connection is kept for later: a stand-in server that stops (each test starts its own) leaves none behind.
                req.Headers.ConnectionClose = true;
                if (post != null) req.Content = new ByteArrayContent(post);
                if (headers != null)
                    foreach (DictionaryEntry h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()))
                            req.Content?.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
                using HttpResponseMessage res = await client.SendAsync(req);
                byte[] body = await res.Content.ReadAsByteArrayAsync();
                return res.IsSuccessStatusCode ? (body, null) : (body, (int)res.StatusCode + " " + res.ReasonPhrase);
            }
            catch (Exception e) { return (new byte[0], e.Message); }
        }

        /// <summary>The simulated clock doesn't run ahead of the network: a coroutine waiting on this waits for the reply.</summary>
        internal void Wait() => task.Wait();
        public bool isDone => task.IsCompleted;
        public float progress => isDone ? 1 : 0;
        public string error { get { Wait(); return task.Result.error; } }
        public byte[] bytes { get { Wait(); return task.Result.body; } }
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture => new Texture2D(2, 2) { name = url };
        public AudioClip audioClip => new AudioClip { name = url };
        public void Dispose() { }
    }
}
