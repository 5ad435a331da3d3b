using System.Collections.Generic;
namespace President.Models.Defs {
  public class TargetBuildingIndexer : BuildingIndexerBase<IHaveTargetBuilding> {

    /// <summary>
    /// Groups by the target building; entries with no target are filed under id 0.
    /// </summary>
    override protected int RetrieveId(IHaveTargetBuilding o) {
      if (o.target == null) {
        return 0;
      }
      return o.target.id;
    }

    public IEnumerable<T> GetTarget<T>(BuildingDef building)
        where T : IHaveTargetBuilding {
      return Get<T>(building != null ? building.id : 0);
    }
  }
}
