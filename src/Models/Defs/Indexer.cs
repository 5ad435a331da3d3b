/*
 * Non-generic indexer base whose Initialize hook does nothing by default.
 */
using System.Collections.Generic;
namespace President.Models.Defs {
  public class Indexer {
    virtual public void Initialize(List<object> list) {}
  }
}
