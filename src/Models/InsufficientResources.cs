using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// Buildings of the city that lack electricity or water, by hash. Kept with the player's
	/// settings and sent with UpdateInsufficientResourcesAction.
	/// </summary>
	public class InsufficientResources
	{
		private static Logger s_logger = new Logger("ingame.model.insufficients");

		[SerializableField("electricity", "電力が不足している建物"), Optional]
		protected List<string> m_electricity = new List<string>();

		[SerializableField("water", "水が不足している建物"), Optional]
		protected List<string> m_water = new List<string>();

		public InsufficientResources() {}

		public List<string> electricity
		{
			get { return m_electricity; }
		}

		public List<string> water
		{
			get { return m_water; }
		}

		/// <summary>
		/// Writes the held buildings to the debug log.
		/// </summary>
		public void Dump()
		{
			s_logger.Debug("electricity: [{0}], water: [{1}]", string.Join(", ", m_electricity), string.Join(", ", m_water));
		}
	}
}
