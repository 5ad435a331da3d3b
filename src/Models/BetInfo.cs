using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// The betting part of a bet viewer's login: the match's recorded actions, which the viewer
	/// watches replayed.
	/// </summary>
	public class BetInfo
	{
		[SerializableField("actions")]
		protected List<PresidentAction> m_actions = new List<PresidentAction>();

		public List<PresidentAction> actions { get { return m_actions; } }
	}
}
