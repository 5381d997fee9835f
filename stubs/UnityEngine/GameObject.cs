// Stands in for UnityEngine.GameObject (Unity 4): named object of the scene with a Transform, components, active flag, tag and layer.
// A placeholder (m_placeholder) stands for a missing prefab or scene object: a child or component asked of it is made blank on first ask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        /// <summary>
        /// Keeps the object's components in a list with its Transform first, and answers component,
        /// message and scene lookups by walking that list and the Transform tree. Unlike Unity, an
        /// unlisted placeholder object makes a blank component when one it lacks is asked for.
        /// </summary>
        internal List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        internal bool m_placeholder;
        internal bool m_scriptsListed;    // a placeholder whose scripts are those it was given: only its children are made on ask
        internal bool m_asset;        // a loaded prefab: not in the scene, never active in the hierarchy
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            EngineLoop.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any string is taken and null becomes Untagged, whereas Unity throws for a tag not
        /// defined in the project.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value ?? "Untagged"; } }
        /// <summary>
        /// A plain string comparison; Unity also logs an error when the tag is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_tag == tag; }


        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf || t.m_gameObject.m_asset) return false;
                return !m_destroyed;
            }
        }
        // Unity 4's obsolete form: reads as activeInHierarchy, sets as SetActive.
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineLoop.SyncTree(this);
        }
        public void SetActiveRecursively(bool state)
        {
            SetFlagRecursively(this, state);
            EngineLoop.SyncTree(this);
        }
        static void SetFlagRecursively(GameObject go, bool state)
        {
            go.m_activeSelf = state;
            foreach (Transform c in go.m_transform.m_children.ToArray()) SetFlagRecursively(c.m_gameObject, state);
        }

        // ---- components
        public Component AddComponent(Type componentType) { return AddComponent(componentType, false); }

        // blank: the component of a placeholder, made on first ask; its serialized fields get the engine's defaults first.
        internal Component AddComponent(Type componentType, bool blank)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract) return null;
            if (componentType == typeof(Transform)) return m_transform;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && FindComponent(req) == null) AddComponent(req);
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_gameObject = this;
            m_components.Add(c);
            if (blank) EngineLoop.FillBlank(c);
            EngineLoop.Sync(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(EngineLoop.FindType(className)); }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public Component GetComponent(Type type)
        {
            if (type == null) return null;
            Component c = FindComponent(type);
            if (c == null && m_placeholder && !m_scriptsListed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                c = AddComponent(type, true);
            return c;
        }
        public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (!c.m_destroyed && c.GetType().Name == type) return c;
            return m_placeholder && !m_scriptsListed ? AddComponent(EngineLoop.FindType(type), true) : null;
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> res = new List<Component>();
            foreach (Component c in m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) res.Add(c);
            return Typed(type, res);
        }
        // The array's element type is the asked type, as the engine makes it, so callers may cast it ((UILabel[])...).
        internal static Component[] Typed(Type type, List<Component> list)
        {
            if (!typeof(Component).IsAssignableFrom(type)) return list.ToArray();
            Component[] a = (Component[])Array.CreateInstance(type, list.Count);
            list.CopyTo(a);
            return a;
        }
        public T[] GetComponents<T>() where T : Component { return Cast<T>(GetComponents(typeof(T))); }

        public Component GetComponentInChildren(Type type)
        {
            Component c = FindInChildren(this, type);
            if (c == null && m_placeholder && activeInHierarchy) c = GetComponent(type);
            return c;
        }
        static Component FindInChildren(GameObject go, Type type)
        {
            if (!go.activeInHierarchy) return null;
            Component c = go.FindComponent(type);
            if (c != null) return c;
            foreach (Transform t in go.m_transform.m_children.ToArray())
            {
                c = FindInChildren(t.m_gameObject, type);
                if (c != null) return c;
            }
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
        /// <summary>
        /// No active check is made here, while Unity returns only components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_gameObject.FindComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return null;
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> res = new List<Component>();
            CollectInChildren(this, type, includeInactive, res);
            return Typed(type, res);
        }
        static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> res)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_components)
                if (!c.m_destroyed && type.IsInstanceOfType(c)) res.Add(c);
            foreach (Transform t in go.m_transform.m_children.ToArray())
                CollectInChildren(t.m_gameObject, type, includeInactive, res);
        }
        public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }
        static T[] Cast<T>(Component[] a) where T : Component
        {
            T[] res = a as T[];
            if (res != null) return res;
            res = new T[a.Length];
            for (int i = 0; i < a.Length; i++) res[i] = (T)a[i];
            return res;
        }

        // ---- messages
        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool got = EngineLoop.SendTo(this, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool got = false;
            for (Transform t = m_transform; t != null; t = t.m_parent)
                got |= EngineLoop.SendTo(t.m_gameObject, methodName, value);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool got = Broadcast(this, methodName, parameter);
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        static bool Broadcast(GameObject go, string methodName, object parameter)
        {
            if (!go.activeInHierarchy) return false;
            bool got = EngineLoop.SendTo(go, methodName, parameter);
            foreach (Transform t in go.m_transform.m_children.ToArray())
                got |= Broadcast(t.m_gameObject, methodName, parameter);
            return got;
        }

        /// <summary>
        /// Only the components are added: no mesh or material is assigned as Unity does, and Plane
        /// and Quad get a BoxCollider where Unity gives a MeshCollider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent(EngineLoop.FindType("UnityEngine.MeshFilter"));
            go.AddComponent(EngineLoop.FindType("UnityEngine.MeshRenderer"));
            go.AddComponent(EngineLoop.FindType(type == PrimitiveType.Sphere ? "UnityEngine.SphereCollider" : type == PrimitiveType.Capsule ? "UnityEngine.CapsuleCollider" : "UnityEngine.BoxCollider"));
            return go;
        }

        // ---- lookups over the scene
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split(new char[] { '/' }, 2);
            foreach (GameObject go in EngineLoop.AllObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rooted && go.m_transform.m_parent != null) continue;
                if (parts.Length == 1) return go;
                Transform t = go.m_transform.Find(parts[1]);
                if (t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// An undefined tag just finds nothing here, whereas Unity throws for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject go in EngineLoop.AllObjects())
                if (go.m_tag == tag && go.activeInHierarchy) res.Add(go);
            return res.ToArray();
        }
    }
}
