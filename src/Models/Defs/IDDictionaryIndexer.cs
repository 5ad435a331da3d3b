/*
 * Generic indexer that groups elements by an integer id into hash sets of target values, with a
 * retriever type supplying both the id and the target for each element.
 */
using System;
using System.Collections.Generic;
namespace President.Models.Defs {
  public class IDDictionaryIndexer<T, R, O> : Indexer<T>
      where R : IDRetriever<T, O>, new() {

    HashSet<O> m_empty = new HashSet<O>();
    /// <summary>
    /// Values are stored as Object and cast back to HashSet&lt;O&gt; on each access.
    /// </summary>
    Dictionary<int, Object> m_dictionary = new Dictionary<int, Object>();
    R m_retriever = new R();

    override public void OnAddElement(T o) {
      Object os;
      if (m_dictionary.TryGetValue(m_retriever.Retrieve(o), out os)) {
        (os as HashSet<O>).Add(m_retriever.RetrieveTarget(o));
      } else {
        // The first element seen for an id creates that id's set.
        os = new HashSet<O>();
        (os as HashSet<O>).Add(m_retriever.RetrieveTarget(o));
        m_dictionary[m_retriever.Retrieve(o)] = os;
      }
    }

    override public void OnRemoveElement(T o) {
      Object os;
      if (m_dictionary.TryGetValue(m_retriever.Retrieve(o), out os)) {
        (os as HashSet<O>).Remove(m_retriever.RetrieveTarget(o));
      } else {
        new KeyNotFoundException(string.Format("remove {0} not found", o));
      }
    }

    public HashSet<O> Get(int id) {
      Object os;
      if (m_dictionary.TryGetValue(id, out os)) {
        return os as HashSet<O>;
      } else {
        return m_empty;
      }
    }
  }

  public abstract class IDRetriever<T, O> {
    public abstract int Retrieve(T obj);
    public abstract O RetrieveTarget(T obj);
  }
}
