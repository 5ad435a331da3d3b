/*
 * Entry point attribute whose prefixed URL is the partial URL as given, without the /ajax prefix.
 */
namespace President.Networking
{
    public class DebugEntryPointAttribute : EntryPointAttribute
    {
        public DebugEntryPointAttribute(string partialUrl) : base(partialUrl)
        {
        }

        public override string prefixedPartialUrl
        {
            get
            {
                return partialUrl;
            }
        }
    }
}
