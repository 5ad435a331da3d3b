/*
 * Action recording a support attack on a moving happening. It has fields for a reduce value and an
 * attack value, but the constructor sets only the id, so actions built through the extension carry
 * 0 for both. Neither Prepare nor Execute is overridden.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableSupport, "怪獣攻撃")]
	[MultiPlayAction(false)]
	public class MoveHappeningSupportAction : PresidentAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;
		
		[SerializableField("reduceValue")]
		protected int m_reduceValue;
		
		[SerializableField("attackValue")]
		protected int m_attackValue;

		public MoveHappeningSupportAction()
		{
		}
		
		public MoveHappeningSupportAction(HappeningModel happening)
		{
			m_userHappeningId = happening.userHappeningId;
		}
		
	}
	
	public static class MoveHappeningSupportActionExtensions
	{
		public static MoveHappeningSupportAction MonsterSupport(
			this IHasUserExecutor user, HappeningModel happening)
		{
			var action = new MoveHappeningSupportAction(happening);
			return user.Execute(action);
		}
	}
}
