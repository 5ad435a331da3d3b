/*
 * Holds the gacha master list sent under the key gachaMasterList, exposed read-only as gachas;
 * GachaDrawModel can carry one after a draw.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public class GachaListModel
    {
        [SerializableField("gachaMasterList") ]
        protected List<GachaModel> m_gachas;

        public GachaListModel()
        {
        }

        public List<GachaModel> gachas { 
            get
            {
                return m_gachas;
            }
        }
    }
}
