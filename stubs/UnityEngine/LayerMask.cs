// Stand-in for UnityEngine.LayerMask (Unity 4): layer names and numbers. The built-in layers keep their numbers;
// a project layer (the scenes' "character", "terrain"…) gets the next free user slot (8..31) on first ask.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] s_names = new string[32];
		static LayerMask()
		{
			s_names[0] = "Default";
			s_names[1] = "TransparentFX";
			s_names[2] = "Ignore Raycast";
			s_names[4] = "Water";
			s_names[5] = "UI";
		}

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask m; m.m_Mask = intVal; return m; }

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (s_names)
			{
				for (int i = 0; i < 32; i++)
					if (s_names[i] == layerName) return i;
				for (int i = 8; i < 32; i++)
				{
					if (s_names[i] == null)
					{
						s_names[i] = layerName;
						return i;
					}
				}
			}
			return -1;
		}
		public static string LayerToName(int layer)
		{
			if (layer < 0 || layer >= 32) return "";
			return s_names[layer] ?? "";
		}
	}
}
