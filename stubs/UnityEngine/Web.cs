// Part of the plain stand-in of the Unity engine, written from the game's callers: web requests over real HTTP.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Requests fail after 30 seconds in this stub; Unity's WWW class has no timeout of its
        /// own.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        volatile bool finished;
        string body = "", failure;

        public WWW(string url)
        {
            Run(() => client.GetAsync(url));
        }

        public WWW(string url, WWWForm form)
        {
            Run(() => client.PostAsync(url, new FormUrlEncodedContent(form.fields)));
        }

        void Run(Func<Task<HttpResponseMessage>> send)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage r = await send())
                    {
                        body = await r.Content.ReadAsStringAsync();
                        if (!r.IsSuccessStatusCode) failure = (int)r.StatusCode + " " + r.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    failure = e.Message;
                }
                finished = true;
            });
        }

        public bool isDone { get { return finished; } }
        public string error { get { return failure; } }
        public string text { get { return finished ? body : ""; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }
}
