// Stand-in for the internet the game reaches itself (GAPS.md §7): starts the stand-in servers of this
// folder on free loopback ports and points every host the code names at them. The game's own
// WebRequest posts (NetMgr, UrlNetMgr) are redirected by WebRequest.RegisterPrefix, the
// UnityWebRequest stand-in by EngineHost.MapUrl; the game's code is untouched. Any other host gets
// no answer, so nothing but loopback is reached.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public static class StandIns
{
    public static readonly GameServer Game = new GameServer();
    public static readonly PromotionList List = new PromotionList();
    public static readonly PromotionServer Promotion = new PromotionServer();
    public static readonly ImageHost Images = new ImageHost();

    /// <summary>The URL setting: each host the code or the stand-ins' data names, and the server standing in for it.</summary>
    public static readonly Dictionary<string, StandInServer> Hosts = new Dictionary<string, StandInServer>(StringComparer.OrdinalIgnoreCase)
    {
        ["game-proxy.example:81"] = Game,     // NetMgr.NET_URL
        ["push.example"] = Game,              // NetMgr.gamePush
        ["res.sample-cdn.example"] = List,    // MaxSpreadData
        ["engine.tuiaaag.com"] = Promotion,   // TuiAData and the pings in PromotionServer.json
        ["avatar.example"] = Images,          // AsMgr's local-mode avatar
        ["img.test"] = Images,                // the Android stand-in's avatar and the images in the servers' data
    };

    /// <summary>True: the servers answer with nothing (no winners, no promotions).</summary>
    public static bool Empty;
    static bool registered;

    /// <summary>mode "off": the map is set but the servers are stopped; "empty": they answer with nothing.</summary>
    public static void Start(string mode = null)
    {
        foreach (var s in Hosts.Values) s.Start();
        Empty = mode == "empty";
        if (mode == "off") Stop();
        EngineHost.MapUrl = u => Map(new Uri(u)).ToString();
        if (registered) return;
        registered = true;
        foreach (var scheme in new[] { "http://", "https://" })
            WebRequest.RegisterPrefix(scheme, new Creator());
    }

    public static void Stop()
    {
        foreach (var s in Hosts.Values) s.Stop();
    }

    /// <summary>A URL of a mapped host goes to its stand-in, path and query kept; any other host but
    /// loopback is not looked up and gets no answer, as an unknown host.</summary>
    public static Uri Map(Uri uri)
    {
        if (!Hosts.TryGetValue(uri.Authority, out var s))
        {
            if (uri.IsLoopback) return uri;
            EngineHost.Print("[net] " + uri + ": no answer (no stand-in for this host)");
            throw new WebException("no stand-in for " + uri.Host, WebExceptionStatus.NameResolutionFailure);
        }
        if (!s.Running) EngineHost.Print("[net] " + uri + ": no answer (its stand-in is stopped)");
        return new Uri(s.Base, uri.PathAndQuery);
    }

    class Creator : IWebRequestCreate
    {
        public WebRequest Create(Uri uri) => WebRequest.CreateHttp(Map(uri));
    }
}

/// <summary>An HTTP server on a free loopback port; the subclass answers each request (null: 404).</summary>
public abstract class StandInServer
{
    HttpListener listener;
    /// <summary>Kept after Stop, so mapped calls then find the port closed.</summary>
    public Uri Base { get; private set; }
    public bool Running => listener != null;

    public void Start()
    {
        if (listener != null) return;
        for (int tries = 0; ; tries++)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var l = new HttpListener();
            l.Prefixes.Add($"http://127.0.0.1:{port}/");
            try { l.Start(); }
            catch (HttpListenerException) when (tries < 20) { l.Close(); continue; }
            listener = l;
            Base = new Uri($"http://127.0.0.1:{port}/");
            Task.Run(() => Serve(l));
            return;
        }
    }

    public void Stop()
    {
        listener?.Close();
        listener = null;
    }

    async Task Serve(HttpListener l)
    {
        while (true)
        {
            HttpListenerContext ctx;
            try { ctx = await l.GetContextAsync(); }
            catch (Exception) { return; }
            try
            {
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] reply = Answer(ctx.Request.Url.AbsolutePath, body);
                ctx.Response.StatusCode = reply == null ? 404 : 200;
                if (reply != null) ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
            catch (Exception) { ctx.Response.Abort(); }
        }
    }

    protected abstract byte[] Answer(string path, string body);

    protected static byte[] Text(string s) => Encoding.UTF8.GetBytes(s);
    /// <summary>A data file beside the assembly (copied from stubs/Servers).</summary>
    protected static string Data(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file));
    /// <summary>Printed before the answer is sent, while the game waits for it.</summary>
    protected static void Print(string s) => EngineHost.Print(s);
}
