using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A staff member joins the user; the server keeps the staff, the client announces it.
	/// </summary>
	[SubClass(RewardType.STAFF)]
	public class StaffReward : Reward
	{
		public override RewardType type { get { return RewardType.STAFF; } }

		public StaffDef staff
		{
			get { return Def<StaffDef>.SafeGet(m_id); }
		}

		public override void Apply(UserModel user)
		{
			user.Emit(UserModel.EventType.GET_STAFF, staff);
		}

		public override SpriteRepresentation GetIcon()
		{
			return staff != null ? staff.image : null;
		}

		public override string GetRewardName()
		{
			return staff != null ? staff.name : string.Empty;
		}
	}
}
