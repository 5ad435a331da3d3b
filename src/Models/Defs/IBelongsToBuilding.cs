/*
 * Exposes the read-only BuildingDef that an implementing object belongs to.
 */
namespace President.Models.Defs {
	public interface IBelongsToBuilding {
		BuildingDef building {get;}
	}
}
