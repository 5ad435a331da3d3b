/*
 * Contract for objects that expose a Panels instance through a read-only property.
 */
using UnityEngine;

namespace President {
    public interface IHasPanels {
        Panels panels { get; }
    }
}
