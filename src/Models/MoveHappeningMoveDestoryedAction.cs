/*
 * Action recording that a moving happening passed over a building. The constructor generates an
 * ability hash. ExecuteImpl checks that the happening exists, resolves the building from the
 * executing user's buildings, and calls Pass with both. No PrepareImpl is overridden here, so this
 * action does not lock the happening.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableMoveDestroyed, "怪獣移動破壊")]
	[MultiPlayAction(false)]
	public class MoveHappeningMoveDestoryedAction : BuildingAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;

		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public MoveHappeningMoveDestoryedAction()
		{
		}
		
		public MoveHappeningMoveDestoryedAction(HappeningModel happening, BuildingModel building)
			: base(building)
		{
			m_userHappeningId = happening.userHappeningId;
			// The hash is fixed at construction and serialized with the action.
			m_abilityHash = HashGenerator.defaultGenerator.Generate();
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			// An unknown id returns false before the building is resolved.
			if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId))
			{
				return false;
			}
			var moveHappening = currentSession.happenings.moveHappenings[m_userHappeningId];
			var building = GetValue(user.buildings);
			moveHappening.Pass(building, m_abilityHash);
			currentSession.SetDirty();
			return true;
		}
	}
	
	public static class MoveHappeningMoveDestoryedActionExtensions
	{
		public static MoveHappeningMoveDestoryedAction MonsterMoveDestroyed(
			this IHasUserExecutor user, HappeningModel happening, BuildingModel building)
		{
			var action = new MoveHappeningMoveDestoryedAction(happening, building);
			return user.Execute(action);
		}
	}
}
