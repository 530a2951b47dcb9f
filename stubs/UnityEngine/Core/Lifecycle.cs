// Stand-in for the Unity engine's message rules (UnityEngine): messages found by name (any access, base classes too), Awake/OnEnable/OnDisable/OnDestroy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        private static readonly object[] None = new object[0];

        /// <summary>The most derived method of that name taking argc arguments (or none).</summary>
        private static MethodInfo Find(Type type, string name, int argc)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name, argc), out MethodInfo found)) return found;
                for (Type t = type; t != null && t != typeof(Object) && found == null; t = t.BaseType)
                {
                    MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == name && !m.IsGenericMethodDefinition).ToArray();
                    found = ms.FirstOrDefault(m => m.GetParameters().Length == argc) ?? ms.FirstOrDefault(m => m.GetParameters().Length == 0);
                }
                return cache[(type, name, argc)] = found;
            }
        }

        /// <summary>Calls the message if the object has it; exceptions are logged (as Unity does) and the caller goes on.</summary>
        internal static object Call(Object o, string name, object[] args)
        {
            MethodInfo m = Find(o.GetType(), name, args.Length);
            try
            {
                return m?.Invoke(o, m.GetParameters().Length == 0 ? null : args);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, o);
            }
            return null;
        }

        internal static void SendToObject(GameObject go, string name, object[] args)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.destroyed) Call(c, name, args);
            }
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake", None);
            }
            Refresh(c);
        }

        /// <summary>Brings OnEnable/OnDisable in line with enabled and activeInHierarchy.</summary>
        internal static void Refresh(Component c)
        {
            bool want = !c.destroyed && c.IsEnabledFlag && c.go.activeInHierarchy;
            if (want && !c.awoken) AwakeAndEnable(c);
            else if (want != c.enabledState)
            {
                c.enabledState = want;
                Call(c, want ? "OnEnable" : "OnDisable", None);
            }
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) AwakeAndEnable(c);
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Disable(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        private static void Disable(Component c)
        {
            if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            if (!c.enabledState) return;
            c.enabledState = false;
            Call(c, "OnDisable", None);
        }

        /// <summary>OnDisable down the hierarchy, then OnDestroy (for components that woke), then gone.</summary>
        internal static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            tree.ForEach(g => g.destroyRequested = true);
            foreach (Component c in tree.SelectMany(g => g.components).ToArray()) Disable(c);
            foreach (Component c in tree.SelectMany(g => g.components).ToArray())
            {
                if (c.awoken) Call(c, "OnDestroy", None);
            }
            go.transform.parent?.children.Remove(go.transform);
            foreach (GameObject g in tree)
            {
                g.components.ForEach(c => c.destroyed = true);
                g.destroyed = true;
                GameObject.All.Remove(g);
            }
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            c.destroyRequested = true;
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy", None);
            c.go.components.Remove(c);
            c.destroyed = true;
        }
    }
}
