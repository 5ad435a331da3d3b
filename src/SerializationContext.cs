namespace President
{
    /// <summary>
    /// A token handed through every (de)serialization call; callers often pass null. It carries
    /// nothing.
    /// </summary>
    public class SerializationContext
    {
    }
}
