// Stand-in for the Unity engine API (UnityEngine.Object.Instantiate): clones a GameObject tree, a component's GameObject, or an asset.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly HashSet<Type> CoreTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform) };

        /// <summary>Null throws ArgumentException, as Unity does. The clone is named "(Clone)"; its Awake/OnEnable run before this returns.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Object clone;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (original is GameObject || original is Component)
            {
                GameObject go = original as GameObject ?? ((Component)original).gameObject;
                CloneTree(go, map);
                Place((GameObject)map[go], go, parent, worldSpace, position, rotation);
                return map[original];
            }
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)SerializedFields.New(so.GetType());
                SerializedFields.CopyInto(so, copy, o => o);
                copy.Started();
                clone = copy;
            }
            else
            {
                clone = original.ShallowClone();
            }
            clone.name = original.name + "(Clone)";
            return clone;
        }

        /// <summary>New objects for the tree (no messages yet), then fields copied with references inside the tree remapped.</summary>
        private static void CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            List<GameObject> originals = new List<GameObject>();
            Lifecycle.Collect(original, originals);
            foreach (GameObject o in originals)
            {
                GameObject c = new GameObject(o.name);
                c.SetActiveRaw(o == original ? false : o.activeSelf);
                c.layer = o.layer;
                c.tag = o.tag;
                if (o.transform is RectTransform) c.ReplaceTransform(new RectTransform());
                map[o] = c;
                map[o.transform] = c.transform;
                foreach (Component oc in o.components)
                {
                    if (oc is Transform || oc.destroyed) continue;
                    Component cc = (Component)Activator.CreateInstance(oc.GetType(), true);
                    c.Attach(cc);
                    map[oc] = cc;
                }
            }
            Func<Object, Object> remap = x => map.TryGetValue(x, out Object y) ? y : x;
            foreach (GameObject o in originals)
            {
                Transform ot = o.transform, ct = ((GameObject)map[o]).transform;
                if (o != original) ct.SetParentRaw((Transform)map[ot.parent]);
                ct.localPosition = ot.localPosition;
                ct.localRotation = ot.localRotation;
                ct.localScale = ot.localScale;
                // Only the anchors are copied here; Unity's clone also keeps pivot, sizeDelta and
                // anchoredPosition.
                if (ot is RectTransform ort && ct is RectTransform crt)
                {
                    crt.anchorMin = ort.anchorMin;
                    crt.anchorMax = ort.anchorMax;
                }
                foreach (Component oc in o.components)
                {
                    if (!(oc is Transform) && !oc.destroyed) CopyComponent(oc, (Component)map[oc], remap);
                }
            }
        }

        private static void Place(GameObject root, GameObject original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            root.name = original.name + "(Clone)";
            Transform rt = root.transform;
            rt.SetParentRaw(parent);
            if (position.HasValue)
            {
                rt.position = position.Value;
                rt.rotation = rotation.Value;
            }
            else if (parent == null || worldSpace)
            {
                rt.position = original.transform.position;
                rt.rotation = original.transform.rotation;
            }
            root.SetActiveRaw(original.activeSelf);
            Lifecycle.Activate(root);
        }

        /// <summary>Project types: Unity's serialized fields (deep). Stand-in types: every field of a value, string, Object or array type.</summary>
        private static void CopyComponent(Component from, Component to, Func<Object, Object> remap)
        {
            if (from is Behaviour fb) ((Behaviour)to).SetEnabledRaw(fb.enabled);
            for (Type t = from.GetType(); !CoreTypes.Contains(t); t = t.BaseType)
            {
                if (t.Assembly != typeof(Object).Assembly)
                {
                    foreach (FieldInfo f in SerializedFields.Of(t))
                    {
                        if (f.DeclaringType == t) f.SetValue(to, SerializedFields.Copy(f.GetValue(from), remap, 0));
                    }
                    continue;
                }
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(from);
                    if (v is Object o) f.SetValue(to, remap(o));
                    else if (v is Array a && (a.GetType().GetElementType().IsValueType || a is Object[] || a is string[])) f.SetValue(to, SerializedFields.Copy(a, remap, 0));
                    else if (v == null || v is string || f.FieldType.IsValueType) f.SetValue(to, v);
                }
            }
        }
    }
}
