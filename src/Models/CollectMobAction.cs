/*
 * Collects the rewards of a mob message. The constructor copies the message id, which is the only
 * serialized field, and its reward list. Preparation grants one development point. Execution hands
 * the rewards to the user and marks the sender model dirty.
 */
using System.Collections.Generic;
using President.Models;
using President.Models.Defs;
using President.Grid;
using President.Networking;

namespace President.Models
{
	[PresidentAction( ActionType.MobMessage_reward )]
	public class CollectMobAction : PresidentAction
	{
		[SerializableField( "mobMessageId" )]
		protected int id;
		/// <summary>
		/// This field is not serialized, so only an instance built from a MobMessageModel carries
		/// rewards; the parameterless constructor leaves it null.
		/// </summary>
		private List< Reward > rewards;

		public CollectMobAction()
		{
		}

		public CollectMobAction( MobMessageModel model )
		{
			this.id = model.id;
			this.rewards = model.rewards;
		}

		public override bool PrepareImpl( UserModel user )
		{
			GainDevelopmentPoint( user, 1 );
			return true;
		}

		public override bool ExecuteImpl( UserModel user )
		{
			user.GetRewards( rewards );
			this.self.SetDirty();
			return true;
		}
	}
}
