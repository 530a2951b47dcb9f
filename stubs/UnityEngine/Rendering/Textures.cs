// Stand-in for the Unity engine API (UnityEngine.Texture, Texture2D, Sprite): pixels live in an ImageSharp image, so
// LoadImage decodes and EncodeToPNG/EncodeToJPG encode for real; nothing is drawn.
using System.IO;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats.Jpeg;
using SixLabors.ImageSharp.PixelFormats;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        private Image<Rgba32> pixels;

        public Texture2D(int width, int height) { pixels = new Image<Rgba32>(width, height); }

        public int width { get { return pixels.Width; } }
        public int height { get { return pixels.Height; } }

        /// <summary>Decodes PNG or JPG bytes into this texture (resizing it); false when they are not an image.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                Image<Rgba32> decoded = Image.Load<Rgba32>(data);
                pixels.Dispose();
                pixels = decoded;
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                pixels.SaveAsPng(stream);
                return stream.ToArray();
            }
        }

        public byte[] EncodeToJPG()
        {
            using (var stream = new MemoryStream())
            {
                pixels.SaveAsJpeg(stream, new JpegEncoder { Quality = 75 });
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }
}
