using President.Grid;

namespace President.Models
{
	/// <summary>
	/// Skill that makes the latest buyout of a building end now.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_boostBuyoutComplete)]
	[MultiPlayAction(false)]
	public class FinishBoostBuyoutAction : BuyoutAction
	{
		public FinishBoostBuyoutAction() : base() {}
		public FinishBoostBuyoutAction(Buildings buildings, BuyoutBuildingModel model) : base(buildings, model) {}

		/// <summary>
		/// Start and end move back together, so the buyout keeps its length and reads as over.
		/// The branch running the buyout holds the skill and starts its cool time.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			BuyoutBuildingModel model = this.GetBuyout(user.buildings, currentSession.buyouts);
			if (model == null)
				return false;
			var shift = model.completedAt - time;
			model.startedAt = model.startedAt - shift;
			model.SetCompletedAt(time);
			m_target.Emit(BuildingModel.EventType.NONE);

			if(m_branch != null)
			{
				m_branch.SetActiveSkillCoolTimeStart(time);
				user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(m_branch, new System.Collections.Generic.List<BuildingModel> { m_target }));
			}

			currentSession.SetDirty();
			return true;
		}
	}

	internal static class FinishBoostBuyoutActionExtensions
	{
		public static FinishBoostBuyoutAction BoostBuyoutComplete(this IHasUserExecutor user, BuildingModel building, BuyoutBuildingModel buyout)
		{
			return user.Execute(new FinishBoostBuyoutAction(user.GetProxyUser().buildings, buyout));
		}
	}
}
