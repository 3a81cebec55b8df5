// Stand-in for the online video catalogue server (a small replacement, not the product's server): starts CatalogueServer.
using System;
using System.Threading;

/// <summary>Serves the catalogue until stopped (Ctrl-C): dotnet run --project stubs/Server/OnlineVideo -- [data folder] [port].</summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = args.Length > 0 ? args[0] : System.IO.Path.Combine(AppContext.BaseDirectory, "OnlineVideoData");
        using var server = new CatalogueServer(data, args.Length > 1 ? int.Parse(args[1]) : 8090);
        Console.WriteLine("catalogue server: " + server.Url + " serving " + data);
        Thread.Sleep(Timeout.Infinite);
    }
}
