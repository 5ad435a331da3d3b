/*
 * Contract for objects that fill themselves from an IDeserializationRoot within a
 * SerializationContext.
 */
using UnityEngine;

namespace President {
    public interface IObjDeserializable {
        void Deserialize(SerializationContext ctx, IDeserializationRoot o);
    }
}
