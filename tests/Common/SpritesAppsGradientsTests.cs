using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using H.Common;
using H.Common.Utils;
using H.Framework.Windows.Behaviours;
using H.Framework.Windows.Shaders;
using SixLabors.ImageSharp;
using Image = UnityEngine.UI.Image;
using SixLabors.ImageSharp.PixelFormats;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Common
{
    /// <summary>Downloaded sprites, opening another app, the gradient UI helpers, and timestamps.</summary>
    public class SpritesAppsGradientsTests
    {
        public SpritesAppsGradientsTests()
        {
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable("H_DATA_DIR", Directory.CreateTempSubdirectory().FullName);
            // Cleared so that OpenApp starts from the case where no app is installed.
            Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", null);
        }

        /// <summary>Steps frames until the sprite arrives or <paramref name="seconds"/> of real time pass.</summary>
        private static Sprite Fetch(string url, bool useCache, double seconds = 5)
        {
            Sprite sprite = null;
            CachedSpritesController.Instance.GetSprite(url, s => sprite = s, useCache);
            // Each pass steps one 1/30 s frame so callbacks queued on the frame loop can run, then
            // sleeps 5 ms so the wall clock moves toward the deadline; a null result means the
            // deadline passed first.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); sprite == null && DateTime.Now < end; Thread.Sleep(5)) EngineLoop.Step(1f / 30f);
            return sprite;
        }

        [Fact]
        public void SpritesAreDownloadedCachedAndServedFromTheCache()
        {
            // Binding to port 0 lets the OS pick a free port; the listener is stopped right away
            // so HttpListener can take that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var png = new MemoryStream();
            new SixLabors.ImageSharp.Image<Rgba32>(3, 2).SaveAsPng(png);
            // Every request gets the same 3x2 PNG whatever its path, and the handler re-arms
            // itself for the next request; once the server is stopped, EndGetContext throws and
            // the empty catch ends the chain.
            server.BeginGetContext(Serve, null);
            void Serve(IAsyncResult r)
            {
                try
                {
                    HttpListenerContext c = server.EndGetContext(r);
                    c.Response.OutputStream.Write(png.ToArray());
                    c.Response.Close();
                    server.BeginGetContext(Serve, null);
                }
                catch (Exception) { }
            }

            // The query string does not appear in the cache path checked below, and the host and
            // port are joined without the colon.
            string url = $"http://127.0.0.1:{port}/img/pic.jpg?size=3";
            Sprite sprite = Fetch(url, true);
            Assert.Equal(new Rect(0, 0, 3, 2), sprite.rect);
            byte[] cached = File.ReadAllBytes(Application.persistentDataPath + $"/DorraniaCache/127.0.0.1{port}/img/pic.jpg");
            // FF D8 is the JPEG start-of-image marker, so the cached file holds JPEG bytes even
            // though the server sent a PNG.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, cached[..2]);

            // With the server down, the same URL can only be served from the cache; an uncached
            // URL and an ftp URL must give null within their short deadlines.
            server.Stop();
            Assert.Equal(new Rect(0, 0, 3, 2), Fetch(url, true).rect);
            Assert.Null(Fetch($"http://127.0.0.1:{port}/other.png", true, 1));
            Assert.Null(Fetch("ftp://127.0.0.1/pic.png", true, 0.2));
        }

        [Fact]
        public void OpenAppStartsAnInstalledAppElseOpensItsStorePage()
        {
            // LiveCount is compared after each call, so any AndroidJavaObject that OpenApp creates
            // must also be released.
            int live = AndroidJavaObject.LiveCount;
            BundleHelper.OpenApp("com.example.app");
            Assert.Equal("https://play.google.com/store/apps/details?id=com.example.app", Application.OpenedURLs[^1]);
            Assert.Equal(live, AndroidJavaObject.LiveCount);

            // Listing the package makes it count as installed; the log handler keeps the last
            // message that mentions startActivity.
            Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", "com.other,com.example.app");
            string started = null;
            Application.LogCallback onLog = (message, stack, type) => started = message.Contains("startActivity") ? message : started;
            Application.logMessageReceived += onLog;
            int urls = Application.OpenedURLs.Count;
            BundleHelper.OpenApp("com.example.app");
            // The handler and the variable are undone before the asserts, so a failing assert
            // leaves neither behind.
            Application.logMessageReceived -= onLog;
            Environment.SetEnvironmentVariable("ANDROID_INSTALLED_APPS", null);
            Assert.Contains("startActivity(com.example.app)", started);
            Assert.Equal(urls, Application.OpenedURLs.Count);
            Assert.Equal(live, AndroidJavaObject.LiveCount);
        }

        [Fact]
        public void GradientHelpersSetTheirShaderVectors()
        {
            var go = new GameObject("Slider");
            // The object stays inactive while its parts and the helper's fields are set, so the
            // helper is enabled only after its fields hold the values below.
            go.SetActive(false);
            var slider = go.AddComponent<Slider>();
            var fill = new GameObject("Fill");
            slider.fillRect = fill.AddComponent<RectTransform>();
            Image fillImage = fill.AddComponent<Image>();
            slider.value = 0.75f;
            var helper = go.AddComponent<SliderGradientHelper>();
            Host.Scenes.SetField(helper, "gradientOffsets", new Vector4(1, 2, 3, 4));
            Host.Scenes.SetField(helper, "gradientScaleFactor", 2f);
            go.SetActive(true);
            // At slider value 0.75 with scale factor 2, each offset comes out halved (1,2,3,4
            // gives 0.5,1,1.5,2); at value 1 the offsets come back unchanged.
            Assert.Equal(new Vector4(0.5f, 1, 1.5f, 2), fillImage.material.GetVector("_GradientOffsets"));
            slider.value = 1f;
            Assert.Equal(new Vector4(1, 2, 3, 4), fillImage.material.GetVector("_GradientOffsets"));

            // Two windows share one material, as set in the inspector.
            Material shared = new Material();
            var windows = new WindowGradientHelper[2];
            for (int i = 0; i < windows.Length; i++)
            {
                var windowObject = new GameObject("Window");
                windowObject.SetActive(false);
                windows[i] = windowObject.AddComponent<WindowGradientHelper>();
                windows[i].material = shared;
                windowObject.SetActive(true);
            }
            // A window with no sprite gets the full range (0,0,1,1).
            Assert.Equal(new Vector4(0, 0, 1, 1), windows[0].material.GetVector("_UVRanges"));
            // The sprite rect (1,2,2,2) in a 4x4 texture gives x 1/4, y 2/4, width 2/4 and height
            // 2/4, hence (0.25,0.5,0.5,0.5).
            windows[0].sprite = Sprite.Create(new Texture2D(4, 4), new Rect(1, 2, 2, 2), new Vector2(0.5f, 0.5f));
            Assert.Equal(new Vector4(0.25f, 0.5f, 0.5f, 0.5f), windows[0].material.GetVector("_UVRanges"));
            // The second window keeps (0,0,1,1), so one window's sprite does not reach the other
            // through the shared material.
            Assert.Equal(new Vector4(0, 0, 1, 1), windows[1].material.GetVector("_UVRanges"));
        }

        [Fact]
        public void TimestampsAreSecondsSinceTheEpoch()
        {
            // 1700000000 seconds is compared against its UTC clock time, so GetDate must not shift
            // the result into the local time zone.
            Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20), TimeConverter.GetDate(1700000000));
        }
    }
}
