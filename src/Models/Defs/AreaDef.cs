/*
 * Static definition of one map area: its translatable name and asset file name, the level required
 * to open it, the point cost, its map coordinates, and its initial and maximum size. It also holds
 * an optional icon, sound names, purchase limit groups, transportation image and growth costs.
 * Deserialize reads required keys with Push and Pop and optional ones with TryPush, so an absent
 * optional key keeps the field's initializer, or null if there is none. The properties turn the
 * stored models into strings, sprites and asset locations, and GetNeighborings and GetAt find
 * areas by comparing map positions across all loaded definitions.
 */
namespace President.Models.Defs
{
    using UnityEngine;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// エリア定義
    /// </summary>
    [StaticSerializable]
    public class AreaDef : Def<AreaDef>, IStaticSerializable
    {
        [SerializableField("name")]
        protected TranslateModel m_name;

        [SerializableField("levelId", "レベル")]
        protected Def<LevelDef>.Ref m_level;

        [SerializableField("point", "ポイント")]
        protected XorInt m_point;

        [SerializableField("x", "map position")]
        protected XorInt m_x;

        [SerializableField("y", "map position")]
        protected XorInt m_y;

        [SerializableField("initialSize", "初期サイズ")]
        protected RectArea m_initialSize;

        [SerializableField("maxSize", "最大サイズ")]
        protected RectArea m_maxSize;

        [SerializableField("fileName")]
        protected TranslateModel m_fileName;

        /// <summary>
        /// Optional field; without the iconName key it stays null, and logoImage is then built from
        /// null.
        /// </summary>
        [OptionalAttribute]
        [SerializableField("iconName")]
        protected TranslateModel m_logoImage;

        /// <summary>
        /// 拡張エリアの引き渡し音
        /// </summary>
        [SerializableField("soundNames")]
        [TemporaryOptional]
        protected List<TranslateModel> m_soundNames;

        /// <summary>
        /// エリア購入制限モデル
        /// </summary>
        [SerializableField("buyableLimitGroups")]
        [Optional]
        protected List<AreaBuyableLimitModel> m_areaBuyableLimit;

        //左上　上　右上　右　右下　下　左下　左
        private static readonly Vector2[] neighborings = {
            new Vector2(-1,-1),new Vector2(0,-1),new Vector2(1,-1),
            new Vector2(1,0),new Vector2(1,1),
            new Vector2(0,1),new Vector2(-1,1),
            new Vector2(-1,0)
        };

        /// <summary>
        /// エリア転送画像
        /// </summary>
        [Optional]
        [SerializableField("transportationImage")]
        protected string m_transportationImage = "AirPlane003";

        /// <summary>
        /// エリアの拡張コスト
        /// </summary>
        [SerializableField("growing")]
        [Optional]
        protected List<AreaGrowingCost> m_growingCosts = new List<AreaGrowingCost>();

