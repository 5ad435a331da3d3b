using System.Collections.Generic;

namespace President.Models
{
	/// <summary>
	/// The event panels of a match and the chance (in percent) that finishing a building starts
	/// the roulette.
	/// </summary>
	public class EventPanelDataModel
	{
		[SerializableField("panels"), Optional]
		protected List<EventPanel> m_eventPanels = new List<EventPanel>();

		[SerializableField("lotteryRate"), Optional]
		protected XorInt m_lotteryRate = 100;

		public EventPanelDataModel()
		{
		}

		public EventPanelDataModel(List<EventPanel> eventPanels)
		{
			m_eventPanels = eventPanels ?? new List<EventPanel>();
		}

		public List<EventPanel> eventPanels
		{
			get { return m_eventPanels; }
		}

		public int lotteryRate
		{
			get { return m_lotteryRate; }
		}
	}
}
