/*
 * Action that turns a reserved happening into a live moving happening. The constructor takes the
 * reservation id and the start and target coordinates from a freshly created monster status.
 * ExecuteImpl finds the reservation in the session, adds a MoveHappeningModel stamped with the
 * action time, and removes the reservation.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	[PresidentAction(ActionType.Happening_movableCreate, "怪獣生成")]
	[MultiPlayAction(false)]
	public class MoveHappeningCreateAction : PresidentAction
	{
		[SerializableField("userHappeningId")]
		protected int m_userHappeningId;
		
		[SerializableField("x")]
		protected int m_x;
		
		[SerializableField("y")]
		protected int m_y;
		
		[SerializableField("targetX")]
		protected int m_targetX;
		
		[SerializableField("targetY")]
		protected int m_targetY;
		
		[SerializableField("attackValue")]
		protected int m_attackValue;
		
		public MoveHappeningCreateAction()
		{
		}
		
		public MoveHappeningCreateAction(HappeningReservedModel reserve)
		{
			m_userHappeningId = reserve.userHappeningId;

			var status = reserve.CreateMonsterStatus();
			// The casts truncate toward zero, so 3.7 becomes 3 and -1.2 becomes -1.
			m_x = (int)status.x;
			m_y = (int)status.y;
			m_targetX = (int)status.targetX;
			m_targetY = (int)status.targetY;
		}
		
		public override bool ExecuteImpl(UserModel user)
		{
			var reserve =  Session.current.reservedHappenings.Where(x => x.userHappeningId == m_userHappeningId).FirstOrDefault();
			// With no matching reservation nothing is created, but the action still returns true.
			if(reserve!=null)
			{
				// The constructor never sets m_attackValue, so an action built through it carries
				// 0 and the status flag m_attackValue>0 is false.
				var status = new MoveHappeningModel.MoveHappeningStatus(m_x, m_y, m_targetX, m_targetY, time, m_attackValue>0);
				currentSession.happenings.Add(new MoveHappeningModel(reserve.happening, status, m_userHappeningId, m_attackValue, reserve.rewards, reserve.friendReward));
				// Removing the reservation means a second run with the same id finds none and adds
				// nothing.
				currentSession.reservedHappenings.Remove(reserve);
			}
			return true;
		}
	}
	
	public static class MoveHappeningCreateActionExtensions
	{
		public static MoveHappeningCreateAction MonsterCreate(
			this IHasUserExecutor user, HappeningReservedModel reserve)
		{
			var action = new MoveHappeningCreateAction(reserve);
			return user.Execute(action);
		}
	}
}
