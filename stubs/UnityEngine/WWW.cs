// Plain stand-in for the Unity engine API: WWW. file:// URLs (and plain file paths) are read at once; http(s) to this
// machine (127.0.0.1, localhost) is fetched for real in the background; any other host fails: there is no network.
// A yield on a request ends on a later frame than its making, as a download's does.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<byte[]> fetch;
        readonly int frame = Time.frameCount;

        public WWW(string url)
        {
            this.url = url;
            fetch = Fetch(url);
        }

        static Task<byte[]> Fetch(string url)
        {
            if (url != null && Path.IsPathRooted(url) && !url.Contains("://")) url = "file://" + url;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return Task.FromException<byte[]>(new Exception("Invalid URL: " + url));
            if (uri.IsFile)
            {
                try { return Task.FromResult(File.ReadAllBytes(uri.LocalPath)); }
                catch (Exception e) { return Task.FromException<byte[]>(e); }
            }
            if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.IsLoopback || uri.Host == "localhost"))
                return Task.Run(async () =>
                {
                    using (HttpResponseMessage r = await http.GetAsync(uri))
                    {
                        if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
                        return await r.Content.ReadAsByteArrayAsync();
                    }
                });
            return Task.FromException<byte[]>(new Exception("Cannot resolve destination host (no network)"));
        }

        public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

        public string url { get; }
        public bool isDone { get { return fetch.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone || Time.frameCount == frame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error
        {
            get
            {
                if (!fetch.IsCompleted || !fetch.IsFaulted) return null;
                Exception e = fetch.Exception.InnerException ?? fetch.Exception;
                return e.Message;
            }
        }
        public byte[] bytes { get { return fetch.IsCompleted && !fetch.IsFaulted ? fetch.Result : new byte[0]; } }
        public string text { get { return new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true).ReadToEnd(); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        public AudioClip audioClip { get { return GetAudioClip(); } }
        public AudioClip GetAudioClip(bool threeD = false) { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
        /// <summary>A bundle read from a file: an empty placeholder (bundles are engine data), named after the file.</summary>
        public AssetBundle assetBundle { get { return isDone && error == null ? new AssetBundle { name = Path.GetFileName(url) } : null; } }
        public void Dispose() { }
    }
}
