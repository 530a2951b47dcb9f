// Stand-in for the Unity engine API (UnityEngine.GameObject): components, activation, tags and layers, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        private bool active = true;
        private int layerIndex;
        private Transform tr;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            tr = new Transform();
            Attach(tr);
            All.Add(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag here and in FindGameObjectsWithTag; Unity throws for a
        /// tag not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);

        /// <summary>0..31; other values log Unity's error and are ignored.</summary>
        public int layer
        {
            get => layerIndex;
            set
            {
                if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                else layerIndex = value;
            }
        }

        public bool CompareTag(string t) => tag == t;

        /// <summary>Activation runs Awake (first time) and OnEnable down the hierarchy; deactivation OnDisable and stops coroutines.</summary>
        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            if (!value && was) Lifecycle.Deactivate(this);
            active = value;
            if (value && activeInHierarchy) Lifecycle.Activate(this);
        }

        internal void SetActiveRaw(bool value) => active = value;

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        /// <summary>Stand-in: a RectTransform takes the Transform's place (AddComponent&lt;RectTransform&gt;, UI objects).</summary>
        internal void ReplaceTransform(Transform replacement)
        {
            replacement.go = this;
            tr.MoveStateTo(replacement);
            components[components.IndexOf(tr)] = replacement;
            tr.destroyed = true;
            tr = replacement;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds [RequireComponent] types first; Awake and OnEnable run inside the call when the object is active.</summary>
        public Component AddComponent(Type componentType)
        {
            if (typeof(RectTransform).IsAssignableFrom(componentType))
            {
                if (!(tr is RectTransform)) ReplaceTransform(new RectTransform());
                return tr;
            }
            if (componentType == typeof(Transform)) return tr;
            // Only the first required type is read; Unity also adds the second and third types
            // that a RequireComponent names.
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (rc.m_Type0 != null && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
            }
            // [DisallowMultipleComponent] is not checked here; Unity refuses such a second
            // component, logs an error and returns null.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (activeInHierarchy) Lifecycle.AwakeAndEnable(c);
            return c;
        }

        /// <summary>A true null when absent; interfaces work as T.</summary>
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => GetComponents(typeof(T)).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T GetComponentInParent<T>() => (T)(object)InParent(typeof(T));

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            InChildren(typeof(T), includeInactive, result);
            return result.Cast<T>().ToArray();
        }

        private void InChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (destroyed || (!includeInactive && !activeInHierarchy)) return;
            result.AddRange(GetComponents(type));
            foreach (Transform child in tr.children.ToArray()) child.gameObject.InChildren(type, includeInactive, result);
        }

        private Component InParent(Type type)
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                Component c = t.gameObject.activeInHierarchy ? t.gameObject.GetComponent(type) : null;
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>Calls the named method on every component of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            Lifecycle.SendToObject(this, methodName, value == null ? new object[0] : new[] { value });
        }

        /// <summary>An active object by name, or by path "a/b".</summary>
        public static GameObject Find(string name)
        {
            // A leading slash is trimmed, so "/a" finds an active object named a at any depth; in
            // Unity a leading slash limits the search to root objects.
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in All.Where(g => !g.destroyed && g.activeInHierarchy && g.name == parts[0] && (parts.Length == 1 || g.tr.parent == null)))
            {
                Transform t = parts.Length == 1 ? go.tr : go.tr.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => All.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();

        internal override void DestroyNow()
        {
            if (!destroyed) Lifecycle.DestroyGameObject(this);
        }
    }
}
