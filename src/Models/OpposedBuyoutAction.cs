/*
 * Buyout-protection skill. ExecuteImpl finds the buyout and removes it from the session. It then
 * emits BUYOUT_OPPOSED on the targeted building with that building's owner and the buyer, starts
 * the skill's cool time and emits SKILL_INVOKE.
 */
using President.Grid;

namespace President.Models
{
	/// <summary>
	/// Skill of a building that throws off the latest buyout aimed at itself.
	/// </summary>
	[PresidentAction(ActionType.BuildingSkill_protectBuyout)]
	[MultiPlayAction(false)]
	public class OpposedBuyoutAction : BuyoutAction
	{
		public OpposedBuyoutAction() : base() {}
		public OpposedBuyoutAction(Buildings buildings, BuyoutBuildingModel model) : base(buildings, model) {}

		public override bool ExecuteImpl(UserModel user)
		{
			// GetBuyout sets m_target, the building that invokes the skill.
			BuyoutBuildingModel model = this.GetBuyout(user.buildings, currentSession.buyouts);
			if (model == null)
				return false;
			currentSession.buyouts.Remove(model);
			Users.Ref buyer = model.GetUser(user.buildings);
			// The false argument fills the BuyoutEventArgs slot that StartBuyoutAction fills from
			// isBuyout.
			m_target.Emit(BuildingModel.EventType.BUYOUT_OPPOSED, new BuildingModel.BuyoutEventArgs(m_target.user, buyer, false));

			// The cool time starts at the action's time.
			m_target.SetActiveSkillCoolTimeStart(time);
			user.Emit(UserModel.EventType.SKILL_INVOKE, new SkillInvokeContext(m_target, null));

			currentSession.SetDirty();
			return true;
		}
	}

	internal static class OpposedBuyoutActionExtensions
	{
		public static OpposedBuyoutAction BuyoutOpposed(this IHasUserExecutor user, BuyoutBuildingModel buyout, BuildingModel building)
		{
			return user.Execute(new OpposedBuyoutAction(user.GetProxyUser().buildings, buyout));
		}
	}
}
