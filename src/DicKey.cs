namespace President
{
    /// <summary>
    /// A dictionary key of the data, made once (usually in a static field) and handed to
    /// IDeserializationRoot.Push/TryPush/ContainsKey.
    /// </summary>
    public class DicKey
    {
        public readonly string key;

        public DicKey(string key)
        {
            this.key = key;
        }
    }
}
