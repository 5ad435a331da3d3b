/*
 * Builds and runs a HuntUpdateAction whose target is the building the hunt reports as movable from
 * the given one.
 */
namespace President.Models
{
	static internal class HuntUpdateActionExtensions
	{
		public static HuntUpdateAction HuntUpdate( this IHasUserExecutor user, HuntingModel hunt, BuildingModel building )
		{
			return UserActionExecutions.Execute( user,
				new HuntUpdateAction( hunt, hunt.GetMovableBuilding( building ) ) );
		}
	}
}
