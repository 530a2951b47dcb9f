// Stand-in for the Unity engine API (UnityEngine.RectTransform): anchors; anchoredPosition3D is kept as the local position.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }
}
