using System;

namespace President
{
    /// <summary>
    /// Marks a state class, and its subclasses, as destroyable: State.Leave destroys the component
    /// when the state is left, and StateManager.Acquire adds a new component on each entry instead
    /// of reusing the one kept from the last visit.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DestroyableStateAttribute : Attribute
    {
    }
}
