// Stand-in for the Unity engine API (UnityEngine.Component, UnityEngine.Behaviour): component base classes.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;
        internal bool started;
        internal bool enabledState;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        /// <summary>
        /// Any string is forwarded unchecked; Unity throws for a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get => go.tag; set => go.tag = value; }

        internal override string GetName() => go == null ? base.GetName() : go.name;
        internal override void SetName(string value) { if (go == null) base.SetName(value); else go.name = value; }

        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(System.Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

        /// <summary>Stand-in: whether this component counts as enabled (Behaviour overrides).</summary>
        internal virtual bool IsEnabledFlag => true;

        internal override void DestroyNow()
        {
            if (!destroyed) Lifecycle.DestroyComponent(this);
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        /// <summary>Disabled: no Update/LateUpdate; OnEnable/OnDisable on change (coroutines go on).</summary>
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (go != null && !destroyed) Lifecycle.Refresh(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;

        internal override bool IsEnabledFlag => isEnabled;

        internal void SetEnabledRaw(bool value) => isEnabled = value;
    }
}
