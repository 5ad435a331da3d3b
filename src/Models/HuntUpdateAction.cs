/*
 * Moves a hunt to another building. The action carries the hunt id and the next building's
 * reference; execution resolves both against the current session and passes them to UpdateHunt.
 * The hunt lookup matches only the session's current hunt by id, and otherwise passes null.
 */
using System;
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[NotNeedSenderObject,
	PresidentAction( ActionType.Hunt_update ),
	NotSequencial,
	FriendSocialActionAttibute( false ),
	Version( 3 )]
	public class HuntUpdateAction : PresidentAction
	{
		[SerializableField( "userHuntId" )]
		XorInt m_id;
		[SerializableField( "hash"), OverwriteField]
		CollectionManager< BuildingModel >.Ref m_building;

		public HuntUpdateAction() {}
		public HuntUpdateAction( HuntingModel hunt, BuildingModel next )
		{
			m_id = (XorInt)hunt.id;

			// A null next building becomes a reference with an empty hash, and execution resolves
			// that reference as it stands.
			if( next != null ) {
				m_building = next.Reference();
			} else {
				m_building = new CollectionManager< BuildingModel >.Ref( String.Empty );
			}
		}

		public HuntingModel GetHuntingModel()
		{
			if( this.currentSession.hunt != null && this.currentSession.hunt.id == (int)m_id ) {
				return this.currentSession.hunt;
			}
			return null;
		}

		public override bool ExecuteImpl( UserModel context )
		{
			var building = m_building.GetValue( currentSession.buildings );
			this.currentSession.UpdateHunt( GetHuntingModel(), building );
			return true;
		}
	}
}
