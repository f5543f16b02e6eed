// Stand-in for UnityEngine.Networking's web requests: there is no network, so a request for a remote address fails on the next frame as Unity does with no connection; a local file (file:// or a path) is read.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : Encoding.UTF8.GetString(m_Data); } }
        public bool isDone { get; internal set; }
        internal virtual void Receive(byte[] bytes, string url) { m_Data = bytes; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        internal Texture2D m_Texture;
        public DownloadHandlerTexture() { }
        public DownloadHandlerTexture(bool readable) { }
        public Texture2D texture { get { return m_Texture; } }
        internal override void Receive(byte[] bytes, string url)
        {
            base.Receive(bytes, url);
            m_Texture = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) };
            m_Texture.LoadImage(bytes);
        }
        public static Texture2D GetContent(UnityWebRequest www)
        {
            if (!(www.downloadHandler is DownloadHandlerTexture h)) throw new InvalidOperationException("The UnityWebRequest has no DownloadHandlerTexture.");
            return h.m_Texture;
        }
    }

    public class UnityWebRequest : IDisposable, IMediaTick
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        UnityWebRequestAsyncOperation m_Op;
        int m_SentFrame;
        bool m_Disposed;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, object uploadHandler) : this(url, method) { this.downloadHandler = downloadHandler; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get { return m_Op != null && m_Op.isDone; } }


        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Op != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            m_Op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_SentFrame = Time.frameCount;
            MediaLoop.Add(this);
            return m_Op;
        }

        public void Abort()
        {
            if (m_Op == null || m_Op.isDone) return;
            Finish(Result.ConnectionError, "Request aborted", null);
        }

        bool IMediaTick.Tick()
        {
            if (m_Op == null || m_Op.isDone) return false;
            if (Time.frameCount <= m_SentFrame) return true;
            string path = LocalPath(url);
            if (path == null) Finish(Result.ConnectionError, "Cannot resolve destination host", null);
            else if (!File.Exists(path)) Finish(Result.ConnectionError, "Cannot connect to destination host", null);
            else Finish(Result.Success, null, File.ReadAllBytes(path));
            return false;
        }

        void Finish(Result r, string err, byte[] bytes)
        {
            result = r; error = err; responseCode = r == Result.Success ? 200 : 0;
            if (bytes != null && downloadHandler != null) downloadHandler.Receive(bytes, url);
            if (downloadHandler != null) downloadHandler.isDone = true;
            m_Op.Complete();
        }

        static string LocalPath(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            return url.Contains("://") ? null : Path.IsPathRooted(url) ? url : null;
        }

        public void Dispose()
        {
            if (m_Disposed) return;
            m_Disposed = true;
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() }; }
        public static UnityWebRequest GetTexture(string uri, bool nonReadable) { return GetTexture(uri); }
    }
}
