/*
 * Extends IBelongsToBuilding, so implementers expose both building and a second BuildingDef,
 * target.
 */
namespace President.Models.Defs {
	public interface IHaveTargetBuilding : IBelongsToBuilding {
		BuildingDef target {get;}
	}
}
