// Stand-in for UnityEngine.Camera (Unity 4): renders nothing; keeps its settings and does the engine's
// projection maths (screen, viewport and world points) from its transform, field of view and clip planes.
namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public bool orthographic;
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public int eventMask = -1;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture;
		public bool useOcclusionCulling = true;
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;
		public bool hdr;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public DepthTextureMode depthTextureMode;

		float m_aspect = -1f;

		// Unity 4 names both: the enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}
		public static Camera mainCamera { get { return main; } }
		/// <summary>
		/// Always the main camera here, even outside rendering; in Unity it is the camera now
		/// rendering, set only while rendering is going on.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras
		{
			get
			{
				Object[] found = FindObjectsOfType(typeof(Camera));
				System.Collections.Generic.List<Camera> res = new System.Collections.Generic.List<Camera>();
				foreach (Object o in found)
				{
					Camera c = (Camera)o;
					if (c.enabled) res.Add(c);
				}
				res.Sort((a, b) => a.depth.CompareTo(b.depth));
				return res.ToArray();
			}
		}

		public float aspect
		{
			get { return m_aspect > 0f ? m_aspect : (pixelHeight > 0f ? pixelWidth / pixelHeight : 1f); }
			set { m_aspect = value; }
		}
		public void ResetAspect() { m_aspect = -1f; }
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float pixelWidth { get { return rect.width * Screen.width; } }
		public float pixelHeight { get { return rect.height * Screen.height; } }
		public float GetScreenWidth() { return pixelWidth; }
		public float GetScreenHeight() { return pixelHeight; }
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		/// <summary>
		/// A fixed zero; Unity reports how fast the camera is moving, in world units per second.
		/// </summary>
		public Vector3 velocity { get { return Vector3.zero; } }

		public void Render() { }
		public void RenderWithShader(Shader shader, string replacementTag) { }
		public void SetReplacementShader(Shader shader, string replacementTag) { }
		public void ResetReplacementShader() { }

		// camera space: x right, y up, z forward along the view
		Vector3 ToCameraSpace(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }
		Vector3 FromCameraSpace(Vector3 local) { return transform.position + transform.rotation * local; }

		float HalfHeightAt(float z)
		{
			if (orthographic) return orthographicSize;
			return z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToCameraSpace(position);
			float hh = HalfHeightAt(l.z);
			if (hh == 0f) return new Vector3(0.5f, 0.5f, l.z);
			float hw = hh * aspect;
			return new Vector3(0.5f + l.x / (2f * hw), 0.5f + l.y / (2f * hh), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hh = HalfHeightAt(position.z);
			float hw = hh * aspect;
			return FromCameraSpace(new Vector3((position.x - 0.5f) * 2f * hw, (position.y - 0.5f) * 2f * hh, position.z));
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			float w = r.width != 0f ? r.width : 1f;
			float h = r.height != 0f ? r.height : 1f;
			return new Vector3((position.x - r.x) / w, (position.y - r.y) / h, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Ray ViewportPointToRay(Vector3 position)
		{
			if (orthographic)
			{
				Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
				return new Ray(o, transform.rotation * Vector3.forward);
			}
			Vector3 p = ViewportToWorldPoint(new Vector3(position.x, position.y, 1f));
			// The perspective ray starts at the camera's own position; Unity starts it on the near
			// clip plane, along the same direction.
			return new Ray(transform.position, p - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse; }
		}
		public Matrix4x4 cameraToWorldMatrix { get { return worldToCameraMatrix.inverse; } }
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic) return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}
	}

	public enum RenderingPath
	{
		UsePlayerSettings = -1,
		VertexLit = 0,
		Forward = 1,
		DeferredLighting = 2
	}

	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2
	}
}
