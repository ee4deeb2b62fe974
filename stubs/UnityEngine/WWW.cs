// Stand-in for the Unity engine (not a rebuild): WWW doing a real HTTP GET with HttpClient (which honours the
// standard http_proxy / HTTP_PROXY setting); usable as a yield in a coroutine.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string err;
        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            task = Fetch();
        }

        async Task Fetch()
        {
            try
            {
                using (var resp = await client.GetAsync(url).ConfigureAwait(false))
                {
                    data = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) { err = e.GetBaseException().Message; data = new byte[0]; }
        }

        public bool isDone { get { return task.IsCompleted; } }
        // Waits for the answer here so a run takes the same frames whatever the network's speed.
        public override bool keepWaiting { get { task.Wait(TimeSpan.FromSeconds(15)); return !isDone; } }
        public string error { get { return isDone ? err : null; } }
        public string text { get { return isDone && data != null ? System.Text.Encoding.UTF8.GetString(data) : ""; } }
    }
}

// The scripts only name this namespace.
namespace UnityEngine.Networking { internal static class Unused { } }
