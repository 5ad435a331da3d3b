/*
 * Describes an event store: announcement and title images, an announcement URL, and a list of
 * goods. Each good names a store building, a quantity and an opening condition text. Image names
 * arrive as TranslateModel values and become common sprites when read; the condition text is
 * returned as a string.
 */
using President.Networking;
using President.Models.Defs;
using System.Collections.Generic;

namespace President.Models
{
    public class EventStoreModel
    {
        [SerializableField("announcementImageName")]
        protected TranslateModel m_announcementImage;
        /// <summary>
        /// Builds a new common sprite from the image name on every read.
        /// </summary>
        public SpriteRepresentation announcementImage {
            get {
                return SpriteRepresentation.Common(m_announcementImage);
            }
        }

        [SerializableField("announcementUrl")]
        protected string m_announcementUrl;
        public string announcementUrl {
            get {
                return m_announcementUrl;
            }
        }

        [SerializableField("titleImageName")]
        protected TranslateModel m_titleImageName;
        public SpriteRepresentation titleImage {
            get {
                return SpriteRepresentation.Common(m_titleImageName);
            }
        }

        /// <summary>
        /// The field and the property are both public and give the same list.
        /// </summary>
        [SerializableField("goods")]
        public List<EventStoreItemModel> m_storeItems;
        public List<EventStoreItemModel> storeItems {
            get {
                return m_storeItems;
            }
        }

    }

    public class EventStoreItemModel
    {
        [SerializableField("storeBuildingId")]
        public Def<StoreBuildingDef>.Ref m_storeDef;
        public StoreBuildingDef storeDef
        {
            get
            {
                // Resolves the store building reference on each read.
                return m_storeDef.Value;
            }
        }

        [SerializableField("quantity")]
        public int m_quantity;
        public int quantity
        {
            get
            {
                return m_quantity;
            }
        }

        [SerializableField("openConditionText")]
        public TranslateModel m_openConditionText;
        public string openConditionText
        {
            get
            {
                // Relies on TranslateModel converting to string.
                return m_openConditionText;
            }
        }
        
        }
}
