// Stand-in of the Unity engine: UnityWebRequest and WWW, sending real HTTP with HttpClient. The setting
// NORVOVEL_HOSTS ("host=http://127.0.0.1:5080;other=...") maps a host name that the game names to a base on
// this machine; a host that is not mapped fails as with no network. The frame loop waits for a request in
// flight before it resumes the coroutines, so simulated time does not run on while the reply comes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Sends a request on a task that Engine keeps in pendingRequests; when the task ends it has
    /// set responseCode, the downloaded bytes, error and isDone, and WWW wraps a GET sent this way.
    /// </summary>
    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UploadHandler
    {
        internal byte[] data;
        public string contentType { get; set; }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => !isNetworkError && responseCode >= 400;
        public bool isDone { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            op.task = send();
            Engine.pendingRequests.Add(op.task);
            return op;
        }

        /// <summary>The address the request really goes to: file paths as they are, mapped hosts on this machine, else null.</summary>
        internal static string resolve(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return null;
            if (uri.IsFile) return url;
            string map = System.Environment.GetEnvironmentVariable("NORVOVEL_HOSTS") ?? "";
            foreach (string entry in map.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = entry.Split('=', 2);
                if (kv.Length == 2 && kv[0].Trim().Equals(uri.Host, StringComparison.OrdinalIgnoreCase))
                    return kv[1].Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return null;
        }

        private async Task send()
        {
            Engine.log.Add("request " + method + " " + url);
            string target = resolve(url);
            try
            {
                if (target == null) throw new HttpRequestException("Cannot resolve destination host");
                if (new Uri(target).IsFile)
                {
                    byte[] file = File.ReadAllBytes(new Uri(target).LocalPath);
                    responseCode = 200;
                    if (downloadHandler != null) downloadHandler.data = file;
                    return;
                }
                var request = new HttpRequestMessage(new HttpMethod(method), target);
                if (uploadHandler?.data != null)
                {
                    request.Content = new ByteArrayContent(uploadHandler.data);
                    if (uploadHandler.contentType != null)
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType);
                }
                foreach (var h in headers)
                {
                    if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
                // A timeout of 0 or less waits 30 seconds here, whereas in Unity a timeout of 0
                // means no timeout at all.
                using (var cts = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(timeout > 0 ? timeout : 30)))
                {
                    HttpResponseMessage response = await client.SendAsync(request, cts.Token).ConfigureAwait(false);
                    responseCode = (long)response.StatusCode;
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (downloadHandler != null) downloadHandler.data = body;
                    if (responseCode >= 400) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (TaskCanceledException)
            {
                isNetworkError = true;
                error = "Request timeout";
            }
            catch (Exception e) when (e is HttpRequestException || e is IOException)
            {
                isNetworkError = true;
                error = e.Message;
            }
            finally
            {
                isDone = true;
            }
        }

        /// <summary>
        /// Dispose does nothing in this stub, whereas Unity's frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private readonly Networking.UnityWebRequest request;

        public WWW(string url)
        {
            request = Networking.UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone => request.isDone;
        public override bool keepWaiting => !request.isDone;
        public byte[] bytes => request.downloadHandler.bytes;

        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void Dispose() => request.Dispose();

        public static string EscapeURL(string s) => Uri.EscapeDataString(s ?? "").Replace("%20", "+");
    }
}
