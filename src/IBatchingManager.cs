/*
 * Contract for adding, removing and replacing the BatchingInstance objects a batching manager
 * holds.
 */
using UnityEngine;

namespace President {
namespace Batchings {
public interface IBatchingManager {
    void Add(BatchingInstance instance);
    void Remove(BatchingInstance instance);
    void Replace(BatchingInstance instance);
    }
}
}
