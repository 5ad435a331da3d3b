using System.Collections.Generic;
using President.Models.Npc;

namespace President.Models.Future
{
	/// <summary>
	/// The strategies of the players the game plays itself (NPCs).
	/// </summary>
	public static class NpcCalculator
	{
		/// <summary>
		/// None: an NPC runs only the strategies its data names.
		/// </summary>
		public static List<Strategy> defaultStrategies
		{
			get { return new List<Strategy>(); }
		}
	}
}
