using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Game.Tests
{
    /// <summary>A web server on 127.0.0.1 that a test starts: it answers each request through the handler and keeps what it was asked.</summary>
    public sealed class LocalHttp : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<string> requests = new List<string>();

        public string Url { get; }

        /// <param name="answer">From the path and body asked, the status and body to answer.</param>
        public LocalHttp(Func<string, string, KeyValuePair<int, string>> answer)
        {
            Url = "http://127.0.0.1:" + LabServerProcess.FreePort();
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); } catch (HttpListenerException) { return; }
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    lock (requests) requests.Add(ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + (body != "" ? " " + body : ""));
                    var reply = answer(ctx.Request.Url.AbsolutePath, body);
                    ctx.Response.StatusCode = reply.Key;
                    var bytes = Encoding.UTF8.GetBytes(reply.Value);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            });
        }

        public static KeyValuePair<int, string> Ok(string body) => new KeyValuePair<int, string>(200, body);

        /// <summary>The requests so far, each "METHOD /path body".</summary>
        public string[] Requests { get { lock (requests) return requests.ToArray(); } }

        public void Clear() { lock (requests) requests.Clear(); }

        public void Dispose() => listener.Stop();
    }
}
