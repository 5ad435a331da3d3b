
/*
 * Three ordered sizes from SMALL at 0 to LARGE at 2, so SMALL is the default.
 */
namespace President.Models.Defs {
	public enum HappeningSize {
		SMALL,
		MEDIUM,
		LARGE,
	}
}
