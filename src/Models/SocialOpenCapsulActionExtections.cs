/*
 * Builds a SocialOpenCapsulAction from the visitor model's id and executes it for this user.
 */
using President.Models;
using President.Grid;

namespace President.Models
{
	static internal class SocialOpenCapsulActionExtections
	{
		public static SocialOpenCapsulAction OpenCapsule( this IHasUserExecutor user, VisitorModel model )
		{
			var action = new SocialOpenCapsulAction( model.id );

			return UserActionExecutions.Execute( user, action );
		}
	}
}
