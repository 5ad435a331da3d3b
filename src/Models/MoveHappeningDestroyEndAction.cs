/*
 * Action that ends a moving happening's building-destruction phase. The constructor generates an
 * ability hash. PrepareImpl checks that the happening exists in the session and locks it, and
 * ExecuteImpl calls Destruction with the stored hash. Either step returns false when the id is
 * unknown.
 */
namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableDestroyEnd, "怪獣建物破壊終了")]
	[MultiPlayAction(false)]
	public class MoveHappeningDestroyEndAction : PresidentAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;
		
		[SerializableField("abilityHash")]
		protected string m_abilityHash;

		public MoveHappeningDestroyEndAction()
		{
		}
		
		public MoveHappeningDestroyEndAction(HappeningModel happening)
		{
			m_userHappeningId = happening.userHappeningId;
			// The hash is made once at construction and serialized, so execution uses this value
			// and does not generate another.
			m_abilityHash     = HashGenerator.defaultGenerator.Generate();
		}
		
		public override bool PrepareImpl(UserModel user)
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
			// Execute does its own lookup, so an absent id yields false instead of an exception
			// from the indexer.
			if (!currentSession.happenings.moveHappenings.ContainsKey(m_userHappeningId))
			{
				return false;
			}
			var moveHappening = currentSession.happenings.moveHappenings[m_userHappeningId];
			moveHappening.Destruction(m_abilityHash);
			
			return true;
		}
	}
	
	public static class MoveHappeningDestroyEndActionExtensions
	{
		public static MoveHappeningDestroyEndAction MonsterDestroyEnd(
			this IHasUserExecutor user, HappeningModel happening)
		{
			var action = new MoveHappeningDestroyEndAction(happening);
			return user.Execute(action);
		}
	}
}
