// Part of the Unity engine stand-in: WWW and WWWForm doing real HTTP, Texture/Texture2D holding the bytes.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>Starts the request at construction (GET, or POST of the form); the next Engine.Frame waits for it.</summary>
    public class WWW
    {
        static readonly System.Net.Http.HttpClient http = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        readonly Task task;
        byte[] mBytes;
        string mError;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Fetch(url, form);
            Engine.pendingWWW.Add(this);
        }

        async Task Fetch(string url, WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await http.GetAsync(url).ConfigureAwait(false)
                    : await http.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                mBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                mBytes = new byte[0];
                mError = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
        }

        internal void WaitDone()
        {
            try { task.Wait(); } catch (AggregateException) { }
        }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        /// <summary>Null on success; the failure message, or the status for a non-2xx answer.</summary>
        public string error { get { return isDone ? mError : null; } }
        public byte[] bytes { get { return isDone ? mBytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(mBytes) : ""; } }

        public Texture2D texture
        {
            // Unity decodes the downloaded image and sizes the texture from it, but this stub
            // always gives a new 2x2 texture that only holds the raw bytes.
            get { return new Texture2D(2, 2) { name = url, bytes = bytes }; }
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>Keeps the image bytes undecoded.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        internal byte[] bytes { get; set; } = new byte[0];
    }
}
