/*
 * Handles the social go-back action. When the current session is not the player's own city, it
 * asks the app state to switch to single play, and it always reports success.
 */
using System;
using President.Models;
using President.Grid;
using President.Models.Defs;
using President.Networking;

namespace President.Models.Actions.FriendSocial
{
	[NotNeedSenderObject,
	PresidentAction( ActionType.Social_goBack ),
	Version( 107 ), FriendSocialActionAttibute( false )]
	public class SocialGoBackAction : PresidentAction
	{
		public SocialGoBackAction()
		{
		}

		public override bool ExecuteImpl( UserModel context )
		{
			if( !this.currentSession.isMyCity ) {
				// The switch is queued through InvokeAfterFrame on the App.Main singleton instead
				// of being called directly during execution.
				UnityUtils.InvokeAfterFrame( SingletonBehaviour< App.Main >.Instance, () => {
					SingletonBehaviour< App.Main >.Instance.GetState().GoToSingle();
				} );
			}
			return true;
		}
	}
}
