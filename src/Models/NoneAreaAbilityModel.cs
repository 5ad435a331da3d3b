/*
 * Empty AreaAbilityModel registered for AreaAbilityType.NONE.
 */
namespace President.Models
{
	[SubClass(AreaAbilityType.NONE)]
	public class NoneAreaAbilityModel : AreaAbilityModel
	{
	}
}
