// Stand-in for the Unity engine API (UnityEngine.ScriptableObject): data objects made by CreateInstance (initializers, Awake, OnEnable).
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.Started();
            return so;
        }

        internal void Started()
        {
            Lifecycle.Call(this, "Awake", new object[0]);
            Lifecycle.Call(this, "OnEnable", new object[0]);
        }
    }
}
