using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// A panel that hits a building of another player: the roulette runs through the names of the
	/// buildings it may hit.
	/// </summary>
	public abstract class BuildingTargetEventPanel : EventPanel
	{
		public override TargetObjectType targetObject { get { return TargetObjectType.Building; } }

		public override bool IsInvocable(UserModel user)
		{
			return EventPanelTargets.GetTargets(user).Any();
		}

		/// <summary>
		/// The panel's action on a target drawn from the buildings of the other players.
		/// </summary>
		public override IEnumerable<PresidentAction> CreateActions(UserModel user)
		{
			var targets = EventPanelTargets.GetTargets(user).ToList();
			if (targets.Count == 0) yield break;
			yield return CreateAction(user, targets[UnityEngine.Random.Range(0, targets.Count)]);
		}

		protected abstract PresidentAction CreateAction(UserModel user, BuildingModel target);

		/// <summary>
		/// The buildings the panel hits when it stops on the target: the target alone.
		/// </summary>
		public virtual IEnumerable<BuildingModel> GetHitBuildings(BuildingModel target)
		{
			yield return target;
		}

		public override bool HasManyStrings()
		{
			return true;
		}

		public override int GetHitPosition(EventPanelEventParam param)
		{
			return EventPanelTargets.GetHitPosition(param);
		}

		public override IEnumerable<string> GetDummyReelStrings(EventPanelEventParam param = null)
		{
			return EventPanelTargets.GetReelStrings(param);
		}
	}
}
