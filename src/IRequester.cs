/*
 * Contract for requesters whose only member is a Dispose method.
 */
using UnityEngine;

namespace President {
    public interface IRequester {
        void Dispose();
    }
}
