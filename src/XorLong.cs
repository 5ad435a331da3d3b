using System;

namespace President
{
    /// <summary>
    /// Anti-cheat long: memory holds the value XORed with a random mask drawn for each new value.
    /// Converts implicitly to and from long and has no operators of its own.
    /// </summary>
    public struct XorLong : IObjSerializable, IObjDeserializable
    {
        // A default XorLong has mask 0 and masked 0, so it reads 0.
        long m_mask;
        long m_masked;

        public XorLong(long value)
        {
            m_mask = Random.Shared.NextInt64(long.MinValue, long.MaxValue);
            m_masked = value ^ m_mask;
        }

        public long value { get { return m_masked ^ m_mask; } }

        public static implicit operator long(XorLong x) { return x.value; }
        public static implicit operator XorLong(long value) { return new XorLong(value); }

        object IObjSerializable.Serialize(SerializationContext ctx) { return value; }

        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            this = new XorLong(o.longValue);
        }

        // Equal values are equal whatever their masks.
        public override bool Equals(object obj) { return obj is XorLong && ((XorLong)obj).value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }
}
