/*
 * Describes an item a building produces on request: the building parameter it belongs to, the item
 * and its level, production time, output count, material and coin cost, a sound name and
 * development points. Deserialize fills these fields from a keyed document through a push/pop
 * cursor, using the static DicKey names at the bottom of the class. The price property folds coins
 * and materials into a PriceModel. The extension class looks up a building's product items, either
 * for its current parameter or for the final building in its promotion chain.
 */
using System.Collections.Generic;
using System.Linq;

namespace President.Models.Defs
{
    /// <summary>
    /// 選択して生産を開始する資産アイテム
    /// </summary>
    [StaticSerializable]
    [Describe( "選択して生産を開始する資産アイテム" )]
    public class BuildingProductItemDef : Def<BuildingProductItemDef>, IStaticSerializable, IBelongsToBuildingParameter, IHasPrice
    {
        // ReSharper disable InconsistentNaming

        /// <summary>
        /// 建物ID
        /// </summary>
        [SerializableField( "buildingParamId", "建物ID" )]
        protected Def<BuildingParameterDef>.Ref m_building;

        /// <summary>
        /// 生産するアイテム
        /// </summary>
        [SerializableField( "itemId", "生産するアイテム" )]
        protected Def<ItemDef>.Ref m_item;

        /// <summary>
        /// アイテムのレベル
        /// </summary>
        [SerializableField( "level", "アイテムのレベル(アタッカーに使用)" )]
        [TemporaryOptional]
        protected XorInt m_level;

        /// <summary>
        /// 生産にかかる時間
        /// </summary>
        [SerializableField( "time", "生産にかかる時間" )]
        protected ScalableTimeSpan m_time;

        /// <summary>
        /// 生産される個数
        /// </summary>
        [SerializableField( "productCount", "生産される個数" )]
        protected XorInt m_count;

        /// <summary>
        /// 必要な材料
        /// </summary>
        [SerializableField( "needItems", "作成するのに必要な素材数" )]
        [Optional]
        protected List<NeedItemModel> m_needItems = new List<NeedItemModel>();

        /// <summary>
        /// 必要な通貨
        /// </summary>
        [SerializableField( "needCoins", "作成するのに必要なコイン" )]
        protected XorInt m_needCoins;

        /// <summary>
        /// 音素材の名前
        /// </summary>
        [SerializableField( "soundName" )]
        [TemporaryOptional]
        protected TranslateModel m_soundName;

        [SerializableField( "dp" )]
        [TemporaryOptional]
        protected XorInt m_developmentPoint;

        // ReSharper restore InconsistentNaming

        BuildingParameterDef IBelongsToBuildingParameter.buildingParam
        {
            get { return building; }
        }

        /// <summary>
        /// Reads each key by pushing the cursor onto it and popping back, so every Push or
        /// successful TryPush is matched by exactly one Pop before the next key is read. Required
        /// keys use Push, and optional ones use TryPush, which leaves the field unchanged when the
        /// key is absent.
        /// </summary>
        void IStaticSerializable.Deserialize( SerializationContext ctx, IDeserializationRoot dic )
        {
            var doc = dic.Push( __m_building );
            // A null document value leaves the Ref itself null rather than wrapping an id.
            m_building = doc.isNull ? null : new Def<BuildingParameterDef>.Ref( new XorInt( doc.intValue, ctx ) );
            dic.Pop();
            doc = dic.Push( __m_item );
            m_item = doc.isNull ? null : new Def<ItemDef>.Ref( new XorInt( doc.intValue, ctx ) );
            dic.Pop();

            if( dic.TryPush( __m_level ) ) {
                // After TryPush succeeds, dic itself is positioned on the pushed node, so it is
                // read directly.
                doc = dic;
                m_level = new XorInt( doc.intValue, ctx );
                dic.Pop();
            }

            doc = dic.Push(__m_time);
            m_time = (ScalableTimeSpan)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ScalableTimeSpan), doc, null);
            dic.Pop();
            doc = dic.Push( __m_count );
            m_count = new XorInt( doc.intValue, ctx );
            dic.Pop();

            // An absent needItems key keeps the empty list from the field initializer, while an
            // explicit null sets the list to null. Otherwise each element is read by index into a
            // list pre-sized to the element count.
            if( dic.TryPush( __m_needItems ) ) {
                doc = dic;
                // OBJ
                IDeserializationRoot list = doc;
                if( list.isNull ) {
                    m_needItems = null;
                }
                else {
                    int count = list.listCount;
                    m_needItems = new List<NeedItemModel>( count );
                    for( int i = 0; i < count; ++i ) {
                        list.Push( i );
                        NeedItemModel item = (NeedItemModel)ObjSerializer.DeserializeImpl( ctx, typeof( NeedItemModel ), list, null );
                        list.Pop();
                        m_needItems.Add( item );
                    }
                }
                dic.Pop();
            }

            doc = dic.Push( __m_needCoins );
            m_needCoins = new XorInt( doc.intValue, ctx );
            dic.Pop();

