using System;

namespace President
{
    /// <summary>
    /// Marks a field or property as serialized under the key <c>name</c>. description and Comment
    /// are notes for people reading the data; Type names the def a plain id refers to.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializableFieldAttribute : Attribute
    {
        public string name;
        public string description;
        public string Comment;
        public string Type;

        public SerializableFieldAttribute()
        {
        }

        public SerializableFieldAttribute(string name, string description = null)
        {
            this.name = name;
            this.description = description;
        }
    }
}
