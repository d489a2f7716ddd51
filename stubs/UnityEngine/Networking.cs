// Stand-in for UnityEngine.Networking: UnityWebRequest does a real HTTP request with HttpClient;
// the host may map the game's fixed hosts to loopback servers (EngineHost.MapUrl).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        internal virtual void Received(byte[] bytes) => data = bytes;
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get; private set; }
        internal override void Received(byte[] bytes)
        {
            base.Received(bytes);
            texture = new Texture2D { name = "download" };
            texture.LoadImage(bytes);
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        // Frames here take no real time: the frame waits for the answer (the loopback stand-ins answer
        // at once, a refused or unknown host fails), so a run always sees it on the same frame.
        public override bool isDone => task.Wait(TimeSpan.FromSeconds(15));
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };
        /// <summary>Releases the handler, as Unity does; a texture already taken from it stays.</summary>
        public void Dispose() => downloadHandler = null;

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation { task = Fetch() };

        async Task Fetch()
        {
            try
            {
                var resp = await client.GetAsync(EngineHost.MapUrl(url));
                responseCode = (long)resp.StatusCode;
                downloadHandler.Received(await resp.Content.ReadAsByteArrayAsync());
                if (!resp.IsSuccessStatusCode) { isHttpError = true; error = "HTTP/1.1 " + responseCode; }
            }
            catch (Exception ex) { isNetworkError = true; error = ex.Message; }
        }

        public static string UnEscapeURL(string s, Encoding e) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }
}
