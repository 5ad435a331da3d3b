/*
 * Action announcing that a visitor tapped a mob and received rewards. ExecuteImpl acts only when
 * the executing user is neither manageable nor the session's own user. It then finds the visitor
 * whose model id matches that user and replays the tap by mob type.
 */
using System.Collections.Generic;
using System.Linq;
using President.Grid;
using President.Models.Defs;

namespace President.Models
{
	[PresidentAction(ActionType.Social_mobRewardNotify)]
	[FriendSocialActionAttibute(false)]
	public class SocialMobRewardNotifyAction : PresidentAction
	{
		[SerializableField("mobId")]
		protected Def<MobDef>.Ref m_def;
		
		[SerializableField("rewards")]
		List<Reward> m_rewards;

		public SocialMobRewardNotifyAction()
		{
		}
		
		public SocialMobRewardNotifyAction(MobDef def, List<Reward> rewards)
		{
			m_def = def.Reference;
			m_rewards = rewards;
		}
		
		
		public override bool ExecuteImpl(UserModel user) 
		{
			// Both conditions must hold, so the session's own taps and those from manageable users
			// leave visitors untouched.
			if (!IsManageable(user) && !currentSession.self.IsSameUser(user))
			{
				var mob = currentSession.visitors.Where(x => x.model.id == user.id).FirstOrDefault();
				if (mob != null)
				{
					// Animals and fish need an item to show; garbage needs only the mob
					// definition. Any other type does nothing.
					if (m_def.Value.type == MobType.ANIMAL || m_def.Value.type == MobType.FISH)
					{
						// Only the first ItemReward is used; if the list has none, no tap is
						// shown.
						ItemReward r = m_rewards.OfType<ItemReward>().FirstOrDefault();
						if (r != null)
							mob.VisitorTapAnimal(r.item);
					}
					else if (m_def.Value.type == MobType.GARBAGE)
					{
						mob.VisitorTapGarbage(m_def.Value);
					}
				}
			}
			
			return true;
		}	
	}

	public static class SocialMobRewardNotifyActionExtensions
	{
		public static SocialMobRewardNotifyAction SocialMobTapNotify(
			this UserModel user, MobDef def, List<Reward> rewards)
		{
			var action = new SocialMobRewardNotifyAction(def, rewards);
			return user.Execute(action);
		}
	}
}
