/*
 * Describes one gacha as received: ID, display category, name, description, gold cost, buildings
 * per draw, images, time window, item sets, drum images and IDs of buildings already obtained.
 * Items are gathered from every set through gachaItems rather than read from a flat list. Equals
 * treats two gachas as the same when ID, gold cost and their set IDs, in order, match, ignoring
 * names, images, times and item contents.
 */
namespace President.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class GachaModel : IEquatable<GachaModel>
    {
        [SerializableField("id", "ガチャのID") ]
        protected XorInt m_id;

        [TemporaryOptional]
        [SerializableField("storeCategoryGroupId", "表示カテゴリ")]
        protected XorInt m_categoryGroupId = 13;

        public int categoryGroupId { 
            get
            {
                return m_categoryGroupId;
            }
        }

        [SerializableField("name", "名前") ]
        protected TranslateModel m_gachaName;

        [SerializableField("description", "説明") ]
        protected TranslateModel m_description;

        [SerializableField("needGold", "ガチャに必要なゴールド") ]
        protected XorInt m_needGold;

        [SerializableField("num", "ガチャで得られる建物数：ｎ連ガチャ") ]
        protected XorInt m_num;            

        [SerializableField("execButtonImg", "バナー用画像") ]
        protected TranslateModel m_buttonImg;                

        [SerializableField("bannerImg", "バナー用画像") ]
        protected TranslateModel m_bannerImg;      

        [SerializableField("startDateTime", "開始日時") ]
        protected DateTime m_startDateTime;

        [SerializableField("endDateTime", "終了日時") ]
        protected DateTime m_endDateTime;

        [SerializableField("gachaItems", "中身") ]
        [Obsolete]
        [TemporaryOptional]
        protected List<GachaItemModel> m_gachaItems;

        public bool wasReset = false;

        [SerializableField("gachaItemSets", "ガチャセット") ]
        [TemporaryOptional]
        protected List<GachaItemSetModel> m_gachaSets;     

        [SerializableField("gachaAds", "ドラムに貼り付ける画像") ]
        protected List<GachaAdModel> m_gachaAds;

        [SerializableField("alreadyGotBuildingIds", "獲得済のBuildingIdリスト") ]
        protected List<int> m_alreadyGotBuildingIds;

        public GachaModel()
        {
        }

        public int id { 
            get
            {
                return m_id;
            }

            // The only settable property, so a caller can change the ID this object reports while
            // the other fields stay as deserialized.
            set
            {
                m_id = value;
            }
        }

        public string gachaName { 
            get
            {
                return m_gachaName;
            }
        }

        public string description { 
            get
            {
                return m_description;
            }
        }

        public int needGold { 
            get
            {
                return m_needGold;
            }
        }

        public int num { 
            get
            {
                return m_num;
            }
        }        

        public string buttonImg { 
            get
            {
                return m_buttonImg;
            }
        }        

        public string bannerImg { 
            get
            {
                return m_bannerImg;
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

        public IEnumerable<GachaItemModel> gachaItems { 
            get
            {
                // Flattens the item lists of all sets in set order, lazily; gachaSets must be
                // non-null when this is read, because SelectMany rejects a null source.
                return gachaSets.SelectMany(set => set.items);
            }
        }

        public List<GachaItemSetModel> gachaSets { 
            get
            {
                return m_gachaSets;
            }
        }

        public List<GachaAdModel> gachaAds { 
            get
            {
                return m_gachaAds;
            }
        }            

        public List<int> alreadyGotBuildingIds { 
            get
            {
                return m_alreadyGotBuildingIds;
            }
        }            

        // Functions
        public bool Equals(GachaModel other) {     
            // When either side has no set list, the lists compare by reference, so this is true
            // only when both are null and ID and gold cost match.
            if (gachaSets == null || other.gachaSets == null) {
                return id == other.id && needGold == other.needGold && gachaSets == other.gachaSets;
            }
            // A differing ID, gold cost or number of sets rules out equality before any set is
            // compared.
            if (id != other.id || needGold != other.needGold || gachaSets.Count != other.gachaSets.Count) {
                return false;
            }            
            // Compares set IDs by position: sets [5, 7] against [7, 5] are unequal, and the result
            // is true only when no index differs.
            return !gachaSets.Where((t, i) => t.id != other.gachaSets[i].id).Any();
        }
    } 
}
