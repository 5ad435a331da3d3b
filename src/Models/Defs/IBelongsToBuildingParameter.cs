/*
 * Exposes the read-only BuildingParameterDef associated with an implementing object.
 */
namespace President.Models.Defs {
	public interface IBelongsToBuildingParameter {
		BuildingParameterDef buildingParam {get;}
	}
}
