using System;

namespace President
{
    /// <summary>
    /// Marks the base class of a polymorphic family: the data field <c>fieldName</c> holds a value
    /// of <c>targetEnum</c>, written as its name (STRING) or its number (INT), which selects the
    /// class carrying the matching [SubClass] label.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SuperClassAttribute : Attribute
    {
        public enum Type
        {
            STRING,
            INT,
        }

        public System.Type targetEnum;
        public string fieldName;
        public Type kind;

        public SuperClassAttribute(System.Type targetEnum, string fieldName, Type kind)
        {
            this.targetEnum = targetEnum;
            this.fieldName = fieldName;
            this.kind = kind;
        }

        // Same as above, for callers that name the kind through SuperClass.Type.
        public SuperClassAttribute(System.Type targetEnum, string fieldName, SuperClass.Type kind)
            : this(targetEnum, fieldName, (Type)kind)
        {
        }
    }
}
