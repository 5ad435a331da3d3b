/*
 * Contract for objects that report their shape as a Vector2.
 */
using UnityEngine;

namespace President {
    public interface IHasShape {
        Vector2 shape { get; }
    }
}
