// Stand-in for UnityEngine.Shader (Unity 4): a named shader; Find answers a shader of that name (none is compiled).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
		static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

		public int maximumLOD = -1;
		public static int globalMaximumLOD = -1;

		public bool isSupported { get { return true; } }
		public int renderQueue { get { return 2000; } }

		/// <summary>
		/// Unity returns null for an unknown name; here any non-null name gives a shader, made once
		/// and reused.
		/// </summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			lock (s_shaders)
			{
				Shader s;
				if (!s_shaders.TryGetValue(name, out s) || s == null)
				{
					s = new Shader();
					s.name = name;
					s_shaders[name] = s;
				}
				return s;
			}
		}
		public static int PropertyToID(string name)
		{
			lock (s_ids)
			{
				int id;
				if (!s_ids.TryGetValue(name, out id))
				{
					id = s_ids.Count + 1;
					s_ids[name] = id;
				}
				return id;
			}
		}
		public static void WarmupAllShaders() { }
		public static void SetGlobalColor(string propertyName, Color color) { }
		public static void SetGlobalFloat(string propertyName, float value) { }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { }
		public static void SetGlobalTexture(string propertyName, Texture tex) { }
	}
}
