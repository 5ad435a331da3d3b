/*
 * Contract for objects whose Unity Color can be both read and assigned.
 */
using UnityEngine;

namespace President {
    public interface IHasColor {
        Color color { get; set; }
    }
}
