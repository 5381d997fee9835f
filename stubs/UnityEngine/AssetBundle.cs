// Stands in for UnityEngine.AssetBundle (Unity 4). A bundle file here is JSON text (UTF-8), not the engine's binary format:
//
//   { "mainAsset": "gameconf",                        (optional; else the first asset)
//     "assets": {
//       "gameconf": { "type": "Conf", "fields": { "m_someInt": 3, "m_someTable": { "m_rows": [ { "m_id": 1, "m_name": "a" } ] } } },
//       "icon":     { "type": "GameObject" } } }
//
// "type" is a class name (simple or full) searched in the loaded assemblies (the game's Conf classes live in Game).
// A ScriptableObject is made by the type and its fields are filled from "fields" as the engine fills them: public and
// [SerializeField] fields by name; numbers, bools, strings, enums (name or number), arrays and List<T>, nested [Serializable]
// classes (objects), Vector3/Color/other structs (object by field name or array in field order), a UnityEngine.Object field
// by the name of another asset of the bundle. A serialized field the data leaves out gets the engine's default: "" for a
// string, an empty array/list, a new instance of a [Serializable] class. A GameObject or component type gives a blank
// placeholder prefab (the art is not here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        JsonElement m_assets;
        string m_main;
        readonly Dictionary<string, Object> m_loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        internal static AssetBundle FromBytes(byte[] data, string url)
        {
            try
            {
                JsonDocument doc = JsonDocument.Parse(data, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
                AssetBundle b = new AssetBundle();
                b.name = System.IO.Path.GetFileNameWithoutExtension(url ?? "");
                b.m_assets = doc.RootElement.GetProperty("assets");
                JsonElement main;
                if (doc.RootElement.TryGetProperty("mainAsset", out main)) b.m_main = main.GetString();
                else foreach (JsonProperty p in b.m_assets.EnumerateObject()) { b.m_main = p.Name; break; }
                return b;
            }
            catch (Exception e)
            {
                Debug.LogError("The asset bundle '" + url + "' can't be loaded: " + e.Message);
                return null;
            }
        }

        public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return FromBytes(binary, null); }
        public static AssetBundle CreateFromFile(string path) { return FromBytes(System.IO.File.ReadAllBytes(path), path); }

        bool Find(string name, out string key, out JsonElement asset)
        {
            foreach (JsonProperty p in m_assets.EnumerateObject())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) { key = p.Name; asset = p.Value; return true; }
            key = null;
            asset = default(JsonElement);
            return false;
        }

        public bool Contains(string name) { string k; JsonElement a; return Find(name, out k, out a); }

        public Object mainAsset { get { return m_main != null ? Load(m_main) : null; } }

        public Object Load(string name) { return Load(name, typeof(Object)); }
        public Object Load(string name, Type type)
        {
            string key;
            JsonElement asset;
            if (m_destroyed || !Find(name, out key, out asset)) return null;
            Object o;
            // An asset destroyed since (DestroyImmediate with allowDestroyingAssets) is read from the bundle again.
            if (!m_loaded.TryGetValue(key, out o) || o == null)
            {
                o = Make(key, asset);
                if (o == null) return null;
                m_loaded[key] = o;
            }
            if (type == null || type.IsInstanceOfType(o)) return o;
            GameObject go = o as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        /// <summary>
        /// The request comes back already done, with the asset loaded during this call, unlike
        /// Unity, where the load runs over later frames and the request is done only then.
        /// </summary>
        public AssetBundleRequest LoadAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_asset = Load(name, type);
            r.Complete();
            return r;
        }

        public Object[] LoadAll() { return LoadAll(typeof(Object)); }
        public Object[] LoadAll(Type type)
        {
            List<Object> res = new List<Object>();
            foreach (JsonProperty p in m_assets.EnumerateObject())
            {
                Object o = Load(p.Name, type);
                if (o != null) res.Add(o);
            }
            return res.ToArray();
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_loaded.Values) EngineLoop.DestroyNow(o);
            m_loaded.Clear();
            m_destroyed = true;
        }

        Object Make(string key, JsonElement asset)
        {
            JsonElement e;
            string typeName = asset.TryGetProperty("type", out e) ? e.GetString() : "GameObject";
            Type type = EngineLoop.FindType(typeName);
            if (type == null || !typeof(Object).IsAssignableFrom(type))
            {
                Debug.LogError("AssetBundle " + name + ": unknown asset type " + typeName + " for " + key);
                return null;
            }
            bool hasFields = asset.TryGetProperty("fields", out e);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Resources.Placeholder(key);
                if (type != typeof(GameObject))
                {
                    Component c = go.GetComponent(type);
                    if (c != null && hasFields) Fill(c, e, 0);
                }
                return go;
            }
            Object o = (Object)Create(type);
            o.name = key;
            if (hasFields) Fill(o, e, 0);
            Defaults(o, 0);
            if (o is ScriptableObject)
            {
                EngineLoop.Call(o, "Awake", null, false);
                EngineLoop.Call(o, "OnEnable", null, false);
            }
            return o;
        }

        static object Create(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && !t.IsValueType; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        void Fill(object target, JsonElement fields, int depth)
        {
            if (fields.ValueKind != JsonValueKind.Object) return;
            Dictionary<string, FieldInfo> byName = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in SerializedFields(target.GetType()))
                if (!byName.ContainsKey(f.Name)) byName[f.Name] = f;
            if (target.GetType().IsValueType)
                foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    byName[f.Name] = f;
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f;
                if (!byName.TryGetValue(p.Name, out f)) continue;
                try { f.SetValue(target, Value(p.Value, f.FieldType, depth + 1)); }
                catch (Exception e) { Debug.LogError("AssetBundle " + name + ": " + target.GetType().Name + "." + f.Name + ": " + e.Message); }
            }
        }

        object Value(JsonElement v, Type t, int depth)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(object))
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? (object)v.GetDouble()
                    : v.ValueKind == JsonValueKind.True ? true : v.ValueKind == JsonValueKind.False ? (object)false : null;
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.True || v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0;
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = v.ValueKind == JsonValueKind.String ? double.Parse(v.GetString(), System.Globalization.CultureInfo.InvariantCulture) : v.GetDouble();
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(d, t);
                return Convert.ChangeType(Math.Round(d), t);
            }
            if (typeof(Object).IsAssignableFrom(t))
                return v.ValueKind == JsonValueKind.String ? Load(v.GetString(), t) : null;
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                List<object> items = Items(v, et, depth);
                Array a = Array.CreateInstance(et, items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object o in Items(v, t.GetGenericArguments()[0], depth)) l.Add(o);
                return l;
            }
            if (t.IsAbstract || t.IsInterface) return null;
            object obj = Create(t);
            if (v.ValueKind == JsonValueKind.Array && t.IsValueType)
            {
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray())
                    if (i < fs.Length) { fs[i].SetValue(obj, Value(x, fs[i].FieldType, depth + 1)); i++; }
                return obj;
            }
            if (depth < 20) Fill(obj, v, depth);
            if (!t.IsValueType) Defaults(obj, depth);
            return obj;
        }

        List<object> Items(JsonElement v, Type et, int depth)
        {
            List<object> items = new List<object>();
            if (v.ValueKind == JsonValueKind.Array)
                foreach (JsonElement x in v.EnumerateArray()) items.Add(Value(x, et, depth + 1));
            return items;
        }

        // The engine leaves no serialized string, array, list or [Serializable] class field null.
        internal static void Defaults(object target, int depth)
        {
            if (depth > 6) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray && t.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (t.IsClass && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !typeof(IEnumerable).IsAssignableFrom(t) && t != target.GetType())
                {
                    object n = Create(t);
                    Defaults(n, depth + 1);
                    f.SetValue(target, n);
                }
            }
        }
    }
}
