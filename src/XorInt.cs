using System;

namespace President
{
    /// <summary>
    /// Anti-cheat int: memory holds the value XORed with a random mask drawn for each new value,
    /// so the plain number never sits in memory. Converts implicitly to and from int; it has no
    /// operators of its own, so comparisons and arithmetic go through int.
    /// </summary>
    public struct XorInt : IObjSerializable, IObjDeserializable
    {
        // A default XorInt has mask 0 and masked 0, so it reads 0.
        int m_mask;
        int m_masked;

        public XorInt(int value)
        {
            m_mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            m_masked = value ^ m_mask;
        }

        // The context plays no part in the masking.
        public XorInt(int value, SerializationContext ctx) : this(value)
        {
        }

        public int value { get { return m_masked ^ m_mask; } }

        public static implicit operator int(XorInt x) { return x.value; }
        public static implicit operator XorInt(int value) { return new XorInt(value); }

        object IObjSerializable.Serialize(SerializationContext ctx) { return value; }

        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            this = new XorInt(o.intValue, ctx);
        }

        // Equal values are equal whatever their masks.
        public override bool Equals(object obj) { return obj is XorInt && ((XorInt)obj).value == value; }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }
}
