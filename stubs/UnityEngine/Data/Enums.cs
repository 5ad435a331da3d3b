// Stand-ins for the engine enums the game names, with Unity's numeric values.
namespace UnityEngine {
	/// <summary>
	/// Only two of Unity's many platforms are named here; any other value has no name.
	/// </summary>
	public enum RuntimePlatform {
		IPhonePlayer = 8,
		Android = 11
	}

	public enum SystemLanguage {
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Japanese = 22,
		Spanish = 34
	}

	public enum NetworkReachability {
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority {
		Low = 0,
		BelowNormal = 1,
		Normal = 2,
		High = 4
	}

	public enum LogType {
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum TextAnchor {
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5,
		LowerLeft = 6,
		LowerCenter = 7,
		LowerRight = 8
	}

	public enum Space {
		World = 0,
		Self = 1
	}

	// Only the keys the game reads.
	public enum KeyCode {
		Escape = 27,
	}

	public enum SendMessageOptions {
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum ParticleSystemSimulationSpace {
		Local = 0,
		World = 1
	}
}
