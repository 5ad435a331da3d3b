/*
 * Counterpart of the begin-writing action: execution tells the friend social manager that the user
 * identified by the inherited m_userId has stopped writing a message.
 */
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[FriendSocialActionAttibute( false ),
	NotSequencial,
	PresidentAction( ActionType.Social_endWriteMessage )]
	public class SocialEndWriteMessage : PresidentAction
	{
		public SocialEndWriteMessage()
		{
		}


		public override bool ExecuteImpl( UserModel context )
		{
			SingletonBehaviour< FriendSocialManager >.Instance.EndWriteMessage( (int)m_userId );
			return true;
		}
	}
}
