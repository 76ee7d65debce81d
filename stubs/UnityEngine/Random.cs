// Stand-in for Unity's Random: seeded with 0 at start, so runs repeat.
namespace UnityEngine
{
	public static class Random
	{
		static readonly System.Random rng = new System.Random(0);

		/// <summary>
		/// max is exclusive; returns min when max &lt;= min.
		/// </summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>
		/// Both ends inclusive.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }

		/// <summary>
		/// A random point inside a sphere of radius 1.
		/// </summary>
		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 p = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (p.x * p.x + p.y * p.y + p.z * p.z <= 1f) return p;
				}
			}
		}
	}
}
