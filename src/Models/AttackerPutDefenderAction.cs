/*
 * Spawns a defender from a defense building against an attacking attacker. The constructor fixes
 * the defense ability hash and PrepareImpl locks the building. ExecuteImpl makes sure the building
 * has a DefenseBuildingAbilityModel and counts the new defender on it. It then resets the target
 * attacker's target and adds the defender to the session. PutDefender wraps construction and
 * execution.
 */
using UnityEngine;
using System;
using System.Linq;
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	// ディフェンダーの配置
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Attacker_putDefender,"ディフェンダーを配置")]
	public class AttackerPutDefenderAction : ModelGeneratingAction<AttackerModel>
	{
		[SerializableField( "attacker", "配置するアタッカー" )]
		public Def<AttackerDef>.Ref m_attacker;

		[SerializableField( "level", "配置するアタッカーのレベル" )]
		public XorInt m_level;

		[TemporaryOptional]
		[SerializableField( "target", "攻撃対象" )]
		protected CollectionManager<AttackerModel>.Ref m_target;

		[TemporaryOptional]
		[SerializableField("x")] protected XorFloat m_x;
		[SerializableField("y")][TemporaryOptional] protected XorFloat m_y;
		
		[SerializableField( "building", "生成元の建物" )]
		[TemporaryOptional]
		protected CollectionManager<BuildingModel>.Ref m_building;

		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AttackerPutDefenderAction()
		{

		}

		public AttackerPutDefenderAction( AttackerDef attacker, int level, Vector2 pos, AttackerModel target, BuildingModel building )
		{
			m_attacker				= attacker.Reference;
			m_level					= level;
			m_target				= new CollectionManager<AttackerModel>.Ref( target );
			m_building				= new CollectionManager<BuildingModel>.Ref( building );

			m_x						= pos.x;
			m_y						= pos.y;

			// The hash is chosen here and serialized, so every side that executes the action gives
			// a newly created ability the same hash. That hash is the existing defense ability's
			// hash if there is one, otherwise a freshly generated one.
			var ability = building.abilities.OfType<DefenseBuildingAbilityModel>().FirstOrDefault();
			if ( ability == null )
			{
				m_abilityHash = HashGenerator.defaultGenerator.Generate();
			}
			else
			{
				m_abilityHash = ability.hash;
			}
		}		

		#region override
		public override bool PrepareImpl( UserModel context )
		{
			Lock( m_building.GetValue( currentSession.buildings ) );
			return true;
		}

		public override bool ExecuteImpl( UserModel user )
		{

			var defender = new AttackerModel( m_hash, m_attacker.Value, m_level, user, m_x, m_y, m_target, m_building );

			// The building is looked up in the user's buildings, and a missing building makes the
			// action return false.
			var building = m_building.GetValue( user.buildings );
			if ( building == null )
			{
				return false;
			}

			using( var m = currentSession.buildings.Modify(building) )
			{
				var ability = building.defenseBuildingAbility;
				if ( ability == null )
				{
					// A missing ability is created on demand and the building's defense is
					// started. In a rival city the ability's span is 999 days, otherwise the
					// building's configured effect time.
					var effectTimeSpan = currentSession.isRivalCity ? TimeSpan.FromDays( 999 ) : building.defenseParam.effectTime;
					ability = new DefenseBuildingAbilityModel( time, time + effectTimeSpan, m_abilityHash );
					building.abilities.Add( ability );
					building.StartDefense();
				}

				// Runs whether or not the ability was just created, so each defender placement
				// refreshes the last action time and raises createDefenderCount by one.
				ability.lastDefenseActionAt = TimeProvider.time;
				ability.createDefenderCount += 1;
			}

			var target = m_target.GetValue( currentSession.attackers );

			// Returns false if the target attacker is no longer in the session.
			if ( target == null )
			{
				return false;
			}
			
			// The target's current target is reset before the defender is added and the CREATE
			// event is emitted.
			target.ResetTarget();

			currentSession.attackers.Add( defender );
			currentSession.attackers.Emit( Attackers.EventType.CREATE, defender );
			currentSession.SetDirty();
			
			return true;
		}
		#endregion
	}
	
	static class AttackerPutDefenderActionExtensions
	{
		public static AttackerPutDefenderAction PutDefender( this IHasUserExecutor user, AttackerDef attacker, int level, Vector2 pos, AttackerModel target, BuildingModel building )
		{
			var action = new AttackerPutDefenderAction( attacker, level, pos, target, building );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
