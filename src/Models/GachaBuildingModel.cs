/*
 * Wraps the optional BuildingModel a gacha response may include; Building returns whatever the
 * field holds.
 */
namespace President.Models 
{
    public class GachaBuildingModel
    {
        [SerializableField("building") ]
        [Optional]
        protected BuildingModel m_building;

        public GachaBuildingModel()
        {
        }

        // accessor
        public BuildingModel Building { 
            get
            {
                return m_building;
            }
        }
    }
}
