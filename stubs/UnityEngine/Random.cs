// Stands in for the Unity engine: random numbers.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
		/// <summary>The maximum is left out.</summary>
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
	}
}
