// Stand-in for the Unity engine API (UnityEngine.Screen): a 1080x1920 portrait screen, settable with SetResolution.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }

        internal static void Reset() => SetResolution(1080, 1920, true);
    }
}
