/*
 * Contract for objects that report the FramerateController.State they want.
 */
using UnityEngine;

namespace President {
    public interface IFramerateRequester {
        FramerateController.State GetRate();
    }
}
