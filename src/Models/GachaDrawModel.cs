/*
 * Result of a gacha draw: the items drawn, the isPresent flag and, optionally, a GachaListModel of
 * gacha masters.
 */
namespace President.Models
{
    using System.Collections.Generic;

    public class GachaDrawModel
    {
        [SerializableField("buildingGachaItem") ]
        protected List<GachaItemModel> m_items;

        [SerializableField("isPresent") ]
        protected bool m_isPresent;

        /// <summary>
        /// Marked optional, so callers reading List should not assume the response included it and
        /// check it before use.
        /// </summary>
        [SerializableField("list", "次のガチャを回すのに必要なダイヤ数を見るためのリストModel") ]
        [Optional]
        protected GachaListModel m_list;

        public GachaDrawModel()
        {
        }

        public List<GachaItemModel> items { 
            get
            {
                return m_items;
            }
        }    

        public bool isPresent { 
            get
            {
                return m_isPresent;
            }
        }    

        public GachaListModel List { 
            get
            {
                return m_list;
            }
        }  
    }
}
