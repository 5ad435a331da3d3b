using System.Collections.Generic;
using President.Networking;
using President.Models.Apis.Attack;

namespace President.Models.Apis
{
	/// <summary>
	/// The attacks on the player's city; with onlyNew, only those since the last login.
	/// </summary>
	[EntryPoint("/attack-plays/log")]
	public class AttackLog : Api<List<AttackLogModel>>
	{
		[PostParam("onlyNew")]
		protected bool m_onlyNew;

		public AttackLog(bool onlyNew)
		{
			m_onlyNew = onlyNew;
		}
	}
}
