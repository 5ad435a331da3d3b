/*
 * Declares an empty marker attribute; only its presence can be checked.
 */
using System;

namespace President.Networking
{
    public class UseDefaultKeyAttribute : Attribute
    {
    }
}
