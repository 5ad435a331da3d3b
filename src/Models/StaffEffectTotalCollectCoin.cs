using System;

namespace President.Models
{
	/// <summary>
	/// How the coins a staff skill gathered are counted up at the end (the staff def's setting),
	/// and the end of the collection that the per-building effects wait for.
	/// </summary>
	public class StaffEffectTotalCollectCoin
	{
		[Optional, SerializableField("useSkillEffect", "集計のエフェクトファイル名")]
		public string useSkillEffect;
		[Optional, SerializableField("appearTime")]
		public float appearTime;
		[Optional, SerializableField("duration")]
		public float duration;
		[Optional, SerializableField("animationName")]
		public string animationName;
		[Optional, SerializableField("scale")]
		public float scale = 1f;
		[Optional, SerializableField("movePattern")]
		public int movePattern;
		[Optional, SerializableField("tweenPow")]
		public float tweenPow = 1f;
		[Optional, SerializableField("speed")]
		public float speed;
		[Optional, SerializableField("gravityCoefficient")]
		public float gravityCoefficient;

		public event Action OnComplete = delegate { };

		/// <summary>
		/// The collection is over.
		/// </summary>
		public void Finish()
		{
			OnComplete();
		}
	}
}
