namespace President
{
    /// <summary>
    /// Builds an STuple, inferring its two types from the arguments.
    /// </summary>
    public static class STuple
    {
        public static STuple<T1, T2> Create<T1, T2>(T1 first, T2 second)
        {
            return new STuple<T1, T2>(first, second);
        }
    }

    /// <summary>
    /// An immutable pair, as a struct.
    /// </summary>
    public struct STuple<T1, T2>
    {
        public readonly T1 first;
        public readonly T2 second;

        public STuple(T1 first, T2 second)
        {
            this.first = first;
            this.second = second;
        }
    }
}
