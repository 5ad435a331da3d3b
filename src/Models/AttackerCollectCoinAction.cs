/*
 * Gives the user the coins an attacker knocks out of a building, in proportion to the hp the hit
 * removes. Prepare computes the amount and adds it to the user's coin. Execute checks that the
 * attacker and the building still exist and plays the coin and tap effects on the building's grid
 * view, but only when some coin was gained.
 */
using President.Grid;

namespace President.Models

{
	[PresidentAction(ActionType.Attacker_collectCoin,"コインを回収")]
	[MultiPlayAction(false)]
	public class AttackerCollectCoinAction:AttackerAction
	{
		[SerializableField("collectedCoin")]
		protected int m_collectedCoin;
		/// <summary>
		/// m_damage is not a serialized field; only the computed m_collectedCoin is recorded with
		/// the action.
		/// </summary>
		int m_damage;
		public AttackerCollectCoinAction ()
		{
		}
		public AttackerCollectCoinAction (AttackerModel attacker,BuildingModel building,int damage):base(attacker,building)
		{
			m_damage = damage;
		}

		public override bool PrepareImpl (UserModel user)
		{
			var building = GetValue (user.buildings);
			if (building!=null)
			{
				var collectableCoins = building.GetCollectableCoinsByAttack();
				// Example: with 100 collectable coins, 80 of 200 hp and 50 damage, before =
				// 100*80/200 = 40 and after = 100*30/200 = 15, so 25 coins are collected.
				var before = (int)(collectableCoins*building.hp/building.buildingParam.hp);
                var after = (int)( collectableCoins * System.Math.Max(building.hp - m_damage, 0) / building.buildingParam.hp);

				// Max with zero stops the payout from going negative, and the hp after the hit is
				// already floored at zero above.
				m_collectedCoin = Mathi.Max(before-after, 0);
				// The coin is credited in Prepare, not in Execute.
				user.coin+=m_collectedCoin;
			}
			return true;
		}

		public override bool ExecuteImpl (UserModel user)
		{
			// When no coin was collected, Execute succeeds without looking up the attacker or the
			// building.
			if (m_collectedCoin >0)
			{
				var attacker = m_attacker.GetValue (user.session.attackers);
				var building = GetValue (user.buildings);
				if (attacker==null || building==null)
				{
					return false;
				}
				user.SetDirty ();
				var buildingView=GridFacade.Instance.Retrieve(building);
				var effect=buildingView.GetComponent<RewardEffectController>();
				if(effect)
				{
					effect.ShotCoinEffect(true, 1, true);
				}
				buildingView.StartTapEffect();	
			}
			return true;
		}
	}
	static class AttackerCollectActionExtensions
	{
		public static AttackerCollectCoinAction AttackerCollectCoin(this IHasUserExecutor user,AttackerModel attacker,BuildingModel model,int damage)
		{
			var action = new AttackerCollectCoinAction (attacker, model,damage);
			return user.Execute (action);
		}
	}
}
