/*
 * Action that starts a moving happening's attack on a building. ExecuteImpl starts the attack at
 * the action time only when the happening exists and is not already attacking.
 */
using President.Models;

namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableDestroyStart, "怪獣破壊開始")]
	[MultiPlayAction(false)]
	public class MoveHappeningDestroyStartAction : BuildingAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;

		public MoveHappeningDestroyStartAction()
		{
		}
		
		public MoveHappeningDestroyStartAction(HappeningModel happening, BuildingModel building)
			: base(building)
		{
			m_userHappeningId = happening.userHappeningId;
		}

		public override bool ExecuteImpl(UserModel user)
		{
			// A missing happening is not a failure: nothing changes and true is returned.
			if (Session.current.happenings.moveHappenings.ContainsKey(m_userHappeningId))
			{
				var moveHappening = Session.current.happenings.moveHappenings[m_userHappeningId];
				// An attack already in progress makes the action fail, so a second start cannot
				// replace it.
				if (moveHappening.isAttack)
				{
					return false;
				}
				var building = GetValue(user.buildings);
				moveHappening.Attack(building, time);
			}
			return true;
		}
	}
	
	public static class MoveHappeningDestroyStartActionExtensions
	{
		public static MoveHappeningDestroyStartAction MonsterDestroyStart(
			this IHasUserExecutor user, HappeningModel happening, BuildingModel building)
		{
			var action = new MoveHappeningDestroyStartAction(happening, building);
			return user.Execute(action);
		}
	}
}
