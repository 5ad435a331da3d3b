namespace President
{
	/// <summary>
	/// The progress of the city set-up (Main.Setup and the grid it builds), from 0 to 1, shown
	/// by the loading screen. The PT constants mark where each part of the set-up starts and ends.
	/// </summary>
	public class MainLoadingContext : IProgressable
	{
		public const float PTStart = 0f;
		public const float PTStartBGManager = 0.05f;
		public const float PTFinishBGManager = 0.35f;
		public const float PTStartGrid = 0.4f;
		public const float PTFinishGrid = 0.95f;
		public const float PTFinish = 1f;

		public float value { get; private set; }

		public void Set(float value)
		{
			this.value = value;
		}

		/// <summary>
		/// A point rate (0 to 1) of the way from one mark to the next.
		/// </summary>
		public void Set(float from, float to, float rate)
		{
			value = from + (to - from) * rate;
		}
	}
}
