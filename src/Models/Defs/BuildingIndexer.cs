/*
 * Indexers that bucket defs by the id of their building or building parameter, with Get overloads
 * that take the def itself.
 */
using System.Collections.Generic;
namespace President.Models.Defs {
  public class BuildingIndexer : BuildingIndexerBase<IBelongsToBuilding> {

    override protected int RetrieveId(IBelongsToBuilding o) {
      // Entries with no building are filed under id 0.
      if (o.building == null) {
        return 0;
      }
      return o.building.id;
    }

    public IEnumerable<T> Get<T>(BuildingDef building)
        where T : IBelongsToBuilding {
      // A null building queries id 0, which returns the entries that have no building.
      return Get<T>(building != null ? building.id : 0);
    }
  }

  public class BuildingParameterIndexer
      : BuildingIndexerBase<IBelongsToBuildingParameter> {

    override protected int RetrieveId(IBelongsToBuildingParameter o) {
      if (o.buildingParam == null) {
        return 0;
      }
      return o.buildingParam.id;
    }

    public IEnumerable<T> Get<T>(BuildingParameterDef building)
        where T : IBelongsToBuildingParameter {
      return Get<T>(building != null ? building.id : 0);
    }
  }
}
