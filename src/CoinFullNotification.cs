using System;
using System.Linq;
using President.Models;

namespace President
{
	/// <summary>
	/// Tells the player when the last of the coin buildings of the city is full.
	/// </summary>
	public class CoinFullNotification : ILocalNotification
	{
		private readonly DateTime m_invokeDate;

		public CoinFullNotification(Buildings buildings)
		{
			var coinBuildings = buildings.Own(Session.current.user).Where(x => x.CanProduceCoin()).ToList();
			m_invokeDate = coinBuildings.Any() ? coinBuildings.Max(x => x.collectedAt + x.increaseTime) : DateTime.MinValue;
		}

		public int id { get { return 2; } }

		public DateTime invokeDate { get { return m_invokeDate; } }

		public string message { get { return GameString.GetString(Message.Common_msg.LOCAL_NOTIFICATION_FULL_COIN_MESSAGE); } }

		public string url { get { return string.Empty; } }
	}
}
