using System;

namespace President
{
    /// <summary>
    /// Anti-cheat float: memory holds the float's bits XORed with a random mask drawn for each new
    /// value. Converts implicitly to and from float and has no operators of its own.
    /// </summary>
    public struct XorFloat : IObjSerializable, IObjDeserializable
    {
        // A default XorFloat has mask 0 and masked bits 0, so it reads 0f.
        int m_mask;
        int m_masked;

        public XorFloat(float value)
        {
            m_mask = Random.Shared.Next(int.MinValue, int.MaxValue);
            m_masked = BitConverter.SingleToInt32Bits(value) ^ m_mask;
        }

        public float value { get { return BitConverter.Int32BitsToSingle(m_masked ^ m_mask); } }

        public static implicit operator float(XorFloat x) { return x.value; }
        public static implicit operator XorFloat(float value) { return new XorFloat(value); }

        object IObjSerializable.Serialize(SerializationContext ctx) { return value; }

        void IObjDeserializable.Deserialize(SerializationContext ctx, IDeserializationRoot o)
        {
            this = new XorFloat(o.floatValue);
        }

        // Equal values are equal whatever their masks.
        public override bool Equals(object obj) { return obj is XorFloat && ((XorFloat)obj).value.Equals(value); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value.ToString(); }
    }
}
