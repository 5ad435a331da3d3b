/*
 * Collects coin from the current user's available coin-producing buildings up to an area ability's
 * completion time. The constructor computes the total coin and, per building, the new collected-at
 * time. PrepareImpl credits the coin and ExecuteImpl stamps each building, both only for a
 * manageable user.
 */
using System;
using System.Collections.Generic;

using President.Grid;

namespace President.Models
{
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Ability_collectMerchantCoin, "ログイン時コイン回収")]
	public class CollectMerchantCoinAction : SingleTargetAction<AreaAbilityModel>
	{
		[SerializableField("coin")]
		protected int m_coin;

		public class SetCollectModel
		{
			[SerializableField("buildingHash")]
			public CollectionManager<BuildingModel>.Ref buildingHash;

			[SerializableField("time")]
			public DateTime time;
		}

		[SerializableField("setCollects")]
		protected List<SetCollectModel> setCollects = new List<SetCollectModel>();

		public CollectMerchantCoinAction()
			: base()
		{
		}

		public CollectMerchantCoinAction(AreaAbilityModel ability)
			: base(ability)
		{
			// Reads the session's current user at construction, not the user the action later runs
			// for.
			foreach(var b in currentSession.user.buildings.userBuildings[currentSession.user]) {
				if(b.available) {
					if(b.IsCoinSupplier()) {
						//manager上のuserのlogoutTimeではなく呼ばれた時点での最新の時刻を渡す
						SetCollectModel setCollect = new SetCollectModel();
						setCollect.time = b.GetLogoutCollectTime(ability.completedAt);
						setCollect.buildingHash = new CollectionManager<BuildingModel>.Ref(b);
						setCollects.Add(setCollect);

						// Per building, increaseCoin times GetCollectTimes, converted with ToInt
						// and summed; for example 5 per collection over 3 collections adds 15.
						m_coin += (b.increaseCoin * b.GetCollectTimes(ability.completedAt)).ToInt();
					}
				}
			}
		}

		public override bool PrepareImpl(UserModel user)
		{
			if(IsManageable(user)) {
				// Coin is added during preparation, before ExecuteImpl moves the collected-at
				// times.
				user.coin += m_coin;
			}
			return true;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			if(IsManageable(user)) {
				foreach(var item in setCollects) {
					// Each reference is expected to resolve; target is used without a null check.
					BuildingModel target = item.buildingHash.GetValue(user.buildings);
					target.SetCollectedAt(item.time);
				}
			}
			return true;
		}
	}

	static class CollectMerchantCoinActionExtensions
	{
		public static CollectMerchantCoinAction CollectMerchantCoin(this IHasUserExecutor user, AreaAbilityModel ability)
		{
			var action = new CollectMerchantCoinAction(ability);
			return user.Execute(action);
		}
	}
}
