namespace President.Tweening {
	/// <summary>
	/// How a TweeningContext repeats: Once ends at its duration; LOOP restarts; PINGPONG runs back and forth.
	/// </summary>
	public enum LoopMode {
		Once,
		LOOP,
		PINGPONG,
	}
}
