using System;

namespace President
{
    /// <summary>
    /// Marks a def class without generated code, read through its [SerializableField] members.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClassSerializableAttribute : Attribute
    {
    }
}
