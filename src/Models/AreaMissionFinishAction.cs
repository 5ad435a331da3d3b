/*
 * Obsolete action that finishes a mini mission and records which user completed it; the extension
 * passes the executing user's own reference as that completer.
 */
using System;
using President.Models.Apis.MultiPlay;

namespace President.Models
{
	[MultiPlayAction(false)]
	[Obsolete]
	[PresidentAction (ActionType.AreaMission_complete)]
	public class FinishMiniMissionAction : SingleTargetAction<MiniMissionModel>
	{
		[SerializableField("completeUserId")]
		private Users.Ref m_completeUser;
		
		public FinishMiniMissionAction()
		{
		}
		
		public FinishMiniMissionAction(MiniMissionModel model, Users.Ref user) : base(model)
		{
			m_completeUser = user;
		}
		
		public override bool ExecuteImpl (UserModel user)
		{
			MiniMissionModel model = GetValue (user.miniMissions);
			
			user.miniMissions.Finish (model, m_completeUser);
			
			// The session's own user is marked dirty, not the user argument.
			self.SetDirty ();
			return true;
		}
	}
	
	internal static class FinishMiniMissionActionExtensions
	{
		public static FinishMiniMissionAction FinishMiniMission(
			this IHasUserExecutor user, MiniMissionModel model)
		{
			// The executor must be a UserModel; otherwise the as-cast yields null and reading
			// Reference throws.
			var action = new FinishMiniMissionAction (model, (user as UserModel).Reference);
			return user.Execute (action);
		}
	}
}
