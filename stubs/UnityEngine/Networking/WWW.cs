// Stand-in for the Unity engine API (UnityEngine.WWW): a real read of a file:// or http(s) URL on a background task;
// yielded in a coroutine it waits until the read is done. texture decodes the bytes through ImageSharp.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly HttpClient Client = new HttpClient();
        private volatile bool done;
        private byte[] data;
        private string failure;
        private Texture2D decoded;

        public bool isDone { get { return done; } }
        public string error { get { return done ? failure : null; } }
        public override bool keepWaiting { get { return !done; } }

        /// <summary>The downloaded image (null while loading or when the bytes are no image).</summary>
        public Texture2D texture
        {
            get
            {
                if (decoded == null && done && data != null)
                {
                    var t = new Texture2D(2, 2);
                    if (t.LoadImage(data)) decoded = t;
                }
                return decoded;
            }
        }

        public WWW(string url)
        {
            Task.Run(() => Read(url));
        }

        private async Task Read(string address)
        {
            try
            {
                if (address.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    data = File.ReadAllBytes(address.Substring("file://".Length));
                }
                else
                {
                    using (HttpResponseMessage response = await Client.GetAsync(address))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            done = true;
        }
    }
}
