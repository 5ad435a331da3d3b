/*
 * Attribute holding an integer version number for action classes, such as 105 or 3.
 */
using System;

namespace President
{
    public class VersionAttribute : Attribute
    {
        public int number;

        public VersionAttribute(int version) {
            number = version;
        }
    }
}
