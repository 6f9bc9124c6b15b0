// Stand-in for UnityEngine.Networking: a file:// URL reads that file (into a texture); there is no network,
// so any other URL completes with a connection error. Requests complete when sent.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return result != Result.InProgress; } }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandler() }; }

        /// <summary>
        /// A second call reads the file again here; Unity throws an InvalidOperationException once
        /// a request has been sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
            {
                if (File.Exists(uri.LocalPath))
                {
                    (downloadHandler ?? (downloadHandler = new DownloadHandler())).Receive(File.ReadAllBytes(uri.LocalPath));
                    result = Result.Success; responseCode = 200;
                }
                else { result = Result.ConnectionError; error = "Cannot connect to destination host"; }
            }
            else { result = Result.ConnectionError; error = "Cannot resolve destination host (no network)"; }
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation(this);
            op.Complete();
            return op;
        }

        /// <summary>
        /// Does nothing here; Unity's Dispose releases the request and, unless
        /// disposeDownloadHandlerOnDispose is false, its download handler.
        /// </summary>
        public void Dispose() { }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest r) { webRequest = r; }
        public UnityWebRequest webRequest { get; private set; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; private set; }
        public string text { get { return data == null ? null : System.Text.Encoding.UTF8.GetString(data); } }
        internal virtual void Receive(byte[] bytes) { data = bytes; }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }

        internal override void Receive(byte[] bytes)
        {
            base.Receive(bytes);
            texture = new Texture2D(2, 2);
            texture.LoadImage(bytes);
        }

        public static Texture2D GetContent(UnityWebRequest www) { return (www.downloadHandler as DownloadHandlerTexture)?.texture; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerTexture() }; }
    }
}
