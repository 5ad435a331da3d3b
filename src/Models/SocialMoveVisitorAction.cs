/*
 * Moves a friend's visitor to a building. The action carries the target building's hash and the
 * user id of the visitor's owner, both exposed read-only. Execution looks up the visitor in the
 * friend social manager and the building in the current session's buildings.
 */
using President.Models;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( true ),
	PresidentAction( ActionType.Social_move ),
	NotSequencial]
	public class SocialMoveVisitorAction : PresidentAction
	{
		[SerializableField( "hash", "移動目標の建物のhash" )]
		string m_buildingHash;
		[SerializableField( "visitorId", "動いたVisitorの所有者のUserId" )]
		int m_visitorId;

		public SocialMoveVisitorAction()
		{
		}

		public SocialMoveVisitorAction( int visitorId, BuildingModel target )
		{
			// The target must be non-null, because only its hash is read and kept.
			m_buildingHash = target.hash;
			m_visitorId = visitorId;
		}

		public string buildingHash {
			get {
				return this.m_buildingHash;
			}
		}

		public int visitorId {
			get {
				return this.m_visitorId;
			}
		}

		public override bool ExecuteImpl( UserModel context )
		{
			var ofVisitor = SingletonBehaviour< FriendSocialManager >.Instance.GetVisitor( this.visitorId );

			var buildingModel = Session.current.buildings.GetByHash( this.buildingHash );

			// If either the visitor or the building is not found, nothing moves but the action
			// still succeeds; for example, a hash that is not among the session's buildings leaves
			// the visitor where it is.
			if( buildingModel != null && ofVisitor != null ) {
				ofVisitor.MoveTo( buildingModel );
			}

			return true;
		}
	}
}
