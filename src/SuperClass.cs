namespace President
{
    /// <summary>
    /// Holds the kind enum under the short name SuperClass.Type; its values match
    /// SuperClassAttribute.Type. Not an attribute, so [SuperClass] still means SuperClassAttribute.
    /// </summary>
    public static class SuperClass
    {
        public enum Type
        {
            STRING = (int)SuperClassAttribute.Type.STRING,
            INT = (int)SuperClassAttribute.Type.INT,
        }
    }
}
