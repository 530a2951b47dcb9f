// Stand-in for the Unity engine API (UnityEngine.Object): fake null, names, Destroy at the end of the frame, Instantiate, FindObjectsOfType.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId;
        private int instanceId = Interlocked.Increment(ref nextId);
        private string objectName = "";
        internal bool destroyed;
        internal bool destroyRequested;

        public string name { get => GetName(); set => SetName(value); }

        internal virtual string GetName() => objectName;
        internal virtual void SetName(string value) => objectName = value;

        public int GetInstanceID() => instanceId;

        internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>Unity's fake null: a destroyed object equals null.</summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other) => other == null ? IsNull(this) : other is Object o && this == o;
        public override int GetHashCode() => instanceId;
        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        /// <summary>Stand-in: a member-wise copy with its own instance id (Instantiate of plain assets).</summary>
        internal Object ShallowClone()
        {
            Object o = (Object)MemberwiseClone();
            o.instanceId = Interlocked.Increment(ref nextId);
            return o;
        }

        /// <summary>Destroyed at the end of the frame (or after <paramref name="t"/> seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>Destroys right away: OnDisable, OnDestroy (GameObject and Component override).</summary>
        internal virtual void DestroyNow()
        {
            if (destroyed) return;
            Lifecycle.Call(this, "OnDisable", new object[0]);
            Lifecycle.Call(this, "OnDestroy", new object[0]);
            destroyed = true;
        }

        /// <summary>Keeps the object's root GameObject through Single scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!IsNull(go)) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectsOfType(typeof(T)).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        /// <summary>Components (or GameObjects) of the type on active GameObjects.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type == typeof(GameObject) || type == typeof(Object)) result.Add(go);
                else result.AddRange(go.GetComponents(type));
            }
            return result.ToArray();
        }
    }
}
