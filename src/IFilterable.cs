/*
 * Contract for objects that expose a Filter through a read-only property.
 */
using UnityEngine;

namespace President {
    public interface IFilterable {
        Filter filter { get; }
    }
}
