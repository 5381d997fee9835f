// Stands in for UnityEngine.Object (Unity 4): base of every engine object; names, ids, Instantiate, Destroy, the "destroyed equals null" rule.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives each object an id from a static counter and treats a destroyed object as equal to
    /// null, both in == and in the bool conversion. Destroy and DestroyImmediate hand the object to
    /// EngineLoop, and Instantiate hands it to SceneCopy.
    /// </summary>
    public class Object
    {
        static int s_nextId = 1;
        internal int m_id = s_nextId++;
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_id; }
        public override int GetHashCode() { return m_id; }
        public override bool Equals(object other) { return this == (other as Object) && (other is Object || other == null); }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return IsNull(a);
            if (ReferenceEquals(a, null)) return IsNull(b);
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        // Copy of a plain (non scene) object; GameObject and Component copy their tree instead.
        internal virtual Object CloneObject()
        {
            Object o = (Object)MemberwiseClone();
            o.m_id = s_nextId++;
            return o;
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return SceneCopy.Instantiate(original, null, null);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            return SceneCopy.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
        /// <summary>
        /// Ignores allowDestroyingAssets, unlike Unity, which refuses to destroy an asset unless it
        /// is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNull(obj)) return;
            EngineLoop.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.m_keepOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type) { return Collect(type, false); }
        // Also inactive objects and loaded assets (prefabs, bundle assets).
        public static Object[] FindObjectsOfTypeAll(Type type) { return Collect(type, true); }

        static Object[] Collect(Type type, bool all)
        {
            List<Object> res = new List<Object>();
            List<GameObject> gos = new List<GameObject>(EngineLoop.AllObjects());
            if (all)
                foreach (Object a in Resources.LoadedAssets())
                    if (a is GameObject) gos.Add((GameObject)a); else if (type.IsInstanceOfType(a)) res.Add(a);
            foreach (GameObject go in gos)
            {
                if (go.m_destroyed || !all && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) res.Add(go);
                foreach (Component c in go.m_components)
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) res.Add(c);
            }
            if (!typeof(Object).IsAssignableFrom(type)) return res.ToArray();
            Object[] arr = (Object[])Array.CreateInstance(type, res.Count);
            res.CopyTo(arr);
            return arr;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            Object[] all = FindObjectsOfType(typeof(T));
            T[] res = new T[all.Length];
            for (int i = 0; i < all.Length; i++) res[i] = (T)all[i];
            return res;
        }
    }
}
