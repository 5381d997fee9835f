// Stand-in for UnityEngine.Material (Unity 4): a shader and the property values set on it; renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Property values set on it are kept in tables by name; nothing is rendered.
	/// </summary>
	public class Material : Object
	{
		Shader m_shader;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		public int renderQueue = -1;
		public string[] shaderKeywords = new string[0];

		/// <summary>
		/// The shader text is ignored and the shader is whatever Shader.Find gives for Diffuse,
		/// whereas Unity compiles a shader from it.
		/// </summary>
		public Material(string contents) { m_shader = Shader.Find("Diffuse"); }
		public Material(Shader shader) { m_shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		public Shader shader { get { return m_shader; } set { m_shader = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		/// <summary>
		/// Fixed at 1, whereas Unity returns the shader's pass count.
		/// </summary>
		public int passCount { get { return 1; } }

		/// <summary>
		/// True only for names set on this material, not the shader's declared properties as in
		/// Unity, so a fresh material has none.
		/// </summary>
		public bool HasProperty(string propertyName)
		{
			return m_colors.ContainsKey(propertyName) || m_floats.ContainsKey(propertyName) || m_vectors.ContainsKey(propertyName) || m_textures.ContainsKey(propertyName);
		}
		public void SetColor(string propertyName, Color color) { m_colors[propertyName] = color; }
		public Color GetColor(string propertyName)
		{
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.white;
		}
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName)
		{
			float f;
			return m_floats.TryGetValue(propertyName, out f) ? f : 0f;
		}
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }
		public void SetVector(string propertyName, Vector4 vector) { m_vectors[propertyName] = vector; }
		public Vector4 GetVector(string propertyName)
		{
			Vector4 v;
			return m_vectors.TryGetValue(propertyName, out v) ? v : Vector4.zero;
		}
		public void SetTexture(string propertyName, Texture texture) { m_textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName)
		{
			Texture t;
			return m_textures.TryGetValue(propertyName, out t) ? t : null;
		}
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName)
		{
			Vector2 v;
			return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}
		public void SetTextureScale(string propertyName, Vector2 scale) { m_scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName)
		{
			Vector2 v;
			return m_scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}
		/// <summary>
		/// The matrix is dropped.
		/// </summary>
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { }
		public void SetPass(int pass) { }
		/// <summary>
		/// Neither call changes shaderKeywords, unlike Unity.
		/// </summary>
		public void EnableKeyword(string keyword) { }
		public void DisableKeyword(string keyword) { }
		public void CopyPropertiesFromMaterial(Material mat)
		{
			m_shader = mat.m_shader;
			renderQueue = mat.renderQueue;
			m_colors = new Dictionary<string, Color>(mat.m_colors);
			m_floats = new Dictionary<string, float>(mat.m_floats);
			m_vectors = new Dictionary<string, Vector4>(mat.m_vectors);
			m_textures = new Dictionary<string, Texture>(mat.m_textures);
			m_offsets = new Dictionary<string, Vector2>(mat.m_offsets);
			m_scales = new Dictionary<string, Vector2>(mat.m_scales);
		}

		// Instantiate copies the property tables too, not only their references.
		internal override Object CloneObject()
		{
			Material m = (Material)base.CloneObject();
			m.CopyPropertiesFromMaterial(this);
			return m;
		}
	}
}
