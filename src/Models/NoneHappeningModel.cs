/*
 * Empty HappeningModel registered for HappeningTargetType.NONE.
 */
namespace President.Models
{
	[SubClass(HappeningTargetType.NONE)]
	public class NoneHappeningModel : HappeningModel
	{
	}
}
