// Stand-in for the Unity engine API (UnityEngine.RectTransform): anchors, pivot, size; anchoredPosition is kept as the local position.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

        /// <summary>Size from sizeDelta plus the anchors' share of the parent rect (the screen at the root).</summary>
        public Rect rect
        {
            get
            {
                Vector2 ps = parent is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
                float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * ps.x, h = sizeDelta.y + (anchorMax.y - anchorMin.y) * ps.y;
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }
    }
}
