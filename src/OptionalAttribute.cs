/*
 * Defines an Optional attribute with three flags, all false by default, and a TemporaryOptional
 * subclass that differs only in setting temporary to true in its constructor.
 */
using System;

namespace President
{
    public class OptionalAttribute : Attribute
    {
        public bool temporary = false;
        public bool notNull = false;
        public bool generateDefault = false;
    }

    public class TemporaryOptionalAttribute : OptionalAttribute
    {
        public TemporaryOptionalAttribute()
        {
            this.temporary = true;
        }
    }
}
