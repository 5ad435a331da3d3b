/*
 * Action recording that a moving happening was defeated. It carries only the happening's user id
 * and overrides neither Prepare nor Execute, so any effect comes from the base class.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableComplete, "怪獣討伐")]
	[MultiPlayAction(false)]
	public class MoveHappeningCompleteAction : PresidentAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;

		
		public MoveHappeningCompleteAction()
		{
		}
		
		public MoveHappeningCompleteAction(HappeningModel happening)
		{
			m_userHappeningId = happening.userHappeningId;
		}
	}
	
	public static class MoveHappeningCompleteActionExtensions
	{
		/// <summary>
		/// Builds the action from the happening's id and runs it through the executor.
		/// </summary>
		public static MoveHappeningCompleteAction MonsterComplete(
			this IHasUserExecutor user, HappeningModel happening)
		{
			var action = new MoveHappeningCompleteAction(happening);
			return user.Execute(action);
		}
	}
}
