/*
 * Holds static game-data definitions read from keyed data: a store entry for expanding land,
 * shield items, team and VIP levels, themes, tips, visitor looks and delivery items. Each class
 * implements IStaticSerializable.Deserialize. It pushes one field's key onto the root, reads the
 * value, then pops, so each Push or successful TryPush is paired with a Pop before the next key.
 * Most numbers are wrapped in XorInt with the serialization context. Keys read with TryPush are
 * optional and keep the field's prior value when absent. Static helpers query the loaded sets
 * through Def<T>.GetAll, Def<T>.Get and ConstantsDef.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace President.Models.Defs
{
    /// <summary>
    /// Store entry for growing the user's land area; its price comes from the area's growing-cost
    /// table rather than from fixed coin, point or gold values.
    /// </summary>
    [StaticSerializable]
    public class StoreLandDef : StoreDef<StoreLandDef>, IStaticSerializable, IStoreItem, IStoreDef
    {
        /// <summary>
        /// Not read in Deserialize, so deserialized instances keep false; only the three-argument
        /// constructor sets it.
        /// </summary>
        protected bool m_limited;

        [SerializableField("size")]
        protected XorInt m_range;

        public StoreLandDef(){}
        
        /// <summary>
        /// The three numeric base arguments are passed as zero; the real cost is computed per user
        /// in GetPrice.
        /// </summary>
        public StoreLandDef(Def<StoreCategoryDef>.Ref category, Def<LevelDef>.Ref level, bool limited)
		    : base(category, level, 0, 0, 0)
        {
            m_limited = limited;
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            // One cursor variable is reused for every field; each value is read from it right
            // after its Push and before the matching Pop.
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_range);
            m_range = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_category);
            // A null node yields a null reference; otherwise the stored id is wrapped in XorInt
            // and then in a Def reference, which is resolved later.
            m_category = !_.isNull ? new Def<StoreCategoryDef>.Ref(new XorInt(_.intValue, ctx)) : null;
            dic.Pop();
            _ = dic.Push(__m_requiredLevel);
            m_requiredLevel = !_.isNull ? new Def<LevelDef>.Ref(new XorInt(_.intValue, ctx)) : null;
            dic.Pop();
            _ = dic.Push(__m_requiredVipLevel);
            m_requiredVipLevel = !_.isNull ? new Def<VipLevelDef>.Ref(new XorInt(_.intValue, ctx)) : null;
            dic.Pop();
            _ = dic.Push(__m_coin);
            m_coin = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_point);
            m_point = new XorInt(_.intValue, ctx);
            dic.Pop();
            // After TryPush succeeds, dic itself is positioned on the value, so the value is read
            // from dic directly. When the key is missing, the field keeps its previous value.
            if (dic.TryPush(__m_gold))
            {
                _ = dic;
                m_gold = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
            if (dic.TryPush(__m_startAt))
            {
                _ = dic;
                // Dates go through ObjSerializer.DeserializeDateTime and are unboxed from its
                // result.
                m_startAt = (DateTime) ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), _);
                dic.Pop();
            }
            if (dic.TryPush(__m_endAt))
            {
                _ = dic;
                m_endAt = (DateTime) ObjSerializer.DeserializeDateTime(ctx, typeof(DateTime), _);
                dic.Pop();
            }
            // The id and the optional "v" field come from the Def base and are read last in every
            // class here.
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        /// <summary>
        /// The key strings match the SerializableField names, and "size" fills m_range. A key
        /// changed here must also change in the data, or Push will look up the wrong entry.
        /// </summary>
        private static DicKey __m_range = new DicKey("size");
        private static DicKey __m_category = new DicKey("storeCategoryId");
        private static DicKey __m_requiredLevel = new DicKey("levelId");
        private static DicKey __m_requiredVipLevel = new DicKey("vipLevelId");
        private static DicKey __m_coin = new DicKey("coin");
        private static DicKey __m_point = new DicKey("point");
        private static DicKey __m_gold = new DicKey("gold");
        private static DicKey __m_startAt = new DicKey("startAt");
        private static DicKey __m_endAt = new DicKey("endAt");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        public override string name
		{
			get {
				// Every land entry shows the same name from ConstantsDef, whatever the instance.
				return ConstantsDef.Instance.storeLandName;
			}
		}

		public bool limited
		{
			get {
				return this.m_limited;
			}
		}

		public int range
		{
			get {
				return (int) this.m_range;
			}
		}

		public override SpriteRepresentation icon
		{
			get {
				return SpriteRepresentation.Building("CB_Icon_Land_A_01_001");
			}
		}

		/// <summary>
		/// cnt is width + height + 1. For example, a 3 by 4 area gives 8, and the growingCosts
		/// entry with size 8 is used. When no entry matches, the third price component is 99999999;
		/// otherwise it is that entry's point value, and the first two components are zero in both
		/// cases.
		/// </summary>
		public override PriceModel GetPrice(UserModel user)
		{
			var cnt = user.area.range.width + user.area.range.height + 1;
			var growingCost = user.area.def.growingCosts.FirstOrDefault(x => x.size == cnt);
			if (growingCost == null)
				return new PriceModel(0, 0, 99999999);
			else
				return new PriceModel(0, 0, growingCost.point);
		}

        /// <summary>
        /// Yields exactly one def: landDef while the user's range does not yet contain the area
        /// def's maxSize, and limitedLandDef once it does.
        /// </summary>
        public static IEnumerable<StoreLandDef> GetAll(UserModel user)
        {
            if (!user.area.range.Contains(user.area.def.maxSize))
                yield return ConstantsDef.Instance.landDef;
            else
                yield return ConstantsDef.Instance.limitedLandDef;
        }
    }

    /// <summary>
    /// Shield item sold for gold, with a duration in minutes, an asset name and display texts.
    /// </summary>
    [StaticSerializable]
    public class StoreShieldDef : Def<StoreShieldDef>, IStaticSerializable
    {
        [SerializableField("gold")]
        protected XorInt m_gold;

        [SerializableField("asset")]
        protected string m_asset;

        [SerializableField("minutes")]
        protected XorInt m_minutes;

        [SerializableField("title")]
        protected string m_title;

        [SerializableField("description")]
        protected string m_description;

        public StoreShieldDef() {
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_gold);
            m_gold = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_asset);
            // A string node is taken directly from stringValue. Any other node type falls back to
            // ObjSerializer.DeserializeImpl for the string type. The same pattern is used for
            // title and description.
            m_asset = !_.isString ? (string) ObjSerializer.DeserializeImpl(ctx, typeof(string), _) : _.stringValue;
            dic.Pop();
            _ = dic.Push(__m_minutes);
            m_minutes = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_title);
            m_title = !_.isString ? (string) ObjSerializer.DeserializeImpl(ctx, typeof(string), _) : _.stringValue;
            dic.Pop();
            _ = dic.Push(__m_description);
            m_description = !_.isString ? (string) ObjSerializer.DeserializeImpl(ctx, typeof(string), _) : _.stringValue;
            dic.Pop();
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_gold = new DicKey("gold");
        private static DicKey __m_asset = new DicKey("asset");
        private static DicKey __m_minutes = new DicKey("minutes");
        private static DicKey __m_title = new DicKey("title");
        private static DicKey __m_description = new DicKey("description");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        /// <summary>
        /// Numeric getters cast the XorInt field back to int on every read.
        /// </summary>
        public int gold
		{
			get {
				return (int) this.m_gold;
			}
		}

		public string asset
		{
			get {
				return this.m_asset;
			}
		}

		public int minutes
		{
			get {
				return (int) this.m_minutes;
			}
		}

		public string title
		{
			get {
				return this.m_title;
			}
		}

		public string description
		{
			get {
				return this.m_description;
			}
		}
    }

    /// <summary>
    /// Team level whose level number is its id and whose target is the total number of people.
    /// </summary>
    [StaticSerializable]
    public class TeamLevelDef : LevelDefBase<TeamLevelDef>, IStaticSerializable
    {
        /// <summary>
        /// Boxed int 1, typed as object.
        /// </summary>
        public static readonly object defaultTag = 1;

        [SerializableField("totalPeople")]
		private XorInt m_people;

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_people);
            m_people = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_people = new DicKey("totalPeople");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        /// <summary>
        /// The level number equals the def id, so level 3 is the TeamLevelDef with id 3.
        /// </summary>
        public int value
		{
			get {
				return id;
			}
		}

		public int people
		{
			get {
				return (int) this.m_people;
			}
		}

		public override int GetValue()
		{
			return this.value;
		}

		/// <summary>
		/// The totalPeople value from the data is the goal reported to LevelDefBase.
		/// </summary>
		public override int GetTargetValue()
		{
			return this.people;
		}

        /// <summary>
        /// Looks up the LevelDef with the same id, so team and player levels are paired by id.
        /// </summary>
        public LevelDef ToLevel()
        {
            return Def<LevelDef>.Get(id);
        }

        /// <summary>
        /// The successor is found through the LevelIndexer of the TeamLevelDef set.
        /// </summary>
        public TeamLevelDef GetNextLevel()
        {
            return Def<TeamLevelDef>.Indexer<LevelIndexer>().GetNext(this);
        }
    }
    
    /// <summary>
    /// Theme known only by its id and the optional "v" field.
    /// </summary>
    [StaticSerializable]
    public class ThemeDef : Def<ThemeDef>, IStaticSerializable
    {
        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        /// <summary>
        /// Only the theme with id 1 is not a gacha theme; every other id is.
        /// </summary>
        public bool isGachaTheme
		{
			get {
				return this.id != 1;
			}
		}
    }
    
    /// <summary>
    /// Loading tip with translated title and description, gated by a required level.
    /// </summary>
    [StaticSerializable]
    public class TipDef : Def<TipDef>, IStaticSerializable
    {
        [SerializableField("title")]
        protected TranslateModel m_title;

        [SerializableField("levelId")]
        protected Def<LevelDef>.Ref m_level;

        [SerializableField("description")]
        protected TranslateModel m_description;

        public TipDef() {
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_title);
            // Translated text is read as a TranslateModel through DeserializeIObjSerializable, and
            // the getters cast it to string.
            m_title = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            _ = dic.Push(__m_level);
            m_level = !_.isNull ? new Def<LevelDef>.Ref(new XorInt(_.intValue, ctx)) : null;
            dic.Pop();
            _ = dic.Push(__m_description);
            m_description = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_title = new DicKey("title");
        private static DicKey __m_level = new DicKey("levelId");
        private static DicKey __m_description = new DicKey("description");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        public string title
		{
			get {
				return (string) this.m_title;
			}
		}

		public LevelDef level
		{
			get {
				// Resolves the stored level reference through Value on each access.
				return this.m_level.Value;
			}
		}

		public string description
		{
			get {
				return (string) this.m_description;
			}
		}

        public static TipDef GetRandom()
        {
            // Before Main.Start has loaded the prefs (the fade's first tip), no level is known: every tip is eligible.
            var prefs = SingletonBehaviour<global::President.App.Main>.Instance.playerPrefsModel;
            // With no prefs, playerLevel is 0.
            var playerLevel = prefs != null ? prefs.Level : 0;
            var tips = Def<TipDef>.GetAll();
            // Tips whose level id is at most playerLevel are kept. For example, at level 3, tips
            // gated at 1 and 5 leave only the level-1 tip. If none qualify, such as level 0 with
            // every tip at level 1 or higher, all tips are offered, so a tip is chosen whenever
            // any exists.
            return UnityUtils.Choose(tips.Any(x => x.level.id <= playerLevel) ? tips.Where(x => x.level.id <= playerLevel) : tips, null);
        }
    }
    
    /// <summary>
    /// Named color entry used in the passport's cloth and skin lists; it has no id and no "v"
    /// field.
    /// </summary>
    [StaticSerializable]
    public class VariationColor : IStaticSerializable
    {
        /// <summary>
        /// The data key is "id" but holds the translated display name.
        /// </summary>
        [SerializableField("id")]
        protected TranslateModel m_name;

        [SerializableField("color")]
        protected ColorModel m_color;

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_name);
            m_name = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            _ = dic.Push(__m_color);
            m_color = (ColorModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(ColorModel), _);
            dic.Pop();
        }
        private static DicKey __m_name = new DicKey("id");
        private static DicKey __m_color = new DicKey("color");
        public string name
        {
            get
            {
                return (string) this.m_name;
            }
        }

        public Color color
        {
            get
            {
                // Returns the Unity Color held by the ColorModel.
                return this.m_color.color;
            }
        }
    }
    
    /// <summary>
    /// VIP level whose number is its id and whose threshold is minPoint.
    /// </summary>
    [StaticSerializable]
    public class VipLevelDef : LevelDefBase<VipLevelDef>, IStaticSerializable
    {
        [SerializableField("minPoint")]
        private XorInt m_minPoint;

        /// <summary>
        /// Defaults to five placeholder strings, which stay when the "benefits" key is absent
        /// because it is read with TryPush.
        /// </summary>
        [SerializableField("benefits")]
		[TemporaryOptional]
        private List<string> m_benefits = Enumerable.ToList(Enumerable.Repeat("DUMMY DESCRIPTION", 5));

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_minPoint);
            m_minPoint = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_benefits))
            {
                _ = dic;
                IDeserializationRoot _a = _;
                // An explicit null in the data replaces the default list with null.
                if (_a.isNull) {
                    m_benefits = null;
                } else {
                    // The list is sized to listCount, and each element is pushed by index, read as
                    // a string, popped and appended, so the data order is preserved.
                    int _b = _a.listCount;
                    m_benefits = new List<string>(_b);
                    for (int _c = 0; _c < _b; _c++) {
                        _a.Push(_c);
                        var _d = !_a.isString ? (string) ObjSerializer.DeserializeImpl(ctx, typeof(string), _a) : _a.stringValue;
                        _a.Pop();
                        m_benefits.Add(_d);
                    }
                }
                dic.Pop();
            }
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }

		private static DicKey __m_minPoint = new DicKey("minPoint");
		private static DicKey __m_benefits = new DicKey("benefits");
		private static DicKey __m_id = new DicKey("id");
		private static DicKey __m_compatibleVersion = new DicKey("v");
		/// <summary>
		/// The VIP level number is the def id.
		/// </summary>
		public int value
		{
			get {
				return id;
			}
		}

		public override int GetValue()
		{
			return this.value;
		}

		public int minPoint
		{
			get {
				return (int) this.m_minPoint;
			}
		}

		public List<string> benefits
		{
			get {
				return this.m_benefits;
			}
		}

		/// <summary>
		/// The minimum points stored for this level are its target value.
		/// </summary>
		public override int GetTargetValue()
		{
			return (int) this.m_minPoint;
		}

        /// <summary>
        /// Both operators compare level numbers (ids) through GetValue; minPoint is not used.
        /// </summary>
        public static bool operator < (VipLevelDef lhs, VipLevelDef rhs)
        {
            return lhs.GetValue() < rhs.GetValue();
        }

        public static bool operator > (VipLevelDef lhs, VipLevelDef rhs)
        {
            return lhs.GetValue() > rhs.GetValue();
        }
    }

    /// <summary>
    /// Visitor character type with a display name, a model path and a count of color variations.
    /// </summary>
    [StaticSerializable]
    public class VisitorDef : Def<VisitorDef>, IStaticSerializable
    {
        [SerializableField("name", "UIに表示する名前")]
        protected TranslateModel m_name;

        /// <summary>
        /// The path is stored as a TranslateModel and exposed as a string by a cast.
        /// </summary>
        [SerializableField("modelPath", "アセットバンドルのモデルパス")]
        protected TranslateModel m_modelPath;

        [SerializableField("variationNum", "カラーバリエーション数")]
        protected XorInt m_variationNum;

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_name);
            m_name = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            _ = dic.Push(__m_modelPath);
            m_modelPath = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            _ = dic.Push(__m_variationNum);
            m_variationNum = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_modelPath = new DicKey("modelPath");
        private static DicKey __m_variationNum = new DicKey("variationNum");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        public TranslateModel name
		{
			get {
				return this.m_name;
			}
		}

		public string modelPath
		{
			get {
				return (string) this.m_modelPath;
			}
		}

		public int variationNum
		{
			get {
				return (int) this.m_variationNum;
			}
		}

        /// <summary>
        /// The index is zero-padded to at least two digits: 3 gives "03_chara", 12 gives
        /// "12_chara", and 123 gives "123_chara".
        /// </summary>
        public static string texPath(int index)
        {
            return string.Format("{0}_chara", index.ToString("D2"));
        }

        /// <summary>
        /// Same padding as texPath: 7 gives "07_icon".
        /// </summary>
        public static string iconPath(int index)
        {
            return string.Format("{0}_icon", index.ToString("D2"));
        }

        /// <summary>
        /// Largest variationNum across all loaded VisitorDefs. Enumerable.Max throws on an empty
        /// sequence, so at least one def must be loaded.
        /// </summary>
        public static int MaxVariationNum()
        {
            return Def<VisitorDef>.GetAll().Select(v => v.variationNum).Max();
        }
    }
    
    /// <summary>
    /// Visitor look for passports: model, selectable cloth and skin colors with default indexes,
    /// and whether the player can pick it.
    /// </summary>
    [StaticSerializable]
    public class VisitorPassportDef : Def<VisitorPassportDef>, IStaticSerializable
    {
        [SerializableField("name", "UIに表示する名前")]
        protected TranslateModel m_name;

        [SerializableField("modelPath", "アセットバンドルのモデルパス")]
        protected TranslateModel m_modelPath;

        [SerializableField("clothColors", "服の色　一覧")]
        protected List<VariationColor> m_clothColors = new List<VariationColor>();
        
        /// <summary>
        /// These initializers matter only before Deserialize, which reads both default-color keys
        /// unconditionally.
        /// </summary>
        [SerializableField("defaultClothColor", "デフォールト服の色　一覧")]
        protected XorInt m_defaultClothColor = (XorInt) 1;
        
        [SerializableField("skinColors", "肌の色　一覧")]
        protected List<VariationColor> m_skinColors = new List<VariationColor>();
        
        [SerializableField("defaultSkinColor", "デフォールト肌の色　一覧")]
        protected XorInt m_defaultSkinColor = (XorInt) 0;
        
        [SerializableField("isPlayable", "プレヤーが選べるモブなのか")]
        protected bool m_isPlayable;

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_name);
            m_name = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            _ = dic.Push(__m_modelPath);
            m_modelPath = (TranslateModel) ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), _);
            dic.Pop();
            // A null node sets the list to null. Otherwise each element is pushed by index and
            // deserialized as a VariationColor through DeserializeIStaticSerializable.
            _ = dic.Push(__m_clothColors);
            IDeserializationRoot _a = _;
            if (_a.isNull) {
                m_clothColors = null;
            } else {
                int _b = _a.listCount;
                m_clothColors = new List<VariationColor>(_b);
                for (int _c = 0; _c < _b; _c++) {
                    _a.Push(_c);
                    var _d = (VariationColor) ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(VariationColor), _a);
                    _a.Pop();
                    m_clothColors.Add(_d);
                }
            }
            dic.Pop();
            _ = dic.Push(__m_defaultClothColor);
            m_defaultClothColor = new XorInt(_.intValue, ctx);
            dic.Pop();
            // Same list handling as the cloth colors, using its own cursor and counter variables.
            _ = dic.Push(__m_skinColors);
            IDeserializationRoot _e = _;
            if (_e.isNull) {
                m_skinColors = null;
            } else {
                int _f = _e.listCount;
                m_skinColors = new List<VariationColor>(_f);
                for (int _g = 0; _g < _f; _g++) {
                    _e.Push(_g);
                    var _h = (VariationColor) ObjSerializer.DeserializeIStaticSerializable(ctx, typeof(VariationColor), _e);
                    _e.Pop();
                    m_skinColors.Add(_h);
                }
            }
            dic.Pop();
            _ = dic.Push(__m_defaultSkinColor);
            m_defaultSkinColor = new XorInt(_.intValue, ctx);
            dic.Pop();
            _ = dic.Push(__m_isPlayable);
            // Read as a plain bool, not wrapped in XorInt.
            m_isPlayable = _.boolValue;
            dic.Pop();
            _ = dic.Push(__m_id);
            m_id = new XorInt(_.intValue, ctx);
            dic.Pop();
            if (dic.TryPush(__m_compatibleVersion))
            {
                _ = dic;
                m_compatibleVersion = new XorInt(_.intValue, ctx);
                dic.Pop();
            }
        }
        private static DicKey __m_name = new DicKey("name");
        private static DicKey __m_modelPath = new DicKey("modelPath");
        private static DicKey __m_clothColors = new DicKey("clothColors");
        private static DicKey __m_defaultClothColor = new DicKey("defaultClothColor");
        private static DicKey __m_skinColors = new DicKey("skinColors");
        private static DicKey __m_defaultSkinColor = new DicKey("defaultSkinColor");
        private static DicKey __m_isPlayable = new DicKey("isPlayable");
        private static DicKey __m_id = new DicKey("id");
        private static DicKey __m_compatibleVersion = new DicKey("v");
        public TranslateModel name
		{
			get {
				return this.m_name;
			}
		}

		public string modelPath
		{
			get {
				return (string) this.m_modelPath;
			}
		}

		public List<VariationColor> clothColors
		{
			get {
				return this.m_clothColors;
			}
		}

		public int defaultClothColor
		{
			get {
				return (int) this.m_defaultClothColor;
			}
		}

		public List<VariationColor> skinColors
		{
			get {
				return this.m_skinColors;
			}
		}

		public int defaultSkinColor
		{
			get {
				return (int) this.m_defaultSkinColor;
			}
		}

		public bool isPlayable
		{
			get {
				return this.m_isPlayable;
			}
		}

        /// <summary>
        /// Same padding as the visitor paths: 5 gives "05_chara_cloth", and skinTexPath gives
        /// "05_chara_skin".
        /// </summary>
        public static string clothTexPath(int index)
        {
            return string.Format("{0}_chara_cloth", index.ToString("D2"));
        }

        public static string skinTexPath(int index)
        {
            return string.Format("{0}_chara_skin", index.ToString("D2"));
        }

        /// <summary>
        /// Only playable passports count. With playable entries having 3 and 5 skin colors and a
        /// non-playable one having 8, the result is 5. At least one playable passport is needed for
        /// Max.
        /// </summary>
        public static int MaxSkinVariationNum()
        {
            return Def<VisitorPassportDef>.GetAll().Where(v => v.isPlayable).Select(v => v.skinColors.Count()).Max();
        }

        /// <summary>
        /// Same rule as the skin count, applied to cloth color lists.
        /// </summary>
        public static int MaxClothVariationNum()
        {
            return Def<VisitorPassportDef>.GetAll().Where(v => v.isPlayable).Select(v => v.clothColors.Count()).Max();
        }
    }

    /// <summary>
    /// Item and amount to deliver, exposed as a price made of items.
    /// </summary>
    [Describe("納品")]
    [StaticSerializable]
    public class DeliveryItemModel : IStaticSerializable, IHasPrice
    {
        [SerializableField("itemId")]
        private Def<ItemDef>.Ref m_item;
        
        [SerializableField("count")]
        private XorInt m_count;
        
        public DeliveryItemModel() {}
        
        /// <summary>
        /// Resolves the ItemDef by id at construction and keeps its reference; the count is wrapped
        /// in XorInt.
        /// </summary>
        public DeliveryItemModel(int itemId, int count) {
            m_item = Def<ItemDef>.Get(itemId).Reference;
            m_count = (XorInt) count;
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
        {
            IDeserializationRoot _ = null;
            _ = dic.Push(__m_item);
            m_item = !_.isNull ? new Def<ItemDef>.Ref(new XorInt(_.intValue, ctx)) : null;
            dic.Pop();
            _ = dic.Push(__m_count);
            m_count = new XorInt(_.intValue, ctx);
            dic.Pop();
        }
        private static DicKey __m_item = new DicKey("itemId");
        private static DicKey __m_count = new DicKey("count");
        /// <summary>
        /// Builds a new PriceModel on each access, with three zero amounts and a one-entry item
        /// list of this item and count.
        /// </summary>
        public PriceModel price
        {
            get
            {
                return new PriceModel(0, 0, 0, new List<ItemModel>(ExchangePrice()));
            }
        }

        public ItemDef item
        {
            get
            {
                return m_item.Value;
            }
        }

        public int count
        {
            get
            {
                return (int) m_count;
            }
            // Setting the count rewraps the value in XorInt.
            set
            {
                m_count = (XorInt) value;
            }
        }

        /// <summary>
        /// Yields a single ItemModel; the List constructor in price enumerates it right away.
        /// </summary>
        private IEnumerable<ItemModel> ExchangePrice()
        {
            yield return new ItemModel(item, count);
        }
    }
}
