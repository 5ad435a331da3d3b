/*
 * Describes a region name and an array of ApiRegionModel entries, each pairing an api string with
 * a region string, all read from serialized keys.
 */
namespace President.Models
{
    public class RegionModel
    {
        [SerializableField("region")]
        protected string m_region;

        /// <summary>
        /// A public field, unlike the other members, so callers can also replace the array itself.
        /// </summary>
        [SerializableField("apis")]
        public ApiRegionModel[] apiRegions;

        public RegionModel()
        {
        }

        public string region { get { return m_region; } }
    }

    public class ApiRegionModel
    {
        [SerializableField("api")]
        protected string m_api;

        [SerializableField("region")]
        protected string m_region;

        public ApiRegionModel()
        {
        }

        public string api { get { return m_api; } }
        public string region { get { return m_region; } }
    }
}
