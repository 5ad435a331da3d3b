/*
 * Sends a chat message from the session user. The message carries the sender's team only in team
 * multiplayer and team 0 otherwise. The action runs only when the executor is not exactly a
 * SinglePlayExecutor; otherwise null is returned and nothing is sent.
 */
using President.Models;
using President.Networking;
using UnityEngine;

namespace President.Models
{
	static internal class SocialSendMessageActionExtensions
	{
		public static SocialSendMessageAction SendMessageToFriend( this UserModel user, string message, bool finish = false )
		{
			int teamId = Session.current.isTeamMulti ? user.GetTeamId() : 0;
			var action = new SocialSendMessageAction( teamId, Session.current.user.id, message, finish );
			// This is an exact type comparison, so an executor whose type derives from
			// SinglePlayExecutor would still execute the action.
			if( user.executor.GetType() != typeof( SinglePlayExecutor ) ) {
				return UserActionExecutions.Execute( user, action );
			}
			return null;
		}
	}
}
