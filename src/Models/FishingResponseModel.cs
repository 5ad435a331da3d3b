/*
 * Wraps the single FishingModel a fishing response returns under the key "fishing", exposed
 * read-only.
 */
namespace President.Models 
{
    public class FishingResponseModel
    {
        [SerializableField("fishing") ]
        protected FishingModel m_fishing;

        public FishingResponseModel()
        {
        }    

        public FishingModel fishing{ 
            get
            {
                return m_fishing;
            }
        }    
    }
}
