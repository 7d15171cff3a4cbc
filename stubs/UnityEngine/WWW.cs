// Stand-in for the Unity engine's WWW and WWWForm: the form is POSTed url-encoded when the WWW is made,
// and the body of the answer is kept ("" on failure). The environment variable GAME_BACKEND (such as
// http://127.0.0.1:8099), when set, replaces the scheme and host of every url, so that runs and tests
// reach a server on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

        // The body of the answer; "" on failure.
        public string text = "";

        public WWW(string url, WWWForm form)
        {
            string backend = Environment.GetEnvironmentVariable("GAME_BACKEND");
            if (!string.IsNullOrEmpty(backend))
                url = backend.TrimEnd('/') + new Uri(url).PathAndQuery;
            try
            {
                text = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result.Content.ReadAsStringAsync().Result;
            }
            catch (Exception)
            {
            }
        }
    }
}
