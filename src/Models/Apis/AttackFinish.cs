using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Ends an attack: how many buildings could be attacked, how many were, and whether the head
	/// office fell.
	/// </summary>
	[EntryPoint("/attack-plays/finish")]
	public class AttackFinish : Api<AttackFinishModel>
	{
		[PostParam("userAttackId")]
		protected int m_userAttackId;

		[PostParam("max")]
		protected int m_max;

		[PostParam("attacked")]
		protected int m_attacked;

		[PostParam("headOffice")]
		protected bool m_headOffice;

		public AttackFinish(int userAttackId, int max, int attacked, bool headOffice)
		{
			m_userAttackId = userAttackId;
			m_max = max;
			m_attacked = attacked;
			m_headOffice = headOffice;
		}
	}
}
