/*
 * Two members: NONE at 0 is the default and BUILDING is 1.
 */
namespace President.Models
{
	public enum SkillTargetType
	{
		NONE,
		BUILDING,
	}
}
