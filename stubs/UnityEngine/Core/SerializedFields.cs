// Stand-in for the Unity engine's serializer rules (UnityEngine): which fields are serialized, and their deep copy (Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Type[] Bases = { typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        /// <summary>Base class first: public or [SerializeField], not [NonSerialized]/readonly/const, of a serializable type.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out FieldInfo[] found)) return found;
                List<FieldInfo> fields = new List<FieldInfo>();
                for (Type t = type; t != null && !Bases.Contains(t); t = t.BaseType)
                {
                    fields.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f =>
                        !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(CompilerGeneratedAttribute))
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializableType(f.FieldType)));
                }
                return cache[type] = fields.ToArray();
            }
        }

        /// <summary>Primitives, enums, strings, Unity structs, UnityEngine.Object references, [Serializable] classes/structs, arrays and List&lt;T&gt; of those.</summary>
        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Namespace == "UnityEngine") || typeof(Object).IsAssignableFrom(t)) return true;
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (e != null) return !e.IsArray && !typeof(IList).IsAssignableFrom(e) && IsSerializableType(e);
            return !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && t.IsDefined(typeof(SerializableAttribute), false);
        }

        /// <summary>Copies serialized fields of <paramref name="from"/> onto <paramref name="to"/>, Object references through <paramref name="map"/>.</summary>
        internal static void CopyInto(object from, object to, Func<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Of(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth + 1));
        }

        internal static object Copy(object value, Func<Object, Object> map, int depth)
        {
            // A null reference to a [Serializable] class stays null in this stub, unlike Unity's
            // serializer, which fills such a field in the clone with a new instance.
            if (value == null || depth > 10) return null;
            if (value is Object o) return map(o);
            Type t = value.GetType();
            if (value is string || t.IsPrimitive || t.IsEnum || (t.IsValueType && (t.Namespace == "UnityEngine" || !t.IsDefined(typeof(SerializableAttribute), false)))) return value;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(Copy(item, map, depth + 1));
                return copy;
            }
            object clone = New(t);
            CopyInto(value, clone, map, depth);
            return clone;
        }

        /// <summary>A new instance, field initializers run when there is a parameterless constructor.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
