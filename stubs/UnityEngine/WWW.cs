// Stand-in for UnityEngine.WWW and WWWForm: a real, synchronous HTTP GET or form POST made at construction.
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
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public string text { get; private set; } = "";
        public string error { get; private set; }
        /// <summary>
        /// False from the start, so a coroutine yielding this resumes at once, while Unity's waits
        /// for the download.
        /// </summary>
        public override bool keepWaiting => false;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            try
            {
                using (var r = form == null ? http.GetAsync(url).GetAwaiter().GetResult()
                    : http.PostAsync(url, new FormUrlEncodedContent(form.fields)).GetAwaiter().GetResult())
                {
                    text = Encoding.UTF8.GetString(r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
                    if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
        }

        public void Dispose() { }
    }
}
