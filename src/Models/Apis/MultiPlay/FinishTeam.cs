using System.Collections.Generic;
using President.Networking;

namespace President.Models.Apis.MultiPlay
{
	/// <summary>
	/// マルチプレイが終了した通知
	/// </summary>
	[EntryPoint("/user-multi-areas/reward-team")]
	public class FinishTeam : Api<FinishTeamMultiModel>
	{
		public FinishTeam() { }
		/// <summary>
		/// Same payload as Finish, posted to the team reward endpoint.
		/// </summary>
		public FinishTeam(List<AreaModel> result) { m_result = result; }

		[PostParam("result", "ユーザの人口一覧")]
		protected List<AreaModel> m_result;
	}
}
