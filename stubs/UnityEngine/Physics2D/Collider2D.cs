// Stand-in for the Unity engine API (UnityEngine.Collider2D, BoxCollider2D): axis-aligned bounds from the transform.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        /// <summary>World-space box around the shape (corners through the transform), at the transform's z.</summary>
        public Bounds bounds
        {
            get
            {
                Vector2 half = HalfSize;
                Vector3 c = transform.TransformPoint(offset);
                Bounds b = new Bounds(c, Vector3.zero);
                for (int i = 0; i < 4; i++)
                {
                    Vector3 corner = transform.TransformPoint(new Vector3(offset.x + (i % 2 == 0 ? -half.x : half.x), offset.y + (i < 2 ? -half.y : half.y), 0f));
                    b.Encapsulate(new Vector3(corner.x, corner.y, c.z));
                }
                return b;
            }
        }

        internal virtual Vector2 HalfSize => new Vector2(0.5f, 0.5f);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        internal override Vector2 HalfSize => size * 0.5f;
    }
}
