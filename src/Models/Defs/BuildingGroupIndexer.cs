/*
 * Keeps one building group def per building id as defs are added or removed; GetGroup returns null
 * for buildings that have no group.
 */
using System.Collections.Generic;

namespace President.Models.Defs {
  public class BuildingGroupIndexer : Indexer<BuildingGroupDef> {

    Dictionary<int, BuildingGroupDef> m_dictionary
        = new Dictionary<int, BuildingGroupDef>();

    override public void OnAddElement(BuildingGroupDef o) {
      // A second group for the same building id replaces the first.
      m_dictionary[o.building.id] = o;
    }

    override public void OnRemoveElement(BuildingGroupDef o) {
      m_dictionary.Remove(o.building.id);
    }

    public BuildingGroupDef GetGroup(IHasBuildingDef building) {
      BuildingGroupDef group = null;
      m_dictionary.TryGetValue(building.def.id, out group);
      return group;
    }
  }
}
