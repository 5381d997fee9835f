// Stand-in for UnityEngine.Mesh, CombineInstance, BoneWeight (Unity 4): the vertex data set on a mesh, kept as arrays;
// CombineMeshes joins the meshes' data as the engine does (one sub-mesh each, or merged), drawing nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each vertex channel as an array that is copied on every get and set, and each sub-mesh
	/// as its own index array. CombineMeshes appends the sources in order and shifts each source's
	/// indices by the number of vertices already added.
	/// </summary>
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public struct BoneWeight
	{
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector4[] m_tangents = new Vector4[0];
		Vector2[] m_uv = new Vector2[0];
		Vector2[] m_uv2 = new Vector2[0];
		Color[] m_colors = new Color[0];
		BoneWeight[] m_boneWeights = new BoneWeight[0];
		Matrix4x4[] m_bindposes = new Matrix4x4[0];
		List<int[]> m_subMeshes = new List<int[]> { new int[0] };

		public Bounds bounds { get; set; }
		/// <summary>
		/// Always true in this stub, unlike Unity, where a mesh imported without read access is not
		/// readable.
		/// </summary>
		public bool isReadable { get { return true; } }

		public Vector3[] vertices { get { return (Vector3[])m_vertices.Clone(); } set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
		public Vector4[] tangents { get { return (Vector4[])m_tangents.Clone(); } set { m_tangents = value != null ? (Vector4[])value.Clone() : new Vector4[0]; } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Vector2[] uv2 { get { return (Vector2[])m_uv2.Clone(); } set { m_uv2 = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }
		public Color[] colors { get { return (Color[])m_colors.Clone(); } set { m_colors = value != null ? (Color[])value.Clone() : new Color[0]; } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_boneWeights.Clone(); } set { m_boneWeights = value != null ? (BoneWeight[])value.Clone() : new BoneWeight[0]; } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_bindposes.Clone(); } set { m_bindposes = value != null ? (Matrix4x4[])value.Clone() : new Matrix4x4[0]; } }
		public int vertexCount { get { return m_vertices.Length; } }
		public int subMeshCount
		{
			get { return m_subMeshes.Count; }
			set
			{
				while (m_subMeshes.Count < value) m_subMeshes.Add(new int[0]);
				if (value >= 0 && m_subMeshes.Count > value) m_subMeshes.RemoveRange(value, m_subMeshes.Count - value);
			}
		}
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in m_subMeshes) all.AddRange(t);
				return all.ToArray();
			}
			// Neither checks the indices against the vertex count nor recomputes bounds, unlike
			// Unity, which rejects out-of-range indices with an error and recalculates bounds when
			// triangles are assigned.
			set
			{
				m_subMeshes.Clear();
				m_subMeshes.Add(value != null ? (int[])value.Clone() : new int[0]);
			}
		}
		public int[] GetTriangles(int submesh) { return (int[])m_subMeshes[submesh].Clone(); }
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= m_subMeshes.Count) subMeshCount = submesh + 1;
			m_subMeshes[submesh] = (int[])triangles.Clone();
		}

		public void Clear()
		{
			m_vertices = new Vector3[0];
			m_normals = new Vector3[0];
			m_tangents = new Vector4[0];
			m_uv = new Vector2[0];
			m_uv2 = new Vector2[0];
			m_colors = new Color[0];
			m_boneWeights = new BoneWeight[0];
			m_subMeshes = new List<int[]> { new int[0] };
		}
		public void Clear(bool keepVertexLayout) { Clear(); }
		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
			Vector3 lo = m_vertices[0], hi = m_vertices[0];
			foreach (Vector3 v in m_vertices)
			{
				lo = Vector3.Min(lo, v);
				hi = Vector3.Max(hi, v);
			}
			Bounds b = new Bounds();
			b.SetMinMax(lo, hi);
			bounds = b;
		}
		/// <summary>
		/// Leaves the normals unchanged in this stub, unlike Unity, which computes them from the
		/// triangles.
		/// </summary>
		public void RecalculateNormals() { }
		public void Optimize() { }

		internal void CopyFrom(Mesh m)
		{
			m_vertices = (Vector3[])m.m_vertices.Clone();
			m_normals = (Vector3[])m.m_normals.Clone();
			m_tangents = (Vector4[])m.m_tangents.Clone();
			m_uv = (Vector2[])m.m_uv.Clone();
			m_uv2 = (Vector2[])m.m_uv2.Clone();
			m_colors = (Color[])m.m_colors.Clone();
			m_boneWeights = (BoneWeight[])m.m_boneWeights.Clone();
			m_bindposes = (Matrix4x4[])m.m_bindposes.Clone();
			m_subMeshes = new List<int[]>();
			foreach (int[] t in m.m_subMeshes) m_subMeshes.Add((int[])t.Clone());
			bounds = m.bounds;
		}
		internal override Object CloneObject()
		{
			Mesh copy = (Mesh)base.CloneObject();
			copy.CopyFrom(this);
			return copy;
		}

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> verts = new List<Vector3>();
			List<Vector3> norms = new List<Vector3>();
			List<Vector2> uvs = new List<Vector2>();
			List<Vector2> uvs2 = new List<Vector2>();
			List<Color> cols = new List<Color>();
			List<BoneWeight> weights = new List<BoneWeight>();
			List<int[]> subs = new List<int[]>();
			List<int> merged = new List<int>();
			foreach (CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int start = verts.Count;
				foreach (Vector3 v in m.m_vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				foreach (Vector3 n in m.m_normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(n).normalized : n);
				uvs.AddRange(m.m_uv);
				uvs2.AddRange(m.m_uv2);
				cols.AddRange(m.m_colors);
				weights.AddRange(m.m_boneWeights);
				int[] tris = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.m_subMeshes.Count ? m.m_subMeshes[ci.subMeshIndex] : new int[0];
				int[] shifted = new int[tris.Length];
				for (int i = 0; i < tris.Length; i++) shifted[i] = tris[i] + start;
				if (mergeSubMeshes) merged.AddRange(shifted);
				else subs.Add(shifted);
			}
			m_vertices = verts.ToArray();
			m_normals = norms.ToArray();
			m_uv = uvs.ToArray();
			m_uv2 = uvs2.ToArray();
			m_colors = cols.ToArray();
			m_boneWeights = weights.ToArray();
			m_tangents = new Vector4[0];
			m_subMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : subs;
			if (m_subMeshes.Count == 0) m_subMeshes.Add(new int[0]);
			RecalculateBounds();
		}
	}
}
