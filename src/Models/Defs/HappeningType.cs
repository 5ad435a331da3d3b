
/*
 * NONE is 0, so a default-initialised value means no happening.
 */
namespace President.Models.Defs {
	public enum HappeningType {
		NONE,
		FIRE,
		DISEASE,
		CRIME,
		ANTI_DISEASE,
		MONSTER,
		DISRUPTION,
		GRAFFITI,
	}
}
