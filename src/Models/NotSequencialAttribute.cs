/*
 * Marker attribute with no data, placed on action classes such as HuntMissTapAction.
 */
using System;

namespace President.Models
{
    public class NotSequencialAttribute : Attribute
    {
        public NotSequencialAttribute() { }
    }
}
