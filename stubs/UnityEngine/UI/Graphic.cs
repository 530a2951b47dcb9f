// Stand-in for the Unity engine API (UnityEngine.UI Graphic, MaskableGraphic, Image, Text, VertexHelper and
// UnityEngine.UIVertex): graphics hold their values; the mesh is built (OnPopulateMesh) when the graphic is enabled
// and on SetVerticesDirty; CrossFadeAlpha animates the canvas alpha over frames. Nothing is drawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
        public Vector2 uv0;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> vertices = new List<UIVertex>();
        private readonly List<int> indices = new List<int>();

        public void Clear() { vertices.Clear(); indices.Clear(); }

        public void AddVert(Vector3 position, Color color, Vector2 uv0)
        {
            vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2) { indices.AddRange(new[] { idx0, idx1, idx2 }); }

        /// <summary>One vertex per triangle corner (a quad gives 6).</summary>
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(vertices[i]);
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        private Material graphicMaterial;

        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;

        /// <summary>Stand-in: the CanvasRenderer alpha that CrossFadeAlpha animates.</summary>
        public float canvasAlpha { get; private set; } = 1f;
        private Coroutine fade;

        /// <summary>The material set, else (stand-in) this graphic's own default material.</summary>
        public virtual Material material
        {
            get { return graphicMaterial != null ? graphicMaterial : (graphicMaterial = new Material { name = "Default UI Material" }); }
            set { graphicMaterial = value; }
        }

        protected override void OnEnable() { SetVerticesDirty(); }

        /// <summary>Rebuilds the mesh now (Unity waits for the canvas update) when the graphic is active.</summary>
        public virtual void SetVerticesDirty()
        {
            if (IsActive()) OnPopulateMesh(new VertexHelper());
        }

        /// <summary>A quad over the graphic's rect with UVs (0,0)-(1,1).</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh) { AddQuad(vh, new Vector2(0, 0), new Vector2(1, 1)); }

        internal void AddQuad(VertexHelper vh, Vector2 uvMin, Vector2 uvMax)
        {
            vh.Clear();
            vh.AddVert(new Vector3(0, 0, 0), color, new Vector2(uvMin.x, uvMin.y));
            vh.AddVert(new Vector3(0, 1, 0), color, new Vector2(uvMin.x, uvMax.y));
            vh.AddVert(new Vector3(1, 1, 0), color, new Vector2(uvMax.x, uvMax.y));
            vh.AddVert(new Vector3(1, 0, 0), color, new Vector2(uvMax.x, uvMin.y));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        /// <summary>Fades the canvas alpha over <paramref name="duration"/> seconds, in real time when ignoreTimeScale.</summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (fade != null) StopCoroutine(fade);
            fade = null;
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                canvasAlpha = alpha;
                return;
            }
            fade = StartCoroutine(Fade(canvasAlpha, alpha, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (float t = 0f; t < duration; )
            {
                yield return null;
                t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasAlpha = Mathf.Lerp(from, to, t / duration);
            }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        private Sprite imageSprite;
        private float fill = 1f;

        public Sprite sprite { get { return imageSprite; } set { imageSprite = value; SetVerticesDirty(); } }

        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); SetVerticesDirty(); } }

        /// <summary>A quad whose UVs cover the sprite's rect within its texture, (0,0)-(1,1) without a sprite.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (imageSprite == null || imageSprite.texture == null)
            {
                base.OnPopulateMesh(toFill);
                return;
            }
            Rect r = imageSprite.rect;
            float w = imageSprite.texture.width, h = imageSprite.texture.height;
            AddQuad(toFill, new Vector2(r.x / w, r.y / h), new Vector2((r.x + r.width) / w, (r.y + r.height) / h));
        }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public Font font { get; set; }
    }
}
