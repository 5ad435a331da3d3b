/*
 * Factory contract whose Generate method returns an IRequester.
 */
using UnityEngine;

namespace President {
    public interface IRequesterGenerator {
        IRequester Generate();
    }
}
