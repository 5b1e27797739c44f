/*
 * Stands in for Unity's web requests: WWW and UnityWebRequest (with UnityWebRequestTexture and
 * the download handlers), doing real HTTP GETs; a downloaded texture is a placeholder named after
 * its URL.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private volatile bool _isDone;
        private string _text;
        private byte[] _bytes;
        private string _error;
        private Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await WebClient.Http.GetAsync(url).ConfigureAwait(false))
                    {
                        _bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        _text = System.Text.Encoding.UTF8.GetString(_bytes);
                        if (!response.IsSuccessStatusCode)
                            _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    _error = e.Message;
                }
                _isDone = true;
            });
        }

        public string url { get; }

        public bool isDone
        {
            get { return _isDone; }
        }

        public override bool keepWaiting
        {
            get { return !_isDone; }
        }

        public string text
        {
            get { return _isDone ? _text ?? "" : ""; }
        }

        public byte[] bytes
        {
            get { return _isDone ? _bytes ?? new byte[0] : new byte[0]; }
        }

        public string error
        {
            get { return _isDone ? _error : null; }
        }

        public Texture2D texture
        {
            get
            {
                if (!_isDone) return null;
                if (_texture == null) _texture = new Texture2D(url);
                return _texture;
            }
        }

        /// <summary>
        /// This body is empty. Unity's Dispose aborts a download that is still running, while here
        /// the background request goes on to finish.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

namespace UnityEngine.Networking
{
    internal static class WebClient
    {
        internal static readonly HttpClient Http = new HttpClient();
    }

    public class DownloadHandler
    {
        internal byte[] bytes;

        public byte[] data
        {
            get { return bytes; }
        }

        public string text
        {
            get { return bytes == null ? null : System.Text.Encoding.UTF8.GetString(bytes); }
        }
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        internal string url;
        private Texture2D _texture;

        public Texture2D texture
        {
            get
            {
                if (bytes == null) return null;
                // Any body that arrives yields this placeholder, even the body of a failed
                // request. Unity decodes the bytes as an image instead.
                if (_texture == null) _texture = new Texture2D(url);
                return _texture;
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        private UnityWebRequestAsyncOperation operation;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
            // Unity's two-argument constructor leaves downloadHandler null. This stub always
            // attaches a DownloadHandler, so a body is read for any method.
            downloadHandler = new DownloadHandler();
        }

        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public bool isDone
        {
            get { return operation != null && operation.isDone; }
        }

        public static UnityWebRequest Get(string url)
        {
            return new UnityWebRequest(url, "GET");
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            operation = op;
            Task.Run(async () =>
            {
                try
                {
                    using (var message = new HttpRequestMessage(new HttpMethod(method), url))
                    using (var response = await WebClient.Http.SendAsync(message).ConfigureAwait(false))
                    {
                        downloadHandler.bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        responseCode = (long)response.StatusCode;
                        if (responseCode >= 400)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                op.done = true;
            });
            return op;
        }

        public void Dispose()
        {
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string url)
        {
            return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerTexture { url = url } };
        }
    }
}
