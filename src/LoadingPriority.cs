namespace President {
    /// <summary>
    /// Lower number means higher priority. END = 5 sits after every real level.
    /// </summary>
    public enum LoadingPriority {
		IMMEDIATE = 0,
        VERY_HIGH = 1,
        HIGH = 2,
        MIDDLE = 3,
        LOW = 4,
        END = 5,
        // Names for the first and the last real level.
        HIGHEST = IMMEDIATE,
        LOWEST = LOW,
    }
}
