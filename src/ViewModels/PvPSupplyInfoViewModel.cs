using System;
using System.Linq;
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦中に届く予約ビルの知らせ ViewModel。次に届くまでの時間と数を見せる
	/// </summary>
	public class PvPSupplyInfoViewModel : ViewModel
	{
		readonly UserModel m_user;

		public PvPSupplyInfoViewModel(UserModel user)
		{
			m_user = user;
		}

		System.Collections.Generic.IEnumerable<ReservedStorageBuildingModel> waiting
		{
			get
			{
				return m_user.reservedBuildings == null
					? Enumerable.Empty<ReservedStorageBuildingModel>()
					: m_user.reservedBuildings.Where(x => !x.displayable);
			}
		}

		/// <summary>
		/// Some reserved buildings are still to come.
		/// </summary>
		public bool hasSupply { get { return waiting.Any(); } }

		/// <summary>
		/// Seconds until the next reserved buildings arrive, 0 when none are coming.
		/// </summary>
		public int timeRemaining
		{
			get
			{
				if (!hasSupply) return 0;
				var next = waiting.Min(x => x.displayedAt);
				return Math.Max(0, (int)Math.Ceiling((next - TimeProvider.time).TotalSeconds));
			}
		}

		/// <summary>
		/// How many buildings the next arrival brings.
		/// </summary>
		public int nextCount
		{
			get
			{
				if (!hasSupply) return 0;
				var next = waiting.Min(x => x.displayedAt);
				return waiting.Where(x => x.displayedAt == next).Sum(x => (int)x.count);
			}
		}

		public string message
		{
			get { return Msg(Message.Common_msg.PVP_SUPPLY_RESERVED_BUILDINGS_MESSAGE, nextCount); }
		}
	}
}
