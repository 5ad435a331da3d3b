/*
 * Exposes the read-only HappeningDef associated with an implementing object.
 */
namespace President.Models.Defs {
	public interface IBelongsToHappening {
		HappeningDef happeningDef {get;}
	}
}
