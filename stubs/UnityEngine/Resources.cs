// Stands in for UnityEngine.Resources (Unity 4). The game's art and prefabs are not here: a prefab asked for by name is a
// blank placeholder prefab (a GameObject outside the scene; children and components asked of it are made blank on first
// ask, and Instantiate copies carry that on) with the scripts that the Player's prefab table gives it (PrefabBuilder).
// Other asset types are blank objects of that type.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        internal static IEnumerable<Object> LoadedAssets() { return new List<Object>(s_loaded.Values); }

        // A blank prefab: not in the scene, not active in the hierarchy, placeholder.
        internal static GameObject Placeholder(string name)
        {
            GameObject go = new GameObject(name);
            go.m_asset = true;
            go.m_placeholder = true;
            EngineLoop.Unregister(go);
            if (EngineLoop.PrefabBuilder != null) EngineLoop.PrefabBuilder(go);
            return go;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = path + "|" + type.FullName;
            Object o;
            if (s_loaded.TryGetValue(key, out o) && o) return o;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject prefab;
                Object p;
                if (s_loaded.TryGetValue(path + "|" + typeof(GameObject).FullName, out p) && p) prefab = (GameObject)p;
                else s_loaded[path + "|" + typeof(GameObject).FullName] = prefab = Placeholder(name);
                o = typeof(Component).IsAssignableFrom(type) ? (Object)prefab.GetComponent(type) : prefab;
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type)) o = ScriptableObject.CreateInstance(type);
            else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null) o = (Object)Activator.CreateInstance(type);
            else return null;
            if (o != null)
            {
                o.name = name;
                s_loaded[key] = o;
            }
            return o;
        }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object LoadAssetAtPath(string assetPath, Type type)
        {
            if (assetPath == null) return null;
            int dot = assetPath.LastIndexOf('.');
            return Load(dot > assetPath.LastIndexOf('/') ? assetPath.Substring(0, dot) : assetPath, type);
        }

        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.FindObjectsOfTypeAll(type); }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static void UnloadAsset(Object assetToUnload) { }
    }
}
