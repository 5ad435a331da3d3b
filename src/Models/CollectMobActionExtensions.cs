/*
 * Adds a CollectMob extension on UserModel that builds a CollectMobAction from a mob message and
 * returns the result of running it through UserActionExecutions.
 */
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	public static class CollectMobActionExtensions
	{
		public static CollectMobAction CollectMob( this UserModel user, MobMessageModel model )
		{
			var action = new CollectMobAction( model );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
