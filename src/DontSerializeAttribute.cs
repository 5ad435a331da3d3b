using System;

namespace President
{
    /// <summary>
    /// Marks a [SerializableField] that is read from data but not written out.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DontSerializeAttribute : Attribute
    {
    }
}
