// Stand-in for Unity's Time: the frame clock that EngineLoop advances, plus the real time since start.
using System.Diagnostics;

namespace UnityEngine {
	public static class Time {
		static double s_time;
		static readonly Stopwatch s_realTime = Stopwatch.StartNew();

		public static float time { get { return (float)s_time; } }
		// The unrounded clock, which the loop's timers compare against.
		internal static double exactTime { get { return s_time; } }
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get { return (float)s_realTime.Elapsed.TotalSeconds; } }

		internal static void Advance(float delta) {
			deltaTime = delta;
			s_time += delta;
			frameCount++;
		}
		internal static void Reset() {
			s_time = 0;
			deltaTime = 0f;
			frameCount = 0;
			s_realTime.Restart();
		}
	}
}
