// Stand-in for Unity's WWW: file:// URLs and plain paths read the file, http(s) URLs make a real GET,
// answered by the frame after the request.
// Images decode through StbImageSharp, PCM WAV through AudioClip.FromWav.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> request;
        readonly int frame = Time.frameCount;
        byte[] data;
        string failure;

        readonly string url;

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                request = Task.Run(async () =>
                {
                    var response = await http.GetAsync(url);
                    if (!response.IsSuccessStatusCode) throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                    return await response.Content.ReadAsByteArrayAsync();
                });
                return;
            }
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            try { data = File.ReadAllBytes(path); }
            catch (Exception) { failure = "Couldn't open file " + path; }
        }

        public bool isDone
        {
            get
            {
                if (request == null || data != null || failure != null) return true;
                if (!request.IsCompleted && Time.frameCount == frame) return false;
                // From the frame after the request on, the frame waits for the reply, as a fast local
                // server gives it on a device; the client's timeout bounds the wait.
                ((IAsyncResult)request).AsyncWaitHandle.WaitOne();
                if (request.IsFaulted) failure = request.Exception.GetBaseException().Message;
                else data = request.Result;
                return true;
            }
        }

        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone && data != null ? data : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public void LoadImageIntoTexture(Texture2D tex)
        {
            try
            {
                var image = ImageResult.FromMemory(bytes, ColorComponents.RedGreenBlueAlpha);
                tex.Resize(image.Width, image.Height);
            }
            catch (Exception)
            {
                // Unity shows a small "?" texture for data that is not an image.
                tex.Resize(8, 8);
            }
        }

        public AudioClip audioClip { get { return AudioClip.FromWav(bytes, Path.GetFileNameWithoutExtension(url)); } }

        public void Dispose() { }
    }
}
