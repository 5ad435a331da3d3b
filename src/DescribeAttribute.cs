using System;

namespace President
{
    /// <summary>
    /// A human-readable description of a class, for tools that list the data classes.
    /// </summary>
    public class DescribeAttribute : Attribute
    {
        public string description;

        public DescribeAttribute(string description)
        {
            this.description = description;
        }
    }
}
