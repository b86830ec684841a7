// Stand-in for Unity's UnityEngine.Networking (UnityWebRequest, download handlers, the audio request
// helper) and WWW: real http(s) and file reads on a worker thread; data, errors and
// completion reach the scripts on the loop through UnityHost.Post.
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    /// <summary>Yieldable in coroutines (waits as a nested IEnumerator); done when the request completed or was aborted on the loop.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation, IEnumerator
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; private set; }
        public new bool isDone { get { return webRequest.isDone; } }

        object IEnumerator.Current { get { return null; } }
        bool IEnumerator.MoveNext() { return !isDone; }
        void IEnumerator.Reset() { }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3, DataProcessingError = 4 }

        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbDELETE = "DELETE";

        private UnityWebRequestAsyncOperation m_Op;
        private volatile bool m_Aborted;
        private HttpWebRequest m_Http;
        private long m_ContentLength = -1;
        private long m_Downloaded;

        public UnityWebRequest(string url) : this(url, kHttpVerbGET, null) { }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler)
        {
            this.url = url;
            this.method = method;
            this.downloadHandler = downloadHandler;
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>
        /// Kept but never read: the transfer below does not use it. In Unity this chose chunked
        /// transfer encoding for the request.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public bool isDone { get; private set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get { return result == Result.ConnectionError; } }
        public bool isHttpError { get { return result == Result.ProtocolError; } }
        public long responseCode { get; private set; }
        public float downloadProgress { get { return isDone ? 1f : m_ContentLength > 0 ? (float)m_Downloaded / m_ContentLength : 0f; } }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer()); }
        /// <summary>A DELETE request (sent only by SendWebRequest).</summary>
        public static UnityWebRequest Delete(string uri) { return new UnityWebRequest(uri, kHttpVerbDELETE, null); }

        /// <summary>Starts the transfer on a worker thread; a request can be sent once.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Op != null)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            m_Op = new UnityWebRequestAsyncOperation(this);
            new Thread(Transfer) { IsBackground = true, Name = "UnityWebRequest" }.Start();
            return m_Op;
        }

        /// <summary>Stops the transfer: done at once with a ConnectionError "Request aborted".</summary>
        public void Abort()
        {
            if (isDone || m_Aborted)
            {
                return;
            }
            m_Aborted = true;
            HttpWebRequest http = m_Http;
            if (http != null)
            {
                http.Abort();
            }
            if (m_Op != null)
            {
                Complete(Result.ConnectionError, "Request aborted");
            }
        }

        public void Dispose()
        {
            Abort();
            if (downloadHandler != null)
            {
                downloadHandler.Dispose();
            }
        }

        /// <summary>A local path for file:// urls and plain paths; null for http(s).</summary>
        internal static string LocalPath(string u)
        {
            if (u.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || u.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            if (!u.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                return u;
            }
            string p = u.Substring(7);
            if (p.Contains("%"))
            {
                p = Uri.UnescapeDataString(p);
            }
            if (p.StartsWith("/"))
            {
                p = "/" + p.TrimStart('/');
                if (p.Length > 2 && p[2] == ':')
                {
                    p = p.Substring(1);
                }
            }
            return p;
        }

        private void Transfer()
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                {
                    throw new InvalidOperationException("Cannot resolve destination host");
                }
                string path = LocalPath(url);
                if (path == null)
                {
                    TransferHttp();
                    return;
                }
                if (url.Contains("://") && !url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    throw new NotSupportedException("Unsupported protocol");
                }
                using (FileStream fs = File.OpenRead(path))
                {
                    m_ContentLength = fs.Length;
                    Pump(fs);
                }
                Post(() => Complete(Result.Success, null));
            }
            catch (Exception e)
            {
                Post(() => Complete(Result.ConnectionError, m_Aborted ? "Request aborted" : e.Message));
            }
        }

        private void TransferHttp()
        {
            // Only the method is set on the outgoing request, so no headers or body are sent. In
            // Unity a request can carry custom headers and an upload handler.
            HttpWebRequest req = WebRequest.CreateHttp(url);
            m_Http = req;
            req.Method = method ?? kHttpVerbGET;
            HttpWebResponse resp;
            try
            {
                resp = (HttpWebResponse)req.GetResponse();
            }
            catch (WebException we) when (we.Response is HttpWebResponse)
            {
                resp = (HttpWebResponse)we.Response;
            }
            using (resp)
            {
                long code = (long)resp.StatusCode, len = resp.ContentLength;
                string status = resp.StatusDescription;
                m_ContentLength = len;
                Post(() => responseCode = code);
                using (Stream s = resp.GetResponseStream())
                {
                    Pump(s);
                }
                Post(() => Complete(code >= 400 ? Result.ProtocolError : Result.Success, code >= 400 ? "HTTP/1.1 " + code + " " + status : null));
            }
        }

        private void Pump(Stream s)
        {
            byte[] buf = new byte[65536];
            int n;
            while (!m_Aborted && (n = s.Read(buf, 0, buf.Length)) > 0)
            {
                byte[] chunk = new byte[n];
                Array.Copy(buf, chunk, n);
                Post(() =>
                {
                    m_Downloaded += chunk.Length;
                    if (downloadHandler != null && !downloadHandler.Deliver(chunk))
                    {
                        Abort();
                    }
                });
            }
        }

        private void Post(Action a)
        {
            UnityHost.Post(() =>
            {
                if (!isDone) a();
            });
        }

        private void Complete(Result r, string err)
        {
            if (isDone)
            {
                return;
            }
            result = r;
            error = err;
            isDone = true;
            if (downloadHandler != null)
            {
                downloadHandler.Finish();
            }
        }
    }

    public class DownloadHandler : IDisposable
    {
        public bool isDone { get; private set; }
        public byte[] data { get { return GetData(); } }

        protected virtual byte[] GetData() { return null; }
        protected virtual bool ReceiveData(byte[] data, int dataLength) { return true; }
        public virtual void Dispose() { }

        internal virtual bool Deliver(byte[] chunk) { return ReceiveData(chunk, chunk.Length); }
        internal void Finish() { isDone = true; }
    }

    /// <summary>Keeps every received byte.</summary>
    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        private readonly MemoryStream m_Bytes = new MemoryStream();

        protected override byte[] GetData() { return m_Bytes.ToArray(); }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            m_Bytes.Write(data, 0, dataLength);
            return true;
        }
    }

    /// <summary>ReceiveData gets the data in the preallocated buffer when one was given (as many calls as needed).</summary>
    public abstract class DownloadHandlerScript : DownloadHandler
    {
        private readonly byte[] m_Buffer;

        public DownloadHandlerScript(byte[] preallocatedBuffer) { m_Buffer = preallocatedBuffer; }

        internal override bool Deliver(byte[] chunk)
        {
            if (m_Buffer == null || m_Buffer.Length == 0)
            {
                return ReceiveData(chunk, chunk.Length);
            }
            for (int i = 0; i < chunk.Length; i += m_Buffer.Length)
            {
                int n = Math.Min(m_Buffer.Length, chunk.Length - i);
                Array.Copy(chunk, i, m_Buffer, 0, n);
                if (!ReceiveData(m_Buffer, n)) return false;
            }
            return true;
        }
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        private readonly MemoryStream m_Bytes = new MemoryStream();
        private readonly string m_Url;
        private readonly AudioType m_Type;
        private AudioClip m_Clip;

        public DownloadHandlerAudioClip(string url, AudioType audioType)
        {
            m_Url = url;
            m_Type = audioType;
        }

        protected override byte[] GetData() { return m_Bytes.ToArray(); }

        protected override bool ReceiveData(byte[] data, int dataLength)
        {
            m_Bytes.Write(data, 0, dataLength);
            return true;
        }

        /// <summary>The clip named after the url's file; WAV data is decoded into samples.</summary>
        public AudioClip audioClip
        {
            get
            {
                if (m_Clip == null && isDone)
                {
                    m_Clip = AudioClip.FromBytes(Path.GetFileNameWithoutExtension(m_Url ?? ""), GetData(), m_Type);
                }
                return m_Clip;
            }
        }

        public static AudioClip GetContent(UnityWebRequest www) { return ((DownloadHandlerAudioClip)www.downloadHandler).audioClip; }
    }

    public static class UnityWebRequestMultimedia
    {
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType)
        {
            return new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(uri, audioType));
        }
    }

}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>Starts reading its url at once (as a UnityWebRequest); yieldable until done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly UnityWebRequest m_Request;

        public WWW(string url)
        {
            this.url = url;
            m_Request = UnityWebRequest.Get(url);
            m_Request.SendWebRequest();
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Request.isDone; } }
        public override bool keepWaiting { get { return !isDone; } }
        /// <summary>Null while loading and on success.</summary>
        public string error { get { return isDone ? m_Request.error : null; } }
        public byte[] bytes { get { return isDone ? m_Request.downloadHandler.data : new byte[0]; } }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD, stream, AudioType.UNKNOWN); }

        /// <summary>A clip named after the url's file; null while loading or after an error.</summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            if (!isDone || error != null)
            {
                return null;
            }
            return AudioClip.FromBytes(Path.GetFileNameWithoutExtension(UnityWebRequest.LocalPath(url) ?? new Uri(url).AbsolutePath), bytes, audioType);
        }

        public void Dispose() { m_Request.Dispose(); }
    }
}
