/*
 * Moves or rotates several buildings at once for a coin cost. Each Entry records a building
 * reference, its pre-update version, a grid position and a rotation. PrepareImpl deducts the coin,
 * and ExecuteImpl binds the entries and applies them through Modify. FinishImpl restores or bumps
 * versions depending on the outcome, and Visualize shows virtual buildings while preparation and
 * execution complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using President.Models;

namespace President.Models
{
	[MultiPlayAction(true)]
	[PresidentAction(ActionType.Building_update)]
	public class BuildingUpdateAction : PresidentAction
	{
		public class Entry
		{
			public BuildingModel boundBuilding;
			[SerializableField("hash")]
			public CollectionManager<BuildingModel>.Ref building;

			[SerializableField("version")]
			public XorInt version;

			[SerializableField("x")]
			public XorInt x;
			
			[SerializableField("y")]
			public XorInt y;
			
			[SerializableField("rotation")]
			public bool rotation;

			public Entry()
			{
				
			}

			/// <summary>
			/// The version is captured before UpdateVersion, so the entry carries the old version
			/// while the local building already has the new one.
			/// </summary>
			public Entry( BuildingModel building, Vector2 pos, bool rotation )
			{
				version = building.version;
				building.UpdateVersion();
				this.building = building.Reference();
				// Positions are truncated toward zero, so 3.7 becomes 3 and -1.5 becomes -1.
				x = ( int )( pos.x );
				y = ( int )( pos.y );
				this.rotation = rotation;
			}

			public Vector2 pos { get { return new Vector2( x, y ); } }

			public void Bind( Buildings buildings )
			{
				boundBuilding = building.GetValue( buildings );
			}
		}
		
		[SerializableField("coin", "消費したコイン")] protected int coin;

		[SerializableField("updates", "更新する建物")] protected List<Entry> m_updates;

		public BuildingUpdateAction()
		{

		}


		public BuildingUpdateAction( IEnumerable<Entry> updates, PriceModel price )
		{
			m_updates = updates.ToList();
			coin = (int)price.coin;
		}
		
		public override bool PrepareImpl( UserModel context )
		{
			if ( IsManageable( context ) )
			{
				context.coin -= coin;
			}
			
			return base.PrepareImpl( context );
		}
		
		public override bool ExecuteImpl( UserModel user )
		{
			// Each entry is bound and stored before Modify applies them. The loop below then
			// compares every building's last area with its current one and reports moved buildings
			// to missions.
			m_updates.ForEach( x => x.Bind( user.buildings ) );
			m_updates.ForEach( x => x.boundBuilding.Store() );
			user.buildings.Modify( m_updates );

			foreach ( var i in m_updates )
			{
				if ( !i.boundBuilding.last.area.Equals( i.boundBuilding.GetArea() ) && user.missions != null )
				{
					user.missions.MoveBuilding( i.boundBuilding.def );
				}
			}
			

			currentSession.SetDirty();

			return true;
		}

		
		public override bool FinishImpl( UserModel context )
		{
			// On failure, buildings that still exist have their version restored. On a successful
			// remote action the version is bumped here, because the UpdateVersion call in the
			// Entry constructor runs only where the action was created.
			if ( failed )
			{
				m_updates.ForEach( x =>
				{
					var building = x.building.GetValue( context.buildings );
					if ( building != null )
					{
						building.RestoreVersion();
					}
				} );
			}
			else if ( isRemoteAction )
			{
				m_updates.ForEach( x =>
				{
					x.building.GetValue( context.buildings ).UpdateVersion();
				} );
			}
			
			return true;
		}
		
		public override IEnumerable<Event> Visualize(UserModel user)
		{
			var virtualBuildings = new List<President.Grid.Building>();
			foreach ( var target in m_updates )
			{
				var model = target.building.GetValue( user.buildings );
				var tmp   = SingletonBehaviour<President.Grid.GridFacade>.Instance.virtualBuildings.Acquire( model.def, new Vector2( target.x, target.y ), target.rotation );
				
				// Visibility stays locked while the virtual copy is shown. It is unlocked after
				// execution only for buildings that can still be found.
				model.visibilityLock.Lock();
				
				virtualBuildings.Add( tmp );
			}
			
			yield return ActionBase.Event.WaitForCompletePrepare;
			yield return ActionBase.Event.WaitForCompleteExecute;
			
			foreach ( var v in virtualBuildings )
			{
				SingletonBehaviour<President.Grid.GridFacade>.Instance.virtualBuildings.Release( v );
			}
			
			foreach ( var target in m_updates )
			{
				var model = target.building.GetValue( user.buildings );
				if(model != null)
				{
					model.visibilityLock.Unlock();
				}
			}
		}
		
	}
}
