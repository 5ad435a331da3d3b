/*
 * Wraps one row of a ranking, passing rank, name, people and coin through and marking whether the
 * row is the player's own.
 */
using President.Models;

namespace President.ViewModels
{
	/// <summary>
	/// 対戦結果の順位表の一行 ViewModel
	/// </summary>
	public class RankingEntryViewModel : ViewModel
	{
		readonly RankedUserModel m_model;

		public RankingEntryViewModel(RankedUserModel model, bool isMyself)
		{
			m_model = model;
			this.isMyself = isMyself;
			user = new UserViewModel(model);
		}

		public UserViewModel user { get; private set; }
		public int rank { get { return m_model.rank; } }
		public string name { get { return m_model.name; } }
		public int people { get { return m_model.people; } }
		public int coin { get { return m_model.coin; } }
		public bool isMyself { get; private set; }

		public override void Dispose()
		{
			// Disposes the UserViewModel this row created before running its own base cleanup.
			user.Dispose();
			base.Dispose();
		}
	}
}
