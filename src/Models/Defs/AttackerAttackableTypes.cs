
/*
 * Six members: DUMMY is first at 0, followed by five building categories.
 */
namespace President.Models.Defs {
	public enum AttackerAttackableTypes {
		DUMMY,
		RESIDENTIAL,
		COMMERCIAL,
		INDUSTRIAL,
		INFRASTRUCTURE,
		HEAD_OFFICE,
	}
}
