/*
 * Action that syncs a moving happening's position. The constructor snapshots the position as
 * integers. PrepareImpl checks the id and locks the happening, and ExecuteImpl moves it to the
 * stored cell at the action time and marks the session dirty.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableMoved, "怪獣位置更新")]
	[MultiPlayAction(false)]
	public class MoveHappeningMoveAction : PresidentAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;
		
		[SerializableField("x")]
		protected int m_x;
		
		[SerializableField("y")]
		protected int m_y;

		public MoveHappeningMoveAction()
		{
		}
		
		public MoveHappeningMoveAction(MoveHappeningModel happening)
		{
			m_userHappeningId = happening.userHappeningId;
			// Truncation means a position of 4.9 is sent as 4, so only whole grid coordinates are
			// kept.
			m_x = (int)happening.pos.x;
			m_y = (int)happening.pos.y;
		}
		/// <summary>
		/// Checks the id like execute does, so an unknown id fails here rather than throwing.
		/// </summary>
		public override bool PrepareImpl(UserModel context)
		{
			if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId))
			{
				return false;
			}
			var moveHappening = currentSession.happenings.moveHappenings[m_userHappeningId];
			Lock(moveHappening);
			return true;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId))
			{
				return false;
			}
			var moveHappenig = currentSession.happenings.moveHappenings[m_userHappeningId];
			// Both the action time and the coordinates are passed, so the move is recorded as of
			// when the action runs.
			moveHappenig.Move(time, m_x, m_y);
			currentSession.SetDirty();
			return true;
		}
	}
	
	public static class MoveHappeningMoveActionExtensions
	{
		public static MoveHappeningMoveAction MonsterMove(
			this IHasUserExecutor user, MoveHappeningModel happening)
		{
			var action = new MoveHappeningMoveAction(happening);
			return user.Execute(action);
		}
	}
}
