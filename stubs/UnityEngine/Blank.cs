// Part of the engine's runtime (no Unity counterpart of its own): what a script of a missing scene or prefab gets in place
// of its inspector's values. Its serialized fields get the engine's defaults; a GameObject or component field that only
// the inspector can have set (the script's own code never stores to it: no Awake lookup, no lazy load) gets a blank child
// of the script's object named after the field (a GameObject field: inactive, the code shows it), or, for a field of a
// game script's type, that script from the scene when one is there.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
    internal static class Blank
    {
        static int s_depth;
        static readonly Dictionary<Type, HashSet<int>> s_stored = new Dictionary<Type, HashSet<int>>();
        static Dictionary<short, OpCode> s_ops;

        internal static bool IsStandIn(Type t)
        {
            string a = t.Assembly.GetName().Name;
            return a == "UnityEngine" || a == "Plugins";
        }

        internal static void Fill(Component c, ICollection<string> inspectorSet)
        {
            if (IsStandIn(c.GetType()) || s_depth > 3) return;
            s_depth++;
            try
            {
                AssetBundle.Defaults(c, 0);
                foreach (FieldInfo f in AssetBundle.SerializedFields(c.GetType()))
                {
                    Type t = f.FieldType;
                    if (IsStandIn(f.DeclaringType) || !typeof(Object).IsAssignableFrom(t) || (Object)f.GetValue(c) != null) continue;
                    if (inspectorSet != null && inspectorSet.Contains(f.Name)) continue;
                    if (Stored(f.DeclaringType).Contains(f.MetadataToken)) continue;
                    if (t == typeof(GameObject))
                        f.SetValue(c, Child(c, f.Name, false));
                    else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        Component found = null;
                        if (!IsStandIn(t) && !c.transform.root.gameObject.m_asset)     // a prefab refers to no scene object
                            foreach (GameObject go in EngineLoop.AllObjects())
                                if (!go.m_asset && (found = go.FindComponent(t)) != null) break;
                        if (found == null) found = t == typeof(Transform) ? Child(c, f.Name, true).transform : Child(c, f.Name, true).GetComponent(t);
                        f.SetValue(c, found);
                    }
                }
            }
            finally { s_depth--; }
        }

        static GameObject Child(Component c, string name, bool active)
        {
            foreach (Transform ch in c.transform.m_children)
                if (ch.gameObject.name == name && !ch.m_destroyed) return ch.gameObject;
            GameObject go = new GameObject(name);
            go.m_placeholder = true;
            go.m_activeSelf = active;
            go.layer = c.gameObject.layer;
            go.transform.SetParent(c.transform, false);
            return go;
        }

        // The fields a type's own code stores to (its methods and those of its nested types: lambdas, iterators; not its
        // constructors, which hold the field initializers), read from the IL.
        static HashSet<int> Stored(Type type)
        {
            HashSet<int> set;
            if (s_stored.TryGetValue(type, out set)) return set;
            set = new HashSet<int>();
            Scan(type, type, set);
            s_stored[type] = set;
            return set;
        }

        static void Scan(Type t, Type owner, HashSet<int> set)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            List<MethodBase> methods = new List<MethodBase>(t.GetMethods(all));
            if (t != owner) methods.AddRange(t.GetConstructors(all));
            foreach (MethodBase m in methods)
            {
                byte[] il;
                try { il = m.GetMethodBody() != null ? m.GetMethodBody().GetILAsByteArray() : null; }
                catch (Exception) { il = null; }
                if (il == null) continue;
                for (int i = 0; i < il.Length;)
                {
                    OpCode op;
                    short code = il[i] == 0xFE && i + 1 < il.Length ? (short)(0xFE00 | il[i + 1]) : il[i];
                    if (!Ops().TryGetValue(code, out op)) break;
                    i += op.Size;
                    if (op.Value == OpCodes.Stfld.Value && i + 4 <= il.Length)
                    {
                        try
                        {
                            FieldInfo f = m.Module.ResolveField(BitConverter.ToInt32(il, i),
                                t.IsGenericType ? t.GetGenericArguments() : null, m.IsGenericMethod ? m.GetGenericArguments() : null);
                            if (f.DeclaringType == owner || f.DeclaringType.IsAssignableFrom(owner)) set.Add(f.MetadataToken);
                        }
                        catch (Exception) { }
                    }
                    i += OperandSize(op.OperandType, il, i);
                }
            }
            foreach (Type n in t.GetNestedTypes(all)) Scan(n, owner, set);
        }

        static int OperandSize(OperandType t, byte[] il, int i)
        {
            switch (t)
            {
                case OperandType.InlineNone: return 0;
                case OperandType.ShortInlineBrTarget:
                case OperandType.ShortInlineI:
                case OperandType.ShortInlineVar: return 1;
                case OperandType.InlineVar: return 2;
                case OperandType.InlineI8:
                case OperandType.InlineR: return 8;
                case OperandType.InlineSwitch: return i + 4 <= il.Length ? 4 + 4 * BitConverter.ToInt32(il, i) : 4;
                default: return 4;
            }
        }

        static Dictionary<short, OpCode> Ops()
        {
            if (s_ops == null)
            {
                Dictionary<short, OpCode> d = new Dictionary<short, OpCode>();
                foreach (FieldInfo f in typeof(OpCodes).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    OpCode op = (OpCode)f.GetValue(null);
                    d[op.Value] = op;
                }
                s_ops = d;
            }
            return s_ops;
        }
    }
}
