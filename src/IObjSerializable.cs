/*
 * Contract for objects that turn themselves into a plain object using a SerializationContext.
 */
using UnityEngine;

namespace President {
    public interface IObjSerializable {
        object Serialize(SerializationContext ctx);
    }
}
