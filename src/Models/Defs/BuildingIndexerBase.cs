using System.Collections.Generic;
using System.Linq;
namespace President.Models.Defs {
  /// <summary>
  /// Groups the rows by an id that a subclass takes from each row, keeping load order in
  /// each group.
  /// </summary>
  public abstract class BuildingIndexerBase<T> : Indexer<T> {

    Dictionary<int, List<T>> m_dictionary = new Dictionary<int, List<T>>();

    protected abstract int RetrieveId(T o);

    override public void OnAddElement(T o) {
      List<T> list;
      if (!m_dictionary.TryGetValue(RetrieveId(o), out list)) {
        list = new List<T>();
        m_dictionary[RetrieveId(o)] = list;
      }
      list.Add(o);
    }

    override public void OnRemoveElement(T o) {
      List<T> list;
      if (m_dictionary.TryGetValue(RetrieveId(o), out list)) {
        list.Remove(o);
      }
    }

    /// <summary>
    /// The rows filed under the id, none when there are none.
    /// </summary>
    public IEnumerable<U> Get<U>(int id) where U : T {
      List<T> list;
      if (m_dictionary.TryGetValue(id, out list)) {
        return list.Cast<U>();
      }
      return Enumerable.Empty<U>();
    }
  }
}
