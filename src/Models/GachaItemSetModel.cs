/*
 * Describes one set of items within a gacha: its ID, localized name, file name and description,
 * the item list, and its start and end times. The TranslateModel fields are converted to strings
 * on each read, and the serialized keys startAt and endAt map to startDateTime and endDateTime.
 * GachaModel joins the item lists of all its sets into one sequence.
 */
namespace President.Models
{
    using System;
    using System.Collections.Generic;

    public class GachaItemSetModel
    {
        [SerializableField("name") ]
        protected TranslateModel m_name;

        [SerializableField("id") ]
        protected int m_id;

        [SerializableField("fileName") ]
        protected TranslateModel m_fileName;  

        [SerializableField("description") ]
        protected TranslateModel m_description;      

        [SerializableField("items") ]
        protected List<GachaItemModel> m_items;

        [SerializableField("startAt", "開始日時") ]
        protected DateTime m_startDateTime;

        [SerializableField("endAt", "終了日時") ]
        protected DateTime m_endDateTime;

        public GachaItemSetModel()
        {
        }          

        public string name { 
            get
            {
                return m_name;
            }
        }

        public int id { 
            get
            {
                return m_id;
            }
        } 

        /// <summary>
        /// Exposed as filename in lower case, although the serialized key and the field use
        /// fileName.
        /// </summary>
        public string filename { 
            get
            {
                return m_fileName;
            }
        } 

        public string description { 
            get
            {
                return m_description;
            }
        } 

        public List<GachaItemModel> items { 
            get
            {
                return m_items;
            }
        }    

        public DateTime startDateTime { 
            get
            {
                return m_startDateTime;
            }
        }

        public DateTime endDateTime { 
            get
            {
                return m_endDateTime;
            }
        }
    }
}
