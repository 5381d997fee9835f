// Part of the engine's runtime (no Unity counterpart of its own): Object.Instantiate's copy. A GameObject is copied with
// its whole tree and its components' serialized fields as the engine copies them (the game's scripts: public and
// [SerializeField] fields of serializable types; the stand-ins' own components: all their data fields); references to
// objects inside the copied tree point to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SceneCopy
    {
        static readonly object Skip = new object();

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (srcGo == null)
            {
                Object o = original.CloneObject();
                if (original is ScriptableObject)
                {
                    map[original] = o;
                    CopyFields(original, o, map, 0);
                }
                o.name = original.name + "(Clone)";
                return o;
            }
            List<Component> sources = new List<Component>();
            GameObject copy = CopyTree(srcGo, null, map, sources);
            copy.name = srcGo.name + "(Clone)";
            foreach (Component c in sources) CopyFields(c, map[c], map, 0);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            EngineLoop.SyncTree(copy);
            return original is Component ? (Object)map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_activeSelf = src.m_activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            dst.isStatic = src.isStatic;
            dst.m_placeholder = src.m_placeholder;
            dst.m_scriptsListed = src.m_scriptsListed;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                dst.transform.m_parent = parent;
                parent.m_children.Add(dst.transform);
            }
            foreach (Component c in src.m_components)
            {
                if (c.m_destroyed || c is Transform) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.m_gameObject = dst;
                if (c is Behaviour) ((Behaviour)n).m_enabled = ((Behaviour)c).m_enabled;
                dst.m_components.Add(n);
                map[c] = n;
                sources.Add(c);
            }
            foreach (Transform t in src.transform.m_children)
                if (!t.m_destroyed) CopyTree(t.gameObject, dst.transform, map, sources);
            return dst;
        }

        // The stand-ins (engine, plugins) keep their data in fields of any visibility; the game's scripts follow the engine's rule.
        static bool IsStandIn(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return a == "UnityEngine" || a == "Plugins";
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(ScriptableObject) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!all && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object v = CopyValue(f.GetValue(src), map, depth, all);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool all)
        {
            // A null field stays null in the copy, including one of a [Serializable] class, which
            // Unity's serializer would fill with a new instance.
            if (v == null) return null;
            object mapped;
            if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (t.IsValueType) return all || (t.Attributes & TypeAttributes.Serializable) != 0 || t.Namespace == "UnityEngine" ? v : Skip;
            if (depth > 8) return Skip;
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return all ? v : Skip;
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e = CopyValue(a.GetValue(i), map, depth + 1, all);
                    if (e == Skip) return Skip;
                    n.SetValue(e, i);
                }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)v;
                IList n = (IList)Activator.CreateInstance(t);
                foreach (object o in l)
                {
                    object e = CopyValue(o, map, depth + 1, all);
                    if (e == Skip) return Skip;
                    n.Add(e);
                }
                return n;
            }
            if ((t.Attributes & TypeAttributes.Serializable) != 0 && !(v is IDictionary) && !(v is Delegate))
            {
                // Unity's serializer writes each plain [Serializable] object inline, so two fields
                // sharing one such object end up with separate copies on the clone; this map makes
                // them share one copy, as they did in the original.
                if (map.TryGetValue(v, out mapped)) return mapped;
                object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = n;
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return Skip;
        }
    }
}
