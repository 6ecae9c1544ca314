// Stand-in for the Unity engine's UnityWebRequest, which this machine can't run: it reads the URL
// for real (file:// from disk) when the request is sent.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        private string url;

        public Result result { get; private set; }

        public string error { get; private set; }

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    downloadHandler.text = File.ReadAllText(uri.LocalPath);
                }
                else
                {
                    using HttpClient client = new HttpClient();
                    HttpResponseMessage response = client.GetAsync(uri).Result;
                    downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode)
                    {
                        result = Result.ProtocolError;
                        error = "HTTP " + (int)response.StatusCode;
                        return new UnityWebRequestAsyncOperation();
                    }
                }
                result = Result.Success;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is AggregateException || e is UriFormatException)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>
        /// The engine frees the request's native buffers here; this stand-in holds none.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// The request is done when it is sent, so a coroutine that yields this goes on at the next frame.
    /// </summary>
    public class UnityWebRequestAsyncOperation
    {
    }
}
