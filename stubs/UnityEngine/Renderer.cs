// Stand-in for UnityEngine.Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, LineRenderer, TrailRenderer (Unity 4):
// they keep their materials, meshes and settings; nothing is drawn. As in the engine, reading `material(s)` gives the
// renderer its own copies of the shared materials.
namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_sharedMaterials = new Material[0];
		bool m_ownMaterials;

		public bool enabled { get; set; } = true;
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool useLightProbes { get; set; }
		/// <summary>
		/// Unity's isVisible means some camera sees the renderer; here it is true for any enabled
		/// renderer on an object active in the hierarchy.
		/// </summary>
		public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
		/// <summary>
		/// Unity gives the world-space box of the drawn mesh; this stub gives a zero-size box at
		/// the transform's position.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); } }

		public Material sharedMaterial
		{
			get { return m_sharedMaterials.Length > 0 ? m_sharedMaterials[0] : null; }
			set
			{
				if (m_sharedMaterials.Length == 0) m_sharedMaterials = new Material[1];
				m_sharedMaterials[0] = value;
			}
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_sharedMaterials.Clone(); }
			set { m_sharedMaterials = value != null ? (Material[])value.Clone() : new Material[0]; m_ownMaterials = false; }
		}
		public Material material
		{
			get
			{
				MakeOwnMaterials();
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				MakeOwnMaterials();
				return sharedMaterials;
			}
			set { sharedMaterials = value; m_ownMaterials = true; }
		}

		void MakeOwnMaterials()
		{
			if (m_ownMaterials) return;
			m_ownMaterials = true;
			// A renderer of a placeholder (its model is missing art) has the one material the model would have had.
			if (m_sharedMaterials.Length == 0 && gameObject != null && gameObject.m_placeholder) m_sharedMaterials = new Material[] { new Material(Shader.Find("Diffuse")) };
			for (int i = 0; i < m_sharedMaterials.Length; i++)
			{
				Material m = m_sharedMaterials[i];
				if (m == null) continue;
				Material copy = new Material(m);
				copy.name = m.name + " (Instance)";
				m_sharedMaterials[i] = copy;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }
		/// <summary>
		/// Unity bakes the current skinned pose; here the mesh just gets a copy of sharedMesh,
		/// unposed, or is left alone when that is null.
		/// </summary>
		public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.CopyFrom(sharedMesh); }
	}

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		bool m_ownMesh;

		public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; m_ownMesh = false; } }
		public Mesh mesh
		{
			get
			{
				if (!m_ownMesh && m_mesh != null)
				{
					Mesh copy = new Mesh();
					copy.CopyFrom(m_mesh);
					copy.name = m_mesh.name + " Instance";
					m_mesh = copy;
				}
				m_ownMesh = true;
				return m_mesh;
			}
			set { m_mesh = value; m_ownMesh = true; }
		}
	}

	public sealed class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[2];

		public bool useWorldSpace { get; set; } = true;
		public float startWidth { get; private set; } = 1f;
		public float endWidth { get; private set; } = 1f;
		public Color startColor { get; private set; } = Color.white;
		public Color endColor { get; private set; } = Color.white;
		public int positionCount { get { return m_positions.Length; } }

		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetVertexCount(int count) { System.Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < m_positions.Length) m_positions[index] = position;
		}
		public Vector3 GetPosition(int index) { return m_positions[index]; }
	}

	public sealed class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool autodestruct { get; set; }
	}
}
