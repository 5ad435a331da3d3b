/*
 * Reports an attack to a defense building. The attacked building is the base-class target, and the
 * defense building is held in m_building. ExecuteImpl gives the defense building a defense ability
 * if it lacks one and marks it reported. It then signals the attacked building and, on the
 * originating side only, breaks it down through BreakdownBuilding.
 */
using UnityEngine;
using System;
using System.Linq;
using President.Models;

namespace President.Models
{
	// 防衛施設への通報
	[MultiPlayAction(false)]
	[PresidentAction(ActionType.Attacker_reportDefenseBuilding,"防衛施設に通報")]
	public class AttackerReportDefenseBuildingAction : SingleTargetAction<BuildingModel>
	{
		[TemporaryOptional]
		[SerializableField( "building", "通報先の建物" )]
		protected CollectionManager<BuildingModel>.Ref m_building;

		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public AttackerReportDefenseBuildingAction()
		{

		}

		/// <summary>
		/// The building argument becomes the base target, and the target argument becomes
		/// m_building. The ability hash is read from the first defense ability of the building
		/// argument, or generated if it has none.
		/// </summary>
		public AttackerReportDefenseBuildingAction( BuildingModel building, BuildingModel target ) : base( building )
		{
			m_building = new CollectionManager<BuildingModel>.Ref (target);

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
		public override bool PrepareImpl(UserModel context)
		{
			Lock( m_building.GetValue( currentSession.buildings ) );
			Lock( GetValue( currentSession.buildings ) );
			
			return true;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			var building = target.GetValue( currentSession.buildings );
			var defenseBuilding = m_building.GetValue( currentSession.buildings );
			using( var m = currentSession.buildings.Modify(defenseBuilding) )
			{
				var ability = defenseBuilding.defenseBuildingAbility;
				
				// Unlike PutDefender, a newly created ability here is added without calling
				// StartDefense.
				if ( ability == null )
				{
					var effectTimeSpan = currentSession.isRivalCity ? TimeSpan.FromDays( 999 ) : defenseBuilding.defenseParam.effectTime;
					ability = new DefenseBuildingAbilityModel( time, time + effectTimeSpan, m_abilityHash );
					defenseBuilding.abilities.Add( ability );
				}
				
				ability.lastDefenseActionAt = TimeProvider.time;
				ability.reported = true;
			}
			
			building.Emit( BuildingModel.EventType.ATTACKER_REPORT );

			// Remote replicas skip this, so the breakdown action is issued once, by the side that
			// originated the report.
			if ( !isRemoteAction )
			{
				user.BreakdownBuilding( building );
			}

			currentSession.SetDirty();
			
			return true;
		}
		#endregion
	}
	
	static class AttackerReportDefenseBuildingActionExtensions
	{
		public static AttackerReportDefenseBuildingAction ReportDefenseBuilding( this IHasUserExecutor user, BuildingModel building, BuildingModel target )
		{
			var action = new AttackerReportDefenseBuildingAction( building, target );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