            if(dic.TryPush(__m_soundName)) {
                doc = dic;
                m_soundName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), doc, null);
                dic.Pop();
            }

            if( dic.TryPush( __m_developmentPoint ) ) {
                doc = dic;
                m_developmentPoint = new XorInt( doc.intValue, ctx );
                dic.Pop();
            }

            // The id is required, and the compatibility version stored under "v" is optional.
            doc = dic.Push( __m_id );
            m_id = new XorInt( doc.intValue, ctx );
            dic.Pop();

            if( dic.TryPush( __m_compatibleVersion ) ) {
                doc = dic;
                m_compatibleVersion = new XorInt( doc.intValue, ctx );
                dic.Pop();
            }
        }

        /// <summary>
        /// 対応する施設
        /// </summary>
        public BuildingParameterDef building
        {
            get
            {
                return m_building.Value;
            }
        }

        /// <summary>
        /// 生産するアイテム
        /// </summary>
        public ItemDef item
        {
            get
            {
                return m_item.Value;
            }
        }

        /// <summary>
        /// アイテムのレベル
        /// </summary>
        public int level
        {
            get
            {
                return m_level;
            }
        }

        /// <summary>
        /// 生産にかかる時間
        /// </summary>
        public ScalableTimeSpan time
        {
            get
            {
                return m_time;
            }
        }

        /// <summary>
        /// 生産される個数
        /// </summary>
        public XorInt count
        {
            // Unlike the other numeric getters, count exposes the XorInt itself rather than
            // converting it to int.
            get
            {
                return m_count;
            }
        }

        /// <summary>
        /// 必要な素材
        /// </summary>
        public List<NeedItemModel> needItems
        {
            get
            {
                return m_needItems;
            }
        }

        /// <summary>
        /// 必要となるコイン
        /// </summary>
        public int needCoins
        {
            get
            {
                return m_needCoins;
            }
        }

        /// <summary>
        /// 音素材の名前
        /// </summary>
        public string soundName
        {
            get
            {
                return m_soundName;
            }
        }

        /// <summary>
        /// 必要な開発ポイント
        /// </summary>
        public int developmentPoint
        {
            get
            {
                return m_developmentPoint;
            }
        }

        /// <summary>
        /// 生産に必要な資源
        /// </summary>
        public PriceModel price
        {
            get
            {
                // Built fresh on every read. needCoins goes in first, zero fills the second and
                // third amounts, and each material's item id is resolved to an ItemDef with its
                // count. For example, needCoins 100 and one material with id 5 and count 2 gives
                // PriceModel(100, 0, 0, [item 5 × 2]).
                IEnumerable<ItemModel> items = needItems.Select( i => new ItemModel( Def<ItemDef>.Get( i.id ), i.count ) );
                return new PriceModel( needCoins, 0, 0, items.ToList() );
            }
        }

        /// <summary>
        /// 明示的な施設経由の取得
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static IEnumerable<BuildingProductItemDef> Get( BuildingParameterDef building )
        {
            // Returns the product item defs that the BuildingParameterIndexer lists for this
            // building parameter.
            return Indexer<BuildingParameterIndexer>().Get<BuildingProductItemDef>( building );
        }

        /// <summary>
        /// Document key names read by Deserialize. They mirror the SerializableField names; for
        /// example, m_developmentPoint is stored under "dp".
        /// </summary>
        private static DicKey __m_building = new DicKey( "buildingParamId" );
        private static DicKey __m_item = new DicKey( "itemId" );
        private static DicKey __m_level = new DicKey( "level" );
        private static DicKey __m_time = new DicKey( "time" );
        private static DicKey __m_count = new DicKey( "productCount" );
        private static DicKey __m_needItems = new DicKey( "needItems" );
        private static DicKey __m_needCoins = new DicKey( "needCoins" );
        private static DicKey __m_soundName = new DicKey( "soundName" );
        private static DicKey __m_developmentPoint = new DicKey( "dp" );
        private static DicKey __m_id = new DicKey( "id" );
        private static DicKey __m_compatibleVersion = new DicKey( "v" );
    }

    /// <summary>
    /// 生産に必要な材料
    /// </summary>
    public class NeedItemModel
    {
        // ReSharper disable InconsistentNaming

        /// <summary>
        /// アイテムDefId
        /// </summary>
        [SerializableField( "itemId", "アイテムID" )]
        protected XorInt m_itemId;

        /// <summary>
        /// 必要数
        /// </summary>
        [SerializableField( "count", "必要数" )]
        protected XorInt m_count;

        // ReSharper restore InconsistentNaming

        /// <summary>
        /// 資産アイテムID
        /// </summary>
        public int id
        {
            get
            {
                // Item def id, which the price getter of BuildingProductItemDef resolves to an
                // ItemDef.
                return m_itemId;
            }
        }

        /// <summary>
        /// 必要数
        /// </summary>
        public int count
        {
            get
            {
                return m_count;
            }
        }
    }

    /// <summary>
    /// 生産対象アイテムエキステンション
    /// </summary>
    public static class BuildingProductItemExtension
    {
        /// <summary>
        /// 建築予定の資産アイテムを返す
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static IEnumerable<BuildingProductItemDef> GetProductItems( this IHasBuildingParameter building )
        {
            // Only the products of the building's current parameter.
            return BuildingProductItemDef.Get( building.buildingParam );
        }

        /// <summary>
        /// 最大までランクアップした時のアイテム
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static IEnumerable<BuildingProductItemDef> GetAllProductItems( this IHasBuildingParameter building )
        {
            // Follows the first promotion of each building to the end of the chain, then returns
            // the products of that final building's last parameter.
            var maxBuilding = BuildingPromotionDef.GetLastPromoteBuilding( building.buildingParam.building );
            return BuildingProductItemDef.Get( maxBuilding.lastParam );
        }

        /// <summary>
        /// 生産情報があるかどうか
        /// </summary>
        /// <param name="building"></param>
        /// <returns></returns>
        public static bool HasProductItem( this IHasBuildingParameter building )
        {
            // True when the current parameter has at least one product item def.
            return BuildingProductItemDef.Get( building.buildingParam ).Any();
        }

    }
}
