using System;

namespace President
{
    /// <summary>
    /// Marks a class as the subclass chosen when the data's type field holds <c>label</c>
    /// (an enum value of the SuperClass's targetEnum). SubClassTable reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SubClassAttribute : Attribute
    {
        public object label;

        public SubClassAttribute(object label)
        {
            this.label = label;
        }
    }
}
