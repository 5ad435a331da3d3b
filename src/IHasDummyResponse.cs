/*
 * Contract for objects that return a dummy response typed as object.
 */
using UnityEngine;

namespace President {
    public interface IHasDummyResponse {
        object GetDummyResponse();
    }
}
