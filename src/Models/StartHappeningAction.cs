/*
 * Start of a happening. The constructor records the reserve's id, its happening parameter and a
 * random seed. ExecuteImpl rebuilds the happening from these, starts it on the building inside a
 * Modify scope, removes the reserve and emits TROUBLE_START. The StartTrouble extension builds the
 * action and runs it.
 */
using System.Collections.Generic;
using System.Linq;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// Sets off a reserved happening on a building.
	/// </summary>
	[PresidentAction(ActionType.Happening_create)]
	[MultiPlayAction(false)]
	public class StartHappeningAction : BuildingAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;

		[SerializableField("happeningParamId", "ハプニングパラメータ")]
		protected Def<HappeningParamDef>.Ref m_happeningParam;

		[SerializableField("seed")]
		protected int m_seed;

		public StartHappeningAction() : base() {}
		public StartHappeningAction(BuildingModel building, HappeningReservedModel reserve)
			: base(building)
		{
			m_userHappeningId = reserve.userHappeningId;
			m_happeningParam = reserve.happening.Reference;
			// The seed is drawn once, from 0 to 999999, and stored, so every run builds the
			// happening from the same seed.
			m_seed = UnityEngine.Random.Range(0, 1000000);
		}

		/// <summary>
		/// Fails when the building already has a happening. The reserve is used up: it leaves the
		/// session's reserved happenings and its rewards go with the happening.
		/// </summary>
		public override bool ExecuteImpl(UserModel user)
		{
			var building = GetValue(user.buildings);
			if(building == null || building.hasHappening)
			{
				return false;
			}

			// The reserve is looked up again by id. If none is found, the happening still starts,
			// with an empty reward list and a default friend reward.
			var reserve = currentSession.reservedHappenings.FirstOrDefault(x => x.userHappeningId == m_userHappeningId);
			var rewards = reserve != null ? reserve.rewards : new List<Reward>();
			var friendReward = reserve != null ? reserve.friendReward : new HappeningModel.FriendReward();

			// The happening starts at the action's time and keeps the reserve's id and the
			// building's hash.
			var happening = new BuildingHappeningModel(m_happeningParam.Value, time, m_seed, building.hash, m_userHappeningId, rewards, friendReward);
			using(user.buildings.Modify(building, true))
			{
				building.StartHappening(happening);
			}
			// The reserve is removed only after the happening has been started on the building.
			if(reserve != null)
			{
				currentSession.reservedHappenings.Remove(reserve);
			}

			user.Emit(UserModel.EventType.TROUBLE_START, happening);
			currentSession.SetDirty();
			return true;
		}
	}

	internal static class StartHappeningActionExtensions
	{
		public static StartHappeningAction StartTrouble(this IHasUserExecutor user, BuildingModel building, HappeningReservedModel reserve)
		{
			return user.Execute(new StartHappeningAction(building, reserve));
		}
	}
}
