// Stands in for UnityEngine.ScriptableObject (Unity 4): a data object; CreateInstance makes it (Awake/OnEnable as the engine
// sends them); AssetBundle fills its public fields from a bundle's data.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject() { }

        public static ScriptableObject CreateInstance(string className) { return CreateInstance(EngineLoop.FindType(className)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract) return null;
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            EngineLoop.Call(so, "Awake", null, false);
            EngineLoop.Call(so, "OnEnable", null, false);
            return so;
        }
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public void SetDirty() { }

        internal void OnRemoved()
        {
            EngineLoop.Call(this, "OnDisable", null, false);
            EngineLoop.Call(this, "OnDestroy", null, false);
        }
    }
}
