// Shared by the server stand-ins in stubs/Server (each a stand-in for a content server that isn't here): an HTTP
// listener on 127.0.0.1, on the port given or else a free one, handing each request to the server until disposed.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

public abstract class LoopbackServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();

    /// <summary>The address UNITY_HOST_MAP points the client's hosts at.</summary>
    public string Url { get; private set; }

    /// <summary>Starts listening; a server calls it once its own state is set.</summary>
    protected void Start(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        Task.Run(Serve);
    }

    protected abstract Task Handle(HttpListenerContext context);

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            await Handle(context);
        }
    }

    public void Dispose() => listener.Close();
}
