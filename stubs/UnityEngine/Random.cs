// Stands in for the Unity engine: random numbers.
namespace UnityEngine {
	public static class Random {
		static readonly System.Random random = new System.Random();

		/// <summary>Both ends included.</summary>
		public static float Range(float min, float max) { return min + random.Next(0, 1000001) / 1000000f * (max - min); }
		/// <summary>The maximum is left out.</summary>
		public static int Range(int min, int max) { return max > min ? random.Next(min, max) : min; }
	}
}
