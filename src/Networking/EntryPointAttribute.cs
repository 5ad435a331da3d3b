/*
 * Attribute carrying an API's partial URL with an optional description and default region.
 * prefixedPartialUrl gives the request path under /ajax, and regeionApiKey gives the same text
 * without the leading slash. For example, the partial URL /user/get gives /ajax/user/get and
 * ajax/user/get.
 */
using System;

namespace President.Networking
{
    public class EntryPointAttribute : Attribute, IHasDescriptionAttribute
    {
        public EntryPointAttribute(string partialUrl)
        {
            this.partialUrl = partialUrl;
        }

        /// <summary>
        /// The constructors chain, so each longer form sets everything the shorter ones do;
        /// description and defaultRegion stay null when not given.
        /// </summary>
        public EntryPointAttribute(string partialUrl, string description) : this(partialUrl)
        {
            this.description = description;
        }

        public EntryPointAttribute(string partialUrl, string description, string defaultRegion) : this(partialUrl, description)
        {
            this.defaultRegion = defaultRegion;
        }

        protected string partialUrl
        {
            get; private set;
        }

        public virtual string prefixedPartialUrl
        {
            get
            {
                return "/ajax" + partialUrl;
            }
        }

        public virtual string regeionApiKey
        {
            get
            {
                return "ajax" + partialUrl;
            }
        }

        public string description
        {
            get; private set;
        }

        public string defaultRegion
        {
            get; private set;
        }
    }
}
