/*
 * Applies one attacker hit to a list of buildings. The constructor fixes the damage once, using
 * attack damage scaled by bonuses for missing power or water. Prepare locks the buildings and the
 * attacker. Execute resolves both from the current session and handles each building in turn: it
 * invokes a collect ability or emits a damage event, collects coins, applies the damage and breaks
 * the building down once it is destroyed. If any building broke locally, resources and passive
 * skills are recomputed once after the loop.
 */
using System.Linq;
using UnityEngine;
using President.Models.Defs;

namespace President.Models
{
	[PresidentAction(ActionType.Attacker_attack,"アタッカーが建物にダメージを与える")]
	[MultiPlayAction(false)]
	public class AttackerAttackBuildingAction:SingleTargetAction<AttackerModel>
	{
		[SerializableField("damage","ダメージ")]
		protected int m_damage;
		[SerializableField("critical","クリティカル")]
		protected bool m_isCritical;
		[SerializableField("buildingIds","ダメージを与える建物一覧")]
		protected System.Collections.Generic.List<CollectionManager<BuildingModel>.Ref> m_buildings;

		public AttackerAttackBuildingAction(){}
		public AttackerAttackBuildingAction(AttackerModel attacker,System.Collections.Generic.IEnumerable<BuildingModel> buildings):base(attacker)
		{
			// Only the first building decides the bonus and the critical flag, yet the resulting
			// damage is applied to every building in the list. An empty list gives no bonus and an
			// empty m_buildings.
			var building = buildings.FirstOrDefault();
			// The multiplier starts at 1 so that each bonus adds to it. For example, bonuses of
			// 0.5 for missing power and 0.25 for missing water give 1.75, so an attackDamage of
			// 100 becomes 175.
			var adjustment = 1f;
			if (building != null)
			{
				if (building.RequireElectricity() && building.powerSupplied == false)
				{
					adjustment += ConstantsDef.Instance.additionalDamageForLowPowerBuilding;
                    m_isCritical = true;
				}

				if (building.RequireWater() && building.waterSupplied == false)
				{
					adjustment += ConstantsDef.Instance.additionalDamageForLowWaterBuilding;
                    m_isCritical = true;
				}
			}

			// The cast truncates, so 100 * 1.33 gives 133 and not 133.0.
			m_damage = (int) (attacker.levelDef.attackDamage*adjustment);
            m_buildings = buildings.Reference().ToList();
		}

		public override bool PrepareImpl (UserModel context)
		{
			this.Lock (m_buildings.Values (currentSession.buildings));
            Lock(GetValue(currentSession.attackers));
			return true;
		}

		public override bool ExecuteImpl (UserModel context)
		{
			bool broken=false;
			var attacker = GetValue(currentSession.attackers);
			var buildings = m_buildings.Values(currentSession.buildings).ToList ();
			// If the attacker has left the session, the action fails before the attack time is
			// stamped or any building is touched.
			if (attacker==null)
			{
				return false;
			}
			attacker.lastAttackAt = TimeProvider.time;
			foreach(var building in buildings)
            {
				// Buildings already at zero hp are skipped, so they are not damaged, rewarded or
				// broken down a second time.
				if(building.hp <= 0)
				{
					continue;
				}
				// Collect abilities fire on every hit to a building they apply to. Other abilities
				// fire only when the building breaks (see the check further down).
				if(attacker.levelDef.ability.IsCollectAbility() && attacker.levelDef.ability.IsInvokableBuilding(building))
				{
					using(currentSession.buildings.DontDispatch())
                    {
						// Remote copies of the action replay the events and the damage, but they
						// skip the calls that issue further actions: ability invocation, coin
						// collection and breakdown.
						if(!isRemoteAction)
						{
							attacker.levelDef.ability.Invoke(context, attacker, building, this.m_damage);
						}
                    }
				}
				else
				{
					attacker.Emit(new AttackerModel.Event(m_isCritical? AttackerModel.EventType.DAMAGE_CRITICAL: AttackerModel.EventType.DAMAGE,attacker,new BuildingModel[]{building}));
				}
				if(building.CanProduceCoinByAttack() && !isRemoteAction)
				{
					context.AttackerCollectCoin(attacker,building,this.m_damage);
				}
				using(currentSession.buildings.Modify (building,false))
				{
					building.AddDamage (m_damage);
				}
				building.Emit (BuildingModel.EventType.ATTACKER_DAMAGE);
				// The attacker UI and the game UI view model are refreshed only in single-player
				// sessions.
				if(Session.current.isMulti == false)
				{
					global::Singleton<AttackerController>.I.UpdateAllUI();
					GameUI.Instance.viewModel.SetDirty();
				}
				// Once DestroyPercent reaches zero or below, the building counts as destroyed. The
				// break events are emitted on both local and remote copies.
				if (building.DestroyPercent()<=0)
				{
					if(!isRemoteAction)
					{
						broken = true;
						using(currentSession.buildings.DontDispatch())
	                    {
							if (!attacker.levelDef.ability.IsCollectAbility() && attacker.levelDef.ability.IsInvokableBuilding(building))
	                        {
	                            attacker.levelDef.ability.Invoke(context, attacker, building, this.m_damage);
	                        }
							context.BreakdownBuilding(building);
	                    }
					}
					building.Emit (BuildingModel.EventType.ATTACKER_BREAK);
					currentSession.attackers.Emit(Attackers.EventType.BREAK_BUILDING);
				}			
			}

		    // broken is set only on the local path, so a remote replay never recomputes resources
		    // or passive skills.
		    if (broken)
		    {
                context.buildings.UpdateResources();
                context.buildings.UpdateAvailablePassiveSkill();
		    }

			currentSession.SetDirty ();

			return true;
		}
	}

	public static class AttackerAttackBuildingActionExtensions
	{
        /// <summary>
        /// Builds the action and runs it through user.Execute, returning the action.
        /// </summary>
        public static AttackerAttackBuildingAction AttackBuilding(this UserModel user, AttackerModel attacker, System.Collections.Generic.IEnumerable<BuildingModel> buildings)
		{
            return user.Execute(new AttackerAttackBuildingAction (attacker, buildings));
		}
	}
}
