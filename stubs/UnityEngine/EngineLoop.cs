// The engine's runtime (no Unity counterpart of its own): the scene's objects, the script lifecycle in the engine's order,
// coroutines, Invoke, deferred Destroy and level loading. The Player and the tests drive it with EngineLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        class InvokeEntry
        {
            public MonoBehaviour owner;
            public string name;
            public float time;
            public float repeat;
            public bool done;
        }

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> s_methods = new Dictionary<(Type, string, bool), MethodInfo>();
        static int s_pendingLevel = -1;
        static int s_building;
        static AsyncOperation s_pendingOp;

        /// <summary>Set by the Player: makes the objects of level n, after the old level's objects are gone. Their Awake and
        /// OnEnable come once it returns, so it may set flags, components and fields first, as a scene file does.</summary>
        public static Action<int> LevelBuilder;

        /// <summary>Set by the Player: gives a blank prefab loaded by name the scripts and objects the prefab held (its table
        /// beside the levels), before any copy of it is made.</summary>
        public static Action<GameObject> PrefabBuilder;

        // ---- the frame
        /// <summary>Runs one frame of deltaSeconds (unscaled): Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, Destroy, level load.</summary>
        public static void Step(float deltaSeconds)
        {
            Time.BeginFrame(deltaSeconds);
            RunStarts();
            float fdt = Time.fixedDeltaTime;
            while (fdt > 0f && Time.s_fixedTime + fdt <= Time.s_time)
            {
                Time.s_fixedTime += fdt;
                Time.s_inFixed = true;
                try
                {
                    CallAll("FixedUpdate");
                    ResumeCoroutines(1);
                }
                finally { Time.s_inFixed = false; }
            }
            CallAll("Update");
            RunInvokes();
            ResumeCoroutines(0);
            CallAll("LateUpdate");
            ResumeCoroutines(2);
            RunDestroys();
            LoadPendingLevel();
            Input.EndFrame();
        }

        /// <summary>Runs frames of frameSeconds until seconds of game time have passed.</summary>
        public static void Run(float seconds, float frameSeconds)
        {
            for (float t = 0f; t < seconds; t += frameSeconds) Step(frameSeconds);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in s_scripts.ToArray())
                {
                    if (mb.m_started || mb.m_destroyed || !mb.m_onEnabled) continue;
                    mb.m_started = true;
                    any = true;
                    Call(mb, "Start", null, false);
                }
                if (!any) break;
            }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_scripts.ToArray())
                if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed)
                    Call(mb, message, null, false);
        }

        // ---- scene objects
        internal static void Register(GameObject go) { s_objects.Add(go); }
        internal static void Unregister(GameObject go) { s_objects.Remove(go); }

        /// <summary>Sets where StreamingAssets are read from and the data folder (persistentDataPath, PlayerPrefs).</summary>
        public static void SetPaths(string streamingAssets, string dataFolder)
        {
            if (streamingAssets != null) Application.s_streamingAssets = System.IO.Path.GetFullPath(streamingAssets);
            if (dataFolder != null) Application.s_dataFolder = System.IO.Path.GetFullPath(dataFolder);
            PlayerPrefs.Reload();
        }

        /// <summary>True once the game has called Application.Quit.</summary>
        public static bool QuitRequested { get { return Application.s_quit; } }

        /// <summary>Ends the run as the engine does: OnApplicationQuit to every script.</summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in s_scripts.ToArray())
                if (!mb.m_destroyed) Call(mb, "OnApplicationQuit", null, false);
        }
        internal static GameObject[] AllObjects() { return s_objects.ToArray(); }

        /// <summary>The root objects of the scene (for the Player's screen listing).</summary>
        public static GameObject[] Roots()
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject go in s_objects)
                if (!go.m_destroyed && go.transform.m_parent == null) res.Add(go);
            return res.ToArray();
        }

        /// <summary>Marks an object as a placeholder: children and components asked of it are made blank on first ask (with
        /// scriptsListed, children only: its scripts are those it was given).</summary>
        public static void MarkPlaceholder(GameObject go, bool scriptsListed = false) { go.m_placeholder = true; go.m_scriptsListed = scriptsListed; }

        /// <summary>What the engine gives a script of a missing scene or prefab: its serialized fields' defaults ("" strings,
        /// empty arrays and lists, new [Serializable] objects) and, for each reference its inspector must have set, a blank
        /// object (see Blank).</summary>
        public static void FillBlank(Component c) { Blank.Fill(c, null); }

        /// <summary>As FillBlank, leaving alone the named fields, which the inspector set (to an object or to none).</summary>
        public static void FillBlank(Component c, ICollection<string> inspectorSet) { Blank.Fill(c, inspectorSet); }

        // ---- lifecycle
        internal static void EnabledChanged(Behaviour b) { Sync(b); }

        internal static void SyncTree(GameObject go)
        {
            if (go.m_destroyed) return;
            foreach (Component c in go.m_components.ToArray()) Sync(c);
            foreach (Transform t in go.transform.m_children.ToArray()) SyncTree(t.gameObject);
        }

        // Brings a component's Awake/OnEnable/OnDisable up to date with its GameObject's active state and its enabled flag.
        internal static void Sync(Component c)
        {
            if (c.m_destroyed || c.m_gameObject == null || s_building > 0) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (!c.m_awoken && c.m_gameObject.activeInHierarchy)
            {
                c.m_awoken = true;
                if (mb != null)
                {
                    s_scripts.Add(mb);
                    Call(mb, "Awake", null, false);
                }
            }
            Behaviour b = c as Behaviour;
            if (b == null || c.m_destroyed) return;
            bool active = c.m_gameObject.activeInHierarchy;
            bool want = active && b.m_enabled && b.m_awoken;
            if (want && !b.m_onEnabled)
            {
                b.m_onEnabled = true;
                if (mb != null) Call(mb, "OnEnable", null, false);
            }
            else if (!want && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                if (mb != null) Call(mb, "OnDisable", null, false);
            }
            if (!active && mb != null) StopCoroutines(mb, null, null);
        }

        // ---- destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_destroys.Add(new KeyValuePair<Object, float>(obj, Time.s_time + delay));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> d in s_destroys.ToArray())
            {
                if (d.Value > Time.s_time) continue;
                s_destroys.Remove(d);
                DestroyNow(d.Key);
            }
            s_scripts.RemoveAll(m => m.m_destroyed);
            s_objects.RemoveAll(g => g.m_destroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go != null)
            {
                Transform parent = go.transform.m_parent;
                DestroyTree(go);
                if (parent != null) parent.m_children.Remove(go.transform);
                go.transform.m_parent = null;
            }
            else if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not allowed.");
                    return;
                }
                DestroyComponent(comp);
                comp.m_gameObject.m_components.Remove(comp);
            }
            else
            {
                ScriptableObject so = obj as ScriptableObject;
                if (so != null) so.OnRemoved();
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b != null && b.m_onEnabled)
                {
                    b.m_onEnabled = false;
                    if (b is MonoBehaviour) Call((MonoBehaviour)b, "OnDisable", null, false);
                }
            }
            foreach (Component c in go.m_components.ToArray()) DestroyComponent(c);
            foreach (Transform t in go.transform.m_children.ToArray()) DestroyTree(t.gameObject);
            go.m_destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_destroyed) return;
            Behaviour b = c as Behaviour;
            MonoBehaviour mb = c as MonoBehaviour;
            if (b != null && b.m_onEnabled)
            {
                b.m_onEnabled = false;
                if (mb != null) Call(mb, "OnDisable", null, false);
            }
            if (mb != null && mb.m_awoken) Call(mb, "OnDestroy", null, false);
            c.m_destroyed = true;
            if (mb != null)
            {
                StopCoroutines(mb, null, null);
                CancelInvoke(mb, null);
            }
        }

        // ---- levels
        internal static void RequestLevel(int index, AsyncOperation op)
        {
            s_pendingLevel = index;
            s_pendingOp = op;
        }

        /// <summary>Unloads every object not kept by DontDestroyOnLoad, builds level n and sends OnLevelWasLoaded.</summary>
        public static void LoadLevelNow(int index)
        {
            foreach (GameObject go in Roots())
                if (!go.m_keepOnLoad) DestroyNow(go);
            // what their OnDestroy let go of (a kept object destroyed with the level it was held for) is gone before the new level
            RunDestroys();
            Application.s_loadedLevel = index;
            Time.s_levelLoadTime = Time.s_time;
            if (LevelBuilder != null)
            {
                // As in a scene file, the level's objects all exist with their flags set before the first Awake.
                s_building++;
                try { LevelBuilder(index); }
                finally { s_building--; }
                foreach (GameObject go in Roots()) SyncTree(go);
            }
            foreach (MonoBehaviour mb in s_scripts.ToArray())
                if (!mb.m_destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, "OnLevelWasLoaded", index, true);
        }

        static void LoadPendingLevel()
        {
            if (s_pendingLevel < 0) return;
            int index = s_pendingLevel;
            AsyncOperation op = s_pendingOp;
            s_pendingLevel = -1;
            s_pendingOp = null;
            LoadLevelNow(index);
            if (op != null) op.Complete();
        }

        // ---- messages by name, found on the script as the engine does (public or private, own or inherited)
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            (Type, string, bool) key = (type, name, withArg);
            MethodInfo found;
            lock (s_methods)
                if (s_methods.TryGetValue(key, out found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    if (n == 1 && one == null) one = m;
                }
                if (zero != null || one != null) break;
            }
            found = withArg ? (one ?? zero) : zero;
            lock (s_methods) s_methods[key] = found;
            return found;
        }

        // Calls a message on a script; a method returning IEnumerator runs as a coroutine. Exceptions are logged, as the engine does.
        internal static bool Call(Object mb, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArg);
            if (m == null) return false;
            try
            {
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt) && !pt.IsEnum)
                        arg = Convert.ChangeType(arg, pt);
                    args = new object[] { arg };
                }
                object ret = m.Invoke(mb, args);
                IEnumerator routine = ret as IEnumerator;
                if (routine != null && mb is MonoBehaviour) StartCoroutine((MonoBehaviour)mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        internal static bool SendTo(GameObject go, string name, object value)
        {
            bool got = false;
            foreach (Component c in go.m_components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_destroyed) got |= Call(mb, name, value, value != null);
            }
            return got;
        }

        /// <summary>Finds a type by its simple or full name in the loaded assemblies (scripts, engine components, bundle assets).</summary>
        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            LoadReferences();
            // The game's, the engine's and the plug-ins' types before the framework's.
            List<Assembly> asms = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            asms.Sort((x, y) => Rank(x).CompareTo(Rank(y)));
            foreach (Assembly a in asms)
            {
                Type t = a.GetType(name, false);
                if (t != null) return t;
            }
            foreach (Assembly a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && t.Name == name && !t.IsNested) return t;
            }
            return null;
        }

        static int Rank(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "Game" ? 0 : n == "UnityEngine" ? 1 : n == "Plugins" ? 2 : n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" ? 4 : 3;
        }

        static bool s_referencesLoaded;

        // The game's scripts and the plug-ins load when first used; a type asked for by name may be in one not loaded yet.
        static void LoadReferences()
        {
            if (s_referencesLoaded) return;
            s_referencesLoaded = true;
            foreach (string n in new[] { "Game", "Plugins" })
            {
                try { Assembly.Load(new AssemblyName(n)); }
                catch (Exception) { }
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_owner = owner;
            c.m_routine = routine;
            c.m_methodName = methodName;
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.m_done)
            {
                if (c.m_stack.Count == 0)
                {
                    c.m_done = true;
                    break;
                }
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_done = true;
                    break;
                }
                if (c.m_done) break;
                if (!more)
                {
                    c.m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_wait = y;
                c.m_frame = Time.frameCount;
                if (y is WaitForSeconds) c.m_resumeTime = Time.s_time + ((WaitForSeconds)y).m_Seconds;
                return;
            }
            s_coroutines.Remove(c);
        }

        // phase 0: after Update, 1: after FixedUpdate, 2: end of frame
        static bool Ready(Coroutine c, int phase)
        {
            object w = c.m_wait;
            if (phase == 1) return w is WaitForFixedUpdate;
            if (phase == 2) return w is WaitForEndOfFrame;
            if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) return false;
            if (Time.frameCount <= c.m_frame) return false;
            if (w is WaitForSeconds) return Time.s_time >= c.m_resumeTime;
            if (w is Coroutine) return ((Coroutine)w).m_done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void ResumeCoroutines(int phase)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done || c.m_owner.m_destroyed)
                {
                    c.m_done = true;
                    s_coroutines.Remove(c);
                    continue;
                }
                if (!Ready(c, phase)) continue;
                c.m_wait = null;
                Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_owner != (object)owner) continue;
                if (methodName != null && c.m_methodName != methodName) continue;
                if (routine != null && c.m_routine != routine) continue;
                c.m_done = true;
                s_coroutines.Remove(c);
            }
        }

        // ---- Invoke
        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat)
        {
            InvokeEntry e = new InvokeEntry();
            e.owner = owner;
            e.name = name;
            e.time = Time.s_time + time;
            e.repeat = repeat;
            s_invokes.Add(e);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (e.owner == (object)owner && (name == null || e.name == name)) e.done = true;
            s_invokes.RemoveAll(e => e.done);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            foreach (InvokeEntry e in s_invokes)
                if (!e.done && e.owner == (object)owner && (name == null || e.name == name)) return true;
            return false;
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.done || e.owner.m_destroyed || e.time > Time.s_time) continue;
                if (e.repeat > 0f) e.time += e.repeat;
                else e.done = true;
                if (!Call(e.owner, e.name, null, false))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.name + " couldn't be called.");
            }
            s_invokes.RemoveAll(e => e.done || e.owner.m_destroyed);
        }
    }
}
