/*
 * Action recording that a moving happening failed. It carries only the happening's user id and
 * overrides neither Prepare nor Execute.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableFailed, "怪獣失敗")]
	[MultiPlayAction(false)]
	public class MoveHappeningFailedAction : PresidentAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;
		
		public MoveHappeningFailedAction()
		{
		}
		
		public MoveHappeningFailedAction(HappeningModel happening)
		{
			m_userHappeningId = happening.userHappeningId;
		}
	}
	
	public static class MoveHappeningFailedActionExtensions
	{
		/// <summary>
		/// Builds the action from the happening's id and runs it through the executor.
		/// </summary>
		public static MoveHappeningFailedAction MonsterFail(
			this IHasUserExecutor user, HappeningModel happening)
		{
			var action = new MoveHappeningFailedAction(happening);
			return user.Execute(action);
		}
	}
}
