/*
 * Defines a NotEmpty marker attribute whose Validate method tells apart arrays or lists, strings
 * and ints by the runtime type of the value it is given.
 */
using System.Collections;
using System.Collections.Generic;
using System;

namespace President
{
    public class NotEmptyAttribute : Attribute
    {
        public NotEmptyAttribute()
        {
        }

        public void Validate(object obj)
        {
            if (obj.GetType().IsArray || obj is IList) {
            } else if (obj is string) {
            } else if (obj.GetType() == typeof(int)) {
            }
        }
    }
}
