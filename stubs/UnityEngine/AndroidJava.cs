// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass, AndroidJNI, AndroidJavaProxy (Unity 4): there is no Java VM.
// Calls are dispatched to plain stand-in handlers registered per Java class name (stubs/Plugins registers the ones the
// code reaches: the activity's sign-in, billing and device checks); a call with no handler answers the default value.
// A handler gets the member name ("Call"/"Get" kinds alike) and the arguments, and returns the answer (or null).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		static readonly Dictionary<string, Func<string, object[], object>> s_handlers = new Dictionary<string, Func<string, object[], object>>();
		static bool s_pluginsLoaded;

		// The stand-ins live in the Plugins assembly; their registering class is run once, on the first lookup.
		const string PluginsAssembly = "Plugins";
		const string PluginsRegistrar = "AndroidActivityStandIn";

		protected string m_className;
		protected readonly Dictionary<string, object> m_fields = new Dictionary<string, object>();

		public static void Register(string className, Func<string, object[], object> handler)
		{
			lock (s_handlers) s_handlers[className] = handler;
		}

		static Func<string, object[], object> Handler(string className)
		{
			lock (s_handlers)
			{
				if (!s_pluginsLoaded)
				{
					s_pluginsLoaded = true;
					try
					{
						Type t = Assembly.Load(PluginsAssembly).GetType(PluginsRegistrar);
						if (t != null) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					}
					catch (Exception) { }
				}
				Func<string, object[], object> h;
				return className != null && s_handlers.TryGetValue(className, out h) ? h : null;
			}
		}

		public AndroidJavaObject(string className, params object[] args) { m_className = className; }
		protected AndroidJavaObject() { }

		public string className { get { return m_className; } }

		object Invoke(string member, object[] args)
		{
			Func<string, object[], object> h = Handler(m_className);
			return h != null ? h(member, args ?? new object[0]) : null;
		}

		static T As<T>(object v)
		{
			if (v == null) return default(T);
			if (v is T) return (T)v;
			try { return (T)Convert.ChangeType(v, typeof(T)); }
			catch (Exception) { return default(T); }
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return As<ReturnType>(Invoke(methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return As<ReturnType>(Invoke(methodName, args)); }

		public FieldType Get<FieldType>(string fieldName)
		{
			object v;
			if (m_fields.TryGetValue(fieldName, out v)) return As<FieldType>(v);
			return As<FieldType>(Invoke(fieldName, null));
		}
		public void Set<FieldType>(string fieldName, FieldType val) { m_fields[fieldName] = val; }
		public FieldType GetStatic<FieldType>(string fieldName) { return Get<FieldType>(fieldName); }
		public void SetStatic<FieldType>(string fieldName, FieldType val) { Set(fieldName, val); }

		public IntPtr GetRawObject() { return IntPtr.Zero; }
		public IntPtr GetRawClass() { return IntPtr.Zero; }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { m_className = className; }
	}

	public class AndroidJavaProxy
	{
		public readonly string javaInterface;
		public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
	}

	public sealed class AndroidJNI
	{
		// no Java VM, so never a pending Java exception
		public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
		public static void ExceptionDescribe() { }
		public static void ExceptionClear() { }
		public static int AttachCurrentThread() { return 0; }
		public static int DetachCurrentThread() { return 0; }
	}
}
