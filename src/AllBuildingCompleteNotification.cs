using System;
using System.Linq;
using President.Models;

namespace President
{
	/// <summary>
	/// Tells the player when the last building under construction in the city is finished.
	/// </summary>
	public class AllBuildingCompleteNotification : ILocalNotification
	{
		private readonly DateTime m_invokeDate;

		public AllBuildingCompleteNotification(Buildings buildings)
		{
			var building = buildings.Own(Session.current.user).Where(x => !x.completed).ToList();
			m_invokeDate = building.Any() ? TimeProvider.time + building.Max(x => x.buildingTimeRemainings) : DateTime.MinValue;
		}

		public int id { get { return 3; } }

		public DateTime invokeDate { get { return m_invokeDate; } }

		public string message { get { return GameString.GetString(Message.Common_msg.LOCAL_NOTIFICATION_ALL_BUILDING_COMPLETE_MESSAGE); } }

		public string url { get { return string.Empty; } }
	}
}
