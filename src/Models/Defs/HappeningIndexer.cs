/*
 * Index of happening-related entries by happening id, in which id 0 stands for no happening, both
 * when filing and when looking up.
 */
using System.Collections.Generic;
namespace President.Models.Defs {
  public class HappeningIndexer : BuildingIndexerBase<IBelongsToHappening> {

    /// <summary>
    /// Entries with no happening are filed under id 0.
    /// </summary>
    override protected int RetrieveId(IBelongsToHappening o) {
      if (o.happeningDef == null) {
        return 0;
      }
      return o.happeningDef.id;
    }

    public IEnumerable<T> Get<T>(HappeningDef happening)
        where T : IBelongsToHappening {
      // A null happening looks up id 0, the bucket of entries filed without a happening.
      return Get<T>(happening != null ? happening.id : 0);
    }
  }
}
