using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// The teams of a team match (a team's hash is its id).
	/// </summary>
	public class Teams : CollectionManager<TeamModel>
	{
		public Teams()
		{
		}

		public Teams(IEnumerable<TeamModel> teams) : base(teams)
		{
		}

		/// <summary>
		/// A user (UserModel or Users.Ref) finds the team it is listed in; anything else the team
		/// with its team id. Null when there is none.
		/// </summary>
		public TeamModel Get(IHasTeamId hasTeamId)
		{
			if (hasTeamId == null) return null;
			var user = hasTeamId as IHasUserId;
			if (user != null && (hasTeamId is UserModel || hasTeamId is Users.Ref))
			{
				return this.FirstOrDefault(x => x.users.Any(u => u.id == user.id));
			}
			return GetByHash(hasTeamId.teamId.ToString());
		}
	}
}
