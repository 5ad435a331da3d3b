using System;

namespace President
{
    /// <summary>
    /// Marks a state class as destroyable. A marker only: no code reads it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DestroyableStateAttribute : Attribute
    {
    }
}
