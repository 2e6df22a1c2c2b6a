// Stand-in for the engine's WWW and WWWForm: real HTTP (and file://) requests, run in the
// background; a coroutine that yields a WWW resumes when it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task task;
        byte[] body;
        string err;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, WWWForm form) : this(url, form.data) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            task = Task.Run(() => Load(postData));
        }

        async Task Load(byte[] post)
        {
            try
            {
                if (url.StartsWith("file://")) { body = File.ReadAllBytes(new Uri(url).LocalPath); return; }
                HttpResponseMessage res;
                if (post != null)
                {
                    ByteArrayContent content = new ByteArrayContent(post);
                    content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                    res = await client.PostAsync(url, content);
                }
                else res = await client.GetAsync(url);
                body = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
            }
            catch (Exception e)
            {
                err = e.Message;
                body = new byte[0];
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? err : null; } }
        public byte[] bytes { get { return isDone ? body : null; } }
        public string text { get { return isDone && body != null ? Encoding.UTF8.GetString(body) : ""; } }
        public Texture2D texture
        {
            get
            {
                Texture2D tex = new Texture2D(2, 2);
                tex.name = url;
                if (bytes != null) tex.LoadImage(bytes);
                return tex;
            }
        }
        /// <summary>
        /// Jumps from 0 to 1 on completion, while Unity reports fractional progress as the download
        /// runs.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        /// <summary>
        /// Does nothing, so the background request runs on. Unity's Dispose aborts a download still
        /// in progress.
        /// </summary>
        public void Dispose() { }
    }
}
