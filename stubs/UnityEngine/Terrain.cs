// Stand-in for UnityEngine.Terrain and TerrainData (Unity 4): draws nothing; keeps the settings the code tunes.
namespace UnityEngine
{
	public sealed class TerrainData : Object
	{
		public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
		public int heightmapWidth { get { return 0; } }
		public int heightmapHeight { get { return 0; } }
		public float GetHeight(int x, int y) { return 0f; }
		public float GetInterpolatedHeight(float x, float y) { return 0f; }
	}

	public sealed class Terrain : Behaviour
	{
		public TerrainData terrainData { get; set; }
		public float basemapDistance { get; set; } = 1000f;
		public int heightmapMaximumLOD { get; set; }
		public float heightmapPixelError { get; set; } = 5f;
		public float treeDistance { get; set; } = 5000f;
		public float treeBillboardDistance { get; set; } = 50f;
		public float treeCrossFadeLength { get; set; } = 5f;
		public int treeMaximumFullLODCount { get; set; } = 50;
		public float detailObjectDistance { get; set; } = 80f;
		public float detailObjectDensity { get; set; } = 1f;
		public bool castShadows { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;

		public static Terrain activeTerrain
		{
			get
			{
				Object[] all = FindObjectsOfType(typeof(Terrain));
				return all.Length > 0 ? (Terrain)all[0] : null;
			}
		}
		public static Terrain[] activeTerrains
		{
			get
			{
				Object[] all = FindObjectsOfType(typeof(Terrain));
				Terrain[] res = new Terrain[all.Length];
				for (int i = 0; i < all.Length; i++) res[i] = (Terrain)all[i];
				return res;
			}
		}

		public void Flush() { }
		/// <summary>
		/// Unity samples the heightmap at the given point; this stub ignores the point and answers
		/// the terrain object's own y, as for flat ground.
		/// </summary>
		public float SampleHeight(Vector3 worldPosition) { return transform.position.y; }
	}
}
