using System;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// An excavation site: how deep it has been dug, when it was last dug, and until when it is in
	/// fever.
	/// </summary>
	public class MiningModel
	{
		[SerializableField("miningId")]
		protected Def<MiningDef>.Ref m_def;

		[SerializableField("depth"), Optional]
		protected XorInt m_depth;

		[SerializableField("feverEndAt"), Optional]
		protected DateTime m_feverEndAt;

		[SerializableField("lastMiningAt"), Optional]
		protected DateTime m_lastMiningAt;

		public MiningDef def
		{
			get { return m_def.Value; }
		}

		public int depth
		{
			get { return m_depth; }
			set { m_depth = value; }
		}

		public DateTime lastMiningAt
		{
			get { return m_lastMiningAt; }
			set { m_lastMiningAt = value; }
		}

		public bool isFever
		{
			get { return TimeProvider.time < m_feverEndAt; }
		}

		public void SetFever(DateTime endAt)
		{
			m_feverEndAt = endAt;
		}

		MiningLevelDef level
		{
			get { return MiningLevelDef.GetByDepth(def, depth); }
		}

		/// <summary>
		/// How deep the site has been dug below the start of its current level.
		/// </summary>
		public int currentLevelDepth
		{
			get { return level != null ? level.GetCurrentLevelValue(depth) : depth; }
		}

		/// <summary>
		/// How deep the current level goes, from its start to the next.
		/// </summary>
		public int nextLevelDepth
		{
			get
			{
				var current = level;
				return current != null && current.GetNextLevel() != null ? current.GetNextDistanceValue() : 0;
			}
		}

		/// <summary>
		/// The depth at which the next level starts.
		/// </summary>
		public int nextLevelTotalDepth
		{
			get
			{
				var current = level;
				var next = current != null ? current.GetNextLevel() : null;
				return next != null ? next.depth : depth;
			}
		}
	}
}
