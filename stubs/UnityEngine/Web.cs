// Stand-in for Unity's WWW and WWWForm (not the real engine): the request completes synchronously through a new HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
    }

    public class WWW : IDisposable
    {
        public string text { get; private set; } = "";
        public string error { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            string method = form == null ? "GET" : "POST";
            string status;
            try
            {
                // Unity's WWW sets no timeout; here a request that runs past five seconds ends
                // with the error "Request timeout".
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
                using var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
                using HttpResponseMessage response = client.Send(request);
                text = new System.IO.StreamReader(response.Content.ReadAsStream(), Encoding.UTF8).ReadToEnd();
                int code = (int)response.StatusCode;
                status = code.ToString();
                if (code < 200 || code > 299) error = code + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e is OperationCanceledException ? "Request timeout" : e.InnerException?.Message ?? e.Message;
                status = error;
            }
            Console.WriteLine("[www] " + method + " " + url + " -> " + status);
        }

        /// <summary>
        /// Empty, whereas Unity's Dispose aborts a request that is still running.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    // RegisteredPanel only imports this namespace.
    public class UnityWebRequest { }
}
