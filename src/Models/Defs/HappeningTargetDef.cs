/*
 * Serializable link between a happening and a building type it can target, indexed so that a
 * happening's target building types come back as one set.
 */
using System.Collections.Generic;
namespace President.Models.Defs {
  [ClassSerializable]
  public class HappeningTargetDef : Def<HappeningTargetDef> {

    [SerializableField("happeningId")]
    protected Def<HappeningDef>.Ref m_happening = null;

    [SerializableField("buildingTypeId")]
    protected Def<BuildingTypeDef>.Ref m_buildingType = null;

    public HappeningDef happening { get { return m_happening.Value; } }
    public BuildingTypeDef buildingType { get { return m_buildingType.Value; } }

    public static HashSet<BuildingTypeDef> Get(HappeningDef happening) {
      // Returns the indexer's own set for this happening, or a shared empty set when the happening
      // has no targets; duplicate building types appear only once.
      return Indexer<HappeningTargetIndexer>().Get(happening.id);
    }
  }

  public class HappeningTargetIndexer
      : IDDictionaryIndexer<HappeningTargetDef,
                            HappeningTargetIndexer.Retriever,
                            BuildingTypeDef> {
    public class Retriever : IDRetriever<HappeningTargetDef, BuildingTypeDef> {
      public override int Retrieve(HappeningTargetDef o) {
        // Keyed by happening id.
        return o.happening.id;
      }
      public override BuildingTypeDef RetrieveTarget(HappeningTargetDef o) {
        return o.buildingType;
      }
    }
  }
}
