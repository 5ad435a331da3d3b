namespace President.Models
{
	/// <summary>
	/// A trouble in a building is overcome: it leaves the session, the user gets its rewards, and
	/// the trouble's end and its rewards are told (TROUBLE_END, TROUBLE_REWARD).
	/// </summary>
	[PresidentAction(ActionType.Happening_complete)]
	[MultiPlayAction(false)]
	public class CompleteHappeningAction : BuildingAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;

		public CompleteHappeningAction() : base() {}
		public CompleteHappeningAction(HappeningModel happening)
			: base(happening.building)
		{
			m_userHappeningId = happening.userHappeningId;
		}

		/// <summary>
		/// Fails when the building has no trouble of that id.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			var happening = building != null ? building.happening : null;
			if (happening == null || happening.userHappeningId != m_userHappeningId)
			{
				return false;
			}
			using (user.buildings.Modify(building, true))
			{
				currentSession.happenings.Remove(happening);
			}
			user.GetRewards(happening.rewards);
			user.Emit(UserModel.EventType.TROUBLE_END, happening);
			user.Emit(UserModel.EventType.TROUBLE_REWARD, happening);
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class CompleteHappeningActionExtensions
	{
		public static CompleteHappeningAction CompleteTrouble(this IHasUserExecutor user, HappeningModel happening)
		{
			return user.Execute(new CompleteHappeningAction(happening));
		}
	}
}
