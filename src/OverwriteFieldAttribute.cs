using System;

namespace President
{
    /// <summary>
    /// Marks an action field whose value is taken from the server's copy of the action.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OverwriteFieldAttribute : Attribute
    {
    }
}
