/*
 * Provides the delivery extension, which turns a mission and a delivery item into a
 * DeliveryMissionAction keyed by the item's own id and executes it for the user.
 */
using President.Models;
using President.Models.Defs;

namespace President.Models
{
	static internal class DeliveryMissionActionExtensions
	{
		public static DeliveryMissionAction delivery( this IHasUserExecutor user, MissionModel model, DeliveryItemModel item )
		{
			var action = new DeliveryMissionAction( model, item.item.id );
			return UserActionExecutions.Execute( user, action );
		}
	}
}
