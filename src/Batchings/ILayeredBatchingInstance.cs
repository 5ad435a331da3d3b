/*
 * Contract for objects that can report the LayerKey they are batched under.
 */
using UnityEngine;

namespace President.Batchings {
    public interface ILayeredBatchingInstance {
        LayerKey GetLayerKey();
    }
}
