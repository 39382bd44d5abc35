// Stand-in for UnityWebRequest and WWWForm: real HTTP requests through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? throw new ArgumentNullException(nameof(value))));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        private static readonly HttpClient client = new HttpClient();
        private readonly HttpRequestMessage message;
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }

        private UnityWebRequest(HttpMethod method, string url) { message = new HttpRequestMessage(method, url); }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(HttpMethod.Get, uri);

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(HttpMethod.Post, uri) { message = { Content = new FormUrlEncodedContent(formData.fields) } };

        /// <summary>
        /// Content headers such as Content-Type are refused by the request's own header list and
        /// silently dropped, where Unity sets them.
        /// </summary>
        public void SetRequestHeader(string name, string value) => message.Headers.TryAddWithoutValidation(name, value);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            // Runs on a pool thread, so result, error and text change off the loop's thread; read
            // them only once isDone is true.
            Task.Run(async () =>
            {
                try
                {
                    var response = await client.SendAsync(message);
                    responseCode = (long)response.StatusCode;
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode;
                }
                catch (Exception e)
                {
                    result = Result.ConnectionError;
                    error = e.Message;
                }
                operation.isDone = true;
            });
            return operation;
        }

        public void Dispose() => message.Dispose();
    }
}
