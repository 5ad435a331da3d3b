/*
 * Describes one entry a gacha can yield: the gacha and building IDs, how many come per set,
 * rarity, rate, max rate and a display order. Values are held as XorInt and converted to int on
 * each read, and building resolves the ID to its BuildingDef through BuildingDef.Get on every
 * access. Only rate can be changed after deserialization.
 */
namespace President.Models
{
    using President.Models.Defs;

    public class GachaItemModel
    {
        [SerializableField("gachaId", "ガチャID") ]
        protected XorInt m_gachaId;

        [SerializableField("buildingId", "建物ID") ]
        protected XorInt m_buildingId;

        [SerializableField("count", "１セット数") ]
        protected XorInt m_count;

        [SerializableField("rarityType", "レアリティ") ]
        protected XorInt m_rarityType;

        [SerializableField("rate", "確率（あるいは、ボールの数") ]
        protected XorInt m_rate;

        [SerializableField("maxRate", "max確率（あるいは、ボールの数") ]
        protected XorInt m_maxRate;

        [SerializableField("featuredOrder", "右側表示に使用する順番") ]
        [TemporaryOptional]
        protected XorInt m_featuredOrder;
        
        public GachaItemModel()
        {
        }

        // accessor
        public int gachaId { 
            get
            {
                return m_gachaId;
            }
        }

        public int buildingId { 
            get
            {
                return m_buildingId;
            }
        }

        public BuildingDef building { 
            get
            {
                // Looks the definition up on each access rather than caching it, so the result is
                // whatever BuildingDef.Get returns for this ID at that moment.
                return BuildingDef.Get(m_buildingId);
            }
        }

        public int count { 
            get
            {
                return m_count;
            }
        }

        public int rarityType { 
            get
            {
                return m_rarityType;
            }
        }                

        public int rate { 
            get
            {
                return m_rate;
            }

            // The only setter here, so rate can be adjusted in place while maxRate stays as
            // received.
            set
            {
                m_rate = value;
            }
        }                    

        public int maxRate { 
            get
            {
                return m_maxRate;
            }
        }       

        public int featuredOrder { 
            get
            {
                return m_featuredOrder;
            }
        }  
    }
}
