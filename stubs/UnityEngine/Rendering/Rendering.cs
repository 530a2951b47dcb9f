// Stand-in for the Unity engine API (UnityEngine rendering: Material, Renderer, MeshRenderer, SpriteRenderer, LineRenderer,
// TextMesh, Font, Canvas, CanvasGroup). They only hold their values (a material its properties); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's Material has no parameterless constructor, since it needs a shader or another
    /// material; this stub adds one.
    /// </summary>
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        /// <summary>Stand-in: a material with no shader (there is no renderer).</summary>
        public Material() { }

        /// <summary>A copy of the source's values.</summary>
        public Material(Material source)
        {
            floats = new Dictionary<string, float>(source.floats);
            vectors = new Dictionary<string, Vector4>(source.vectors);
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
        public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0f; }
        public void SetVector(string propertyName, Vector4 value) { vectors[propertyName] = value; }
        public Vector4 GetVector(string propertyName) { return vectors.TryGetValue(propertyName, out Vector4 v) ? v : new Vector4(0, 0, 0, 0); }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial { get; set; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        private float groupAlpha = 1f;

        public float alpha { get { return groupAlpha; } set { groupAlpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
