/*
 * Sends the next tap of a hunt, numbered currentCount + 1, for the hunt's owner. A building the
 * hunt can move to is attached only while that tap stays below maxCount.
 */
namespace President.Models
{
	static internal class HuntTapActionExtensions
	{
		public static HuntTapAction HuntTap( this IHasUserExecutor user, BuildingModel building, HuntingModel hunt, UserModel owner )
		{
			BuildingModel movableBuilding = null;
			// Example: with maxCount 5, a currentCount of 3 looks up a building because 4 < 5, but
			// a currentCount of 4 does not, so the final tap sends an empty building reference.
			if( hunt.currentCount + 1 < hunt.maxCount ) {
				movableBuilding = hunt.GetMovableBuilding( building );
			}

			return UserActionExecutions.Execute( user,
				new HuntTapAction( hunt, owner, movableBuilding, hunt.currentCount + 1 ) );
		}
	}
}
