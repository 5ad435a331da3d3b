/*
 * Declares the same Deserialize signature as IObjDeserializable, but as a separate contract.
 */
using UnityEngine;
namespace President {
    public interface IStaticSerializable {
        void Deserialize(SerializationContext ctx, IDeserializationRoot o);
    }
}
