namespace President
{
    /// <summary>
    /// Builds a CTuple, inferring its two types from the arguments.
    /// </summary>
    public static class CTuple
    {
        public static CTuple<T1, T2> Create<T1, T2>(T1 first, T2 second)
        {
            return new CTuple<T1, T2>(first, second);
        }
    }

    /// <summary>
    /// An immutable pair, as a class.
    /// </summary>
    public class CTuple<T1, T2>
    {
        public readonly T1 first;
        public readonly T2 second;

        public CTuple(T1 first, T2 second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
