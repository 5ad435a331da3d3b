/*
 * Adds shop options to the event model: whether to show the event shop, optional front and back
 * images, and the store category group ids to show, which start as an empty list.
 */
using President.Networking;
using System.Collections.Generic;

namespace President.Models {
    [SubClass(EventType.SHOP)]
    public class ShopEventModel : EventModel {

        [Optional, SerializableField("showEventShop")]
        protected bool m_showEventShop;
        public bool showEventShop { get { return this.m_showEventShop; } }

        [Optional, SerializableField("frontImage")]
        protected TranslateModel m_frontImage;
        [Optional, SerializableField("backImage")]
        protected TranslateModel m_backImage;
        [SerializableField("showStoreCategoryGroupId"), Optional]
        protected List<int> m_showEventCategory = new List<int>();

        public List<int> showEventCategory {
            get { return m_showEventCategory;  }
        }

        /// <summary>
        /// An empty or missing image name yields null instead of a sprite, so callers must check
        /// for null. The TranslateModel converts to string for the empty check; backImage works the
        /// same way.
        /// </summary>
        public SpriteRepresentation frontImage { get { return !string.IsNullOrEmpty(m_frontImage) ? SpriteRepresentation.Common(m_frontImage) : null; } }
        public SpriteRepresentation backImage { get { return !string.IsNullOrEmpty(m_backImage) ? SpriteRepresentation.Common(m_backImage) : null; } }
    }

}
