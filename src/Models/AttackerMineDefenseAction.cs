/*
 * Detonates a mine building against a set of attackers. Prepare locks only the target attackers.
 * Execute subtracts the mine's damage from each existing, living target and emits DAMAGE events.
 * On the local side it finishes targets whose hp reaches zero or below. It then emits
 * ATTACKER_MINE on the building and, again locally only, breaks the building down.
 */
using System.Linq;
using UnityEngine;

namespace President.Models
{
	[PresidentAction(ActionType.Attacker_explodeMine,"地雷建物")]
	[MultiPlayAction(false)]
	public class AttackerMineDefenseAction:SingleTargetAction<BuildingModel>
	{
		[SerializableField("targetAttackers","ダメージを受けるアタッカー")]
		protected System.Collections.Generic.List<CollectionManager<AttackerModel>.Ref> m_attackers;	
		[SerializableField("damage")]
		protected int m_damage;

		public AttackerMineDefenseAction(){}
		public AttackerMineDefenseAction(BuildingModel building,System.Collections.Generic.IEnumerable<AttackerModel> targets,int damage):base(building)
		{
			m_attackers = targets.Reference().ToList();		
			m_damage = damage;
		}

		public override bool PrepareImpl (UserModel context)
		{
			this.Lock (m_attackers.Values (currentSession.attackers));
            return true;
		}

		public override bool ExecuteImpl (UserModel user)
		{
			var building = GetValue(currentSession.buildings);
			var attackers = m_attackers.Values(currentSession.attackers).ToList ();
			foreach(var target in attackers)
            {
				// Example: a target at 40 hp hit for 40 reaches 0 and is finished. A target that
				// was already at 0 is skipped and receives no event.
				if (target==null || target.hp <=0)
				{
					continue;
				}
				target.hp-=m_damage;
				target.Emit(new AttackerModel.Event(AttackerModel.EventType.DAMAGE,target,attackers));
				if (target.hp<=0)
				{
					// Remote replays apply the hp loss and the events, but they leave Finish and
					// BreakdownBuilding to the local side.
					if(!isRemoteAction)
					{
						user.Finish(target);
					}
				}
			}

			building.Emit(BuildingModel.EventType.ATTACKER_MINE,building);
			if(!isRemoteAction)
			{
				user.BreakdownBuilding(building);
			}
			currentSession.SetDirty ();

			return true;
		}
	}

	static class AttackerMineDefenseActionExtensions
	{
		public static AttackerMineDefenseAction ExplodeMine(this IHasUserExecutor user,BuildingModel building,System.Collections.Generic.IEnumerable<AttackerModel> targets,int damage)
		{
			var action = new AttackerMineDefenseAction (building,targets, damage);
			return user.Execute (action);
		}
	}
}
