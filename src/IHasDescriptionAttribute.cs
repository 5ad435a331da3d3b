/*
 * Contract for objects that supply one read-only description string.
 */
using UnityEngine;

namespace President {
    public interface IHasDescriptionAttribute {
        string description { get; }
    }
}
