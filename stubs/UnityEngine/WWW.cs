// Stand-in for UnityEngine (Unity engine): WWW, a real GET (http(s) via HttpClient, file:// from disk). Not Unity's code.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // The request starts at construction on a background task; a coroutine that yields it waits until isDone.
    // error is null on success, else the failure message (a non-2xx status gives e.g. "404 Not Found").
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        byte[] data;
        string err;
        static int running;
        // Host face, NOT Unity API: requests still running. Frames step faster than real time, so a host
        // waits for this to reach 0 (wall clock) before stepping on a coroutine that yields a WWW.
        public static int Running { get { return Volatile.Read(ref running); } }

        public WWW(string url)
        {
            this.url = url;
            Interlocked.Increment(ref running);
            Task.Run(() => Fetch(url));
        }

        async Task Fetch(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile) data = File.ReadAllBytes(uri.LocalPath);
                else if (uri.Scheme == "http" || uri.Scheme == "https")
                {
                    using (HttpResponseMessage res = await client.GetAsync(uri, cancel.Token))
                    {
                        data = await res.Content.ReadAsByteArrayAsync();
                        if (!res.IsSuccessStatusCode) err = (int)res.StatusCode + " " + res.ReasonPhrase;
                    }
                }
                else err = "Unsupported URL: " + url;
            }
            catch (OperationCanceledException) { err = cancel.IsCancellationRequested ? "Aborted" : "Request timeout"; }
            catch (Exception e) { err = e.Message; }
            done = true;
            Interlocked.Decrement(ref running);
        }

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public float progress { get { return done ? 1f : 0f; } }
        public string error { get { return done ? err : null; } }
        public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }
        // UTF-8 text of the body without a byte order mark; empty until done.
        public string text
        {
            get
            {
                byte[] b = bytes;
                int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(b, skip, b.Length - skip);
            }
        }
        public override bool keepWaiting { get { return !done; } }
        // Aborts a request still running.
        public void Dispose() { if (!done) cancel.Cancel(); }
    }
}
