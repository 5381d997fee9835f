// Stand-in for UnityEngine.Random (Unity 4): the engine's seeded random numbers (Range, RandomRange, value, seed).
namespace UnityEngine
{
	public sealed class Random
	{
		static int s_seed = System.Environment.TickCount;
		static System.Random s_rng = new System.Random(s_seed);

		public static int seed
		{
			get { return s_seed; }
			// A given seed replays System.Random's sequence, so the numbers differ from those
			// Unity gives for the same seed.
			set { s_seed = value; s_rng = new System.Random(value); }
		}

		// float range: both ends included
		public static float Range(float min, float max) { return min + (float)s_rng.NextDouble() * (max - min); }
		// int range: max excluded; returns min when max <= min
		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return s_rng.Next(min, max);
		}
		public static float RandomRange(float min, float max) { return Range(min, max); }
		public static int RandomRange(int min, int max) { return Range(min, max); }

		public static float value { get { return (float)s_rng.NextDouble(); } }
		public static Vector2 insideUnitCircle
		{
			get
			{
				float a = value * Mathf.PI * 2f;
				float r = Mathf.Sqrt(value);
				return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r);
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float a = value * Mathf.PI * 2f;
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(Mathf.Cos(a) * r, Mathf.Sin(a) * r, z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }
		public static Quaternion rotation { get { return Quaternion.Euler(value * 360f, value * 360f, value * 360f); } }
	}
}
