// Stand-in for Unity's Random: a shared generator; float Range includes max, int Range excludes it.
using System;

namespace UnityEngine {
	public static class Random {
		static System.Random s_random = new System.Random();

		// A float in [0, 1], both ends included.
		public static float value { get { return (float)(s_random.Next(0, 16777217) / 16777216.0); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }

		// An int in [min, max); min itself when max <= min.
		public static int Range(int min, int max) {
			if (max <= min) return min;
			return s_random.Next(min, max);
		}
	}
}
