/*
 * Tells the friend social manager that the user identified by the inherited m_userId has started
 * writing a message. The action carries no fields of its own and always succeeds.
 */
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	NotSequencial,
	PresidentAction( ActionType.Social_beginWriteMessage )]
	public class SocialBeginWriteMessage : PresidentAction
	{
		public SocialBeginWriteMessage()
		{
		}


		public override bool ExecuteImpl( UserModel context )
		{
			SingletonBehaviour< FriendSocialManager >.Instance.BeginWriteMessage( (int)m_userId );
			return true;
		}
	}
}