        /// <summary>
        /// Deserialize
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dic"></param>
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            // Required keys are read in a fixed order. Every Push or successful TryPush is
            // followed by exactly one Pop, so the cursor is back at the area object before the
            // next key is read.
            IDeserializationRoot val;
            val = dic.Push(__m_name);
            this.m_name = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), val);
            dic.Pop();

            val = dic.Push(__m_level);
            // A null levelId leaves m_level null, and both level and openLevel then throw when
            // read.
            m_level = val.isNull ? null : new Def<LevelDef>.Ref(new XorInt(val.intValue, ctx));
            dic.Pop();

            val = dic.Push(__m_point);
            m_point = new XorInt(val.intValue, ctx);
            dic.Pop();

            val = dic.Push(__m_x);
            m_x = new XorInt(val.intValue, ctx);
            dic.Pop();

            val = dic.Push(__m_y);
            m_y = new XorInt(val.intValue, ctx);
            dic.Pop();

            val = dic.Push(__m_initialSize);
            // Both sizes go through the general IObjSerializable path as RectArea objects.
            this.m_initialSize = (RectArea)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(RectArea), val);
            dic.Pop();

            val = dic.Push(__m_maxSize);
            this.m_maxSize = (RectArea)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(RectArea), val);
            dic.Pop();

            val = dic.Push(__m_fileName);
            this.m_fileName = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), val);
            dic.Pop();

            if (dic.TryPush(__m_logoImage))
            {
                val = dic;
                this.m_logoImage = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), val);
                dic.Pop();
            }

            // soundNames has no initializer, so it stays null when the key is absent, and an
            // explicit null also sets it to null. soundFileNames treats both cases as an empty
            // list.
            if (dic.TryPush(__m_soundNames))
            {
                val = dic;
                var vals = val;
                if (vals.isNull)
                {
                    m_soundNames = null;
                }
                else
                {
                    // The element count is read once and used as the list capacity. Each element
                    // is reached by pushing its index onto the same cursor, deserializing at that
                    // position and popping back to the list.
                    var n = vals.listCount;
                    m_soundNames = new List<TranslateModel>(n);
                    for (var i = 0; i < n; i++)
                    {
                        vals.Push(i);
                        var obj = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), vals);
                        vals.Pop();
                        m_soundNames.Add(obj);
                    }
                }
                dic.Pop();
            }

            // Same list-reading pattern as above. An absent key or an explicit null both leave
            // m_areaBuyableLimit null, so areaBuyableLimit returns null rather than an empty list.
            if (dic.TryPush(__m_areaBuyableLimit))
            {
                val = dic;
                var vals = val;
                if (vals.isNull)
                {
                    m_areaBuyableLimit = null;
                }
                else
                {
                    var n = vals.listCount;
                    m_areaBuyableLimit = new List<AreaBuyableLimitModel>(n);
                    for (var i = 0; i < n; i++)
                    {
                        vals.Push(i);
                        // Elements are read with DeserializeImpl for the plain model type, unlike
                        // the IObjSerializable path used for TranslateModel.
                        var obj = (AreaBuyableLimitModel)ObjSerializer.DeserializeImpl(ctx, typeof(AreaBuyableLimitModel), vals);
                        vals.Pop();
                        m_areaBuyableLimit.Add(obj);
                    }
                }
                dic.Pop();
            }

            // Without this key the field keeps its initializer value. A string value is taken
            // directly, and anything else goes through the general deserializer as a string.
            if (dic.TryPush(__m_transportationImage))
            {
                val = dic;
                m_transportationImage = val.isString ? val.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), val);
                dic.Pop();
            }

            // An absent key keeps the empty list from the initializer, but an explicit null
            // replaces it with null, so growingCosts may return null.
            if (dic.TryPush(__m_growingCosts))
            {
                val = dic;
                var vals = val;
                if (vals.isNull)
                {
                    m_growingCosts = null;
                }
                else
                {
                    var n = vals.listCount;
                    m_growingCosts = new List<AreaGrowingCost>(n);
                    for (var i = 0; i < n; i++)
                    {
                        vals.Push(i);
                        var obj = (AreaGrowingCost)ObjSerializer.DeserializeImpl(ctx, typeof(AreaGrowingCost), vals);
                        vals.Pop();
                        m_growingCosts.Add(obj);
                    }
                }
                dic.Pop();
            }

            // id is required and is read only after all the optional fields.
            val = dic.Push(__m_id);
            this.m_id = new XorInt(val.intValue, ctx);
            dic.Pop();

            // Optional key; if it is absent, m_compatibleVersion keeps its prior value.
            if (dic.TryPush(__m_compatibleVersion))
            {
                val = dic;
                m_compatibleVersion = new XorInt(val.intValue, ctx);
                dic.Pop();
            }
        }
        /// <summary>
        /// Each static key repeats the name in the matching SerializableField, so the two must be
        /// changed together.
        /// </summary>
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_level = new DicKey("levelId");
        private static DicKey __m_point = new DicKey("point");
        private static DicKey __m_x = new DicKey("x");
        private static DicKey __m_y = new DicKey("y");
        private static DicKey __m_initialSize = new DicKey("initialSize");
        private static DicKey __m_maxSize = new DicKey("maxSize");
        private static DicKey __m_fileName = new DicKey("fileName");
        private static DicKey __m_logoImage = new DicKey("iconName");
        private static DicKey __m_soundNames = new DicKey("soundNames");
        private static DicKey __m_areaBuyableLimit = new DicKey("buyableLimitGroups");
        private static DicKey __m_transportationImage = new DicKey("transportationImage");
        private static DicKey __m_growingCosts = new DicKey("growing");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        
        /// <summary>
        /// エリア名
        /// </summary>
        public string name { get { return m_name; } }

        /// <summary>
        /// エリア開放に必要なレベル
        /// </summary>
        public LevelDef level
        {
            get { return m_level.Value; }
        }

        /// <summary>
        /// エリア開放に必要なレベルのIdを取得します
        /// </summary>
        public int openLevel
        {
            // Reads the reference's id directly, without resolving it to a LevelDef as level does.
            get { return m_level.id; }
        }

        /// <summary>
        /// エリア開放に必要なコスト
        /// </summary>
        public int point
        {
            get { return m_point; }
        }

        /// <summary>
        /// マップ上におけるエリアのX座標
        /// </summary>
        public int x
        {
            get { return m_x; }
        }

        /// <summary>
        /// マップ上におけるエリアのY座標
        /// </summary>
        public int y
        {
            get { return m_y; }
        }

        /// <summary>
        /// 初期エリアサイズ
        /// </summary>
        public RectArea initialSize { get { return m_initialSize; } }

        /// <summary>
        /// 最大エリアサイズ
        /// </summary>
        public RectArea maxSize { get { return m_maxSize; } }

        /// <summary>
        /// ローダー経由で参照を取得します
        /// </summary>
        public string resource
        {
            get { return m_fileName; }
        }

        public AssetLocation assetLocation
        {
            // Builds a fresh location on each read: the prefab named by the fileName translation,
            // from the Map bundle, at high loading priority.
            get { return AssetLocation.PrefabBundle("Map", resource, LoadingPriority.HIGH); }
        }

        /// <summary>
        /// アイコン画像
        /// </summary>
        public SpriteRepresentation logoImage
        {
            get { return SpriteRepresentation.Logo(m_logoImage); }
        }

        /// <summary>
        /// 拡張エリアの引き渡し音のファイルパスの一覧を取得します
        /// </summary>
        public List<string> soundFileNames
        {
            get
            {
                // A null or empty soundNames yields a new empty list. Otherwise the result holds
                // each TranslateModel's Value in stored order.
                return m_soundNames.IsNullOrEmpty() ? Enumerable.Empty<string>().ToList() : m_soundNames.Select(x => x.Value).ToList();
            }
        }

        /// <summary>
        /// エリアの購入制限リストを取得します
        /// </summary>
        public List<AreaBuyableLimitModel> areaBuyableLimit
        {
            get
            {
                return this.m_areaBuyableLimit;
            }
        }

        /// <summary>
        /// 転送画像のスプライト描写を取得します
        /// </summary>
        public SpriteRepresentation transportationImage
        {
            get
            {
                // Uses the loaded image name, or the initializer value when the key was absent.
                return SpriteRepresentation.Common(m_transportationImage);
            }
        }

        /// <summary>
        /// 拡張コスト一覧を取得します
        /// </summary>
        public List<AreaGrowingCost> growingCosts
        {
            get
            {
                return this.m_growingCosts;
            }
        }

        /// <summary>
        /// 座標(x,y)
        /// </summary>
        public Vector2 position
        {
            // The integer map coordinates become float components; GetNeighborings and GetAt
            // compare areas by this value.
            get { return new Vector2(m_x, m_y); }
        }

        /// <summary>
        /// 周囲8エリアを返す
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AreaDef> GetNeighborings()
        {
            // Yields up to eight areas, one per offset. On a map edge, offsets with no area are
            // skipped.
            for (int i = 0; i < 8; i++)
            {
                // Example: for an area at (2, 3), offset index 0 gives (1, 2) and index 3 gives
                // (3, 3). Each offset starts a full scan of all area definitions, and the iterator
                // runs only while it is being enumerated.
                var pos = position + neighborings[i];
                var area = Def<AreaDef>.GetAll().FirstOrDefault(a => a.position == pos);
                if (area != null)
                    yield return area;
            }
        }
        /// <summary>
        /// Areaを(x,y)座標から検索する
        /// </summary>
        public static AreaDef GetAt(Vector2 pos)
        {
            // First throws InvalidOperationException when no area sits at pos, whereas
            // GetNeighborings uses FirstOrDefault so that missing cells are skipped.
            return Def<AreaDef>.GetAll().First(x => x.position == pos);
        }
    }
}
