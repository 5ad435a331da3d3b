/*
 * Describes one kind of building as a serializable definition. Its fields are exposed through
 * read-only properties, and most category flags are taken from the building's type definition. Its
 * other job is to work out which rendering assets the building uses. GetBaseAsset and
 * GetMaterialAsset pack their arguments into an integer key and cache results per instance, with
 * private helpers choosing a road/bridge, waterway, unfinished or finished asset.
 * GetRequiredAssets and allAssets list the combinations for preloading. Several properties read
 * Session.current, so they expect an active session.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using President.Models.Skills;
using President.Models.Skills.Passive;
using UnityEngine;
using System.Text.RegularExpressions;

namespace President.Models.Defs {
	[StaticSerializable]
	public class BuildingDef : Def<BuildingDef>, IHasValidatables, IHasBuildingDef, IHasPrice, IHasShape {
		
		/// <summary>
		/// Explicit interface member that returns the definition itself, so code written against
		/// IHasBuildingDef can take this object directly.
		/// </summary>
		BuildingDef IHasBuildingDef.def {
			get { return this; }
		}	

		/// <summary>
		/// 名前
		/// </summary>
		[SerializableField("name", "建物名")]
		protected TranslateModel m_name;

		public string name {
			get {
				// A mining building shows the name of its mining level rather than its own name.
				// The current depth from the session's mining record picks the level, and depth 0
				// is used when the building has no record yet. Outside a session, or for
				// non-mining buildings, the serialized name is returned.
				if (isMining && Session.current != null && Session.current.minings != null) {
					var mining = Session.current.minings.Get(MiningDef.Get(this));
					if (mining != null) {
						var mld = MiningDef.Get(this).GetLevel(mining.depth);
						return mld.name;
					} else {
						return MiningLevelDef.GetByDepth (MiningDef.Get (this), 0).name;
					}
				}
				return m_name;
			}
		}

		/// <summary>
		/// 説明文
		/// </summary>
		[SerializableField("description", "説明")]
		[Optional]
		protected TranslateModel m_description;

		public string description {
			get { return m_description; }
		}
	
		/// <summary>
		/// テーマID
		/// </summary>
		[SerializableField("themeId", "雰囲気")]
		protected Def<ThemeDef>.Ref m_theme;
		
		public ThemeDef theme {
			get { return m_theme.Value; }
		}

		/// <summary>
		/// 種別IDこれを影響度の計算で使うのでgetterではなくプロパティで取れるようにしておく
		/// </summary>
		[ SerializableField("buildingTypeId", "タイプ(影響等の計算に使う)")]
		protected Def<BuildingTypeDef>.Ref m_type;
		
		public int typeId {
			get { return m_type.id; }
		}

		public BuildingTypeDef type {
			get { return m_type.Value; }
		}

		public TemporaryBoundBuilding GetTemporary() {
			return new TemporaryBoundBuilding (this);
		}
		/// <summary>
		/// サイズ。もう亀とかバリエーションは無い
		/// </summary>
		[SerializableField("shapeX", "サイズ")]
		protected XorInt m_shapeX;
		
		[SerializableField("shapeY", "サイズ")]
		protected XorInt m_shapeY;
		
		/// <summary>
		/// Footprint built from the two serialized integers, with x from shapeX and y from shapeY.
		/// </summary>
		public Vector2 shape {
			get { return new Vector2(m_shapeX, m_shapeY); }
		}

		/// <summary>
		/// 建物制限にかかるコスト
		/// </summary>
		[SerializableField("cost", "建物制限にかかるコスト")]
		protected XorInt m_cost;

		public int cost {
			get { return m_cost; }
		}

		/// <summary>
		/// デッキ設定時に発生するコスト。実際に所持はしない。未設定は0とする
		/// </summary>
		[Optional]
		[SerializableField("stockCost", "デッキ設定時に発生するコスト")]
		protected XorInt m_stockCost;

		public int stockCost {
			get { return m_stockCost; }
		}

		/// <summary>
		/// 応援サポーター区画からのコスト無料範囲。現状は全て1000としてよいが、いずれ分けたい事態になるとまずい
		/// </summary>
		public int supplierRange {
			// Every building returns the same range, because the value is not read from data.
			get {
				return 1000;
			}
		}

		/// <summary>
		/// 装飾品のレアリティ
		/// </summary>
		[Optional]
		[SerializableField("stars", "レア度")]
		protected XorInt m_stars;

		public int stars {
			get { return m_stars; }
		}

		/// <summary>
		/// 一つだけしか所持できない特別なアイテム
		/// </summary>
		[SerializableField("isSpecial")]
		protected bool m_isSpecial;

		public bool isSpecial {
			get { return m_isSpecial; }
		}

		/// <summary>
		/// 複数建設可能
		/// 複数所持可能ではなく「建設可能」になる。課金家具は買えはするが、複数設置出来ない。
		/// </summary>
		[SerializableField("canMulti")]
		[TemporaryOptional]
		protected bool m_canMulti = true;

		/// <summary>
		/// Defaults to true when the field is absent from the data.
		/// </summary>
		public bool canMulti {
			get {
				return m_canMulti;
			}
		}

		/// <summary>
		/// 消費型の建材。これを消費して家具を増築する。
		/// </summary>
		[SerializableField("disposable")]
		[TemporaryOptional]
		protected bool m_disposable;

		public bool disposable {
			get { return m_disposable; }
		}
		
		/// <summary>
		/// 音の名前。これをアップデートすることで新しい音に切り替える
		/// </summary>
		[SerializableField("soundName", "タップしたときの音声名")]
		protected TranslateModel m_sound;

		public string sound {
			get { return m_sound; }
		}
		
		/// <summary>
		/// 画像。 とりあえず最下層のもの
		/// </summary>
		[SerializableField("fileName", "スプライト名")]
		protected GraphicsResourceRepresentation m_image;
		
		public GraphicsResourceRepresentation image {
			get { return m_image; }
		}

		/// <summary>
		/// アクティブスキル。
		/// </summary>
		[SerializableField ("activeSkill", "アクティブスキル")]
		[Optional]
		protected BuildingActiveSkill m_activeSkill;

		public BuildingActiveSkill activeSkill {
			get { return m_activeSkill; }
		}
		/// <summary>
		/// パッシブスキル。
		/// </summary>
		[SerializableField ("passiveSkills", "パッシブスキル")]
		[Optional]
		protected List<BuildingPassiveSkill> m_passiveSkills = new List<BuildingPassiveSkill> ();
		
		public List<BuildingPassiveSkill> passiveSkills {
			get { return m_passiveSkills; }
		}

		[SerializableField ("placableTypeInfo", "置けるTileTypeリスト")]
		[TemporaryOptional]
		protected List<Def<FieldTypeDef>.Ref> m_placableFieldType;

		public List<FieldTypeDef> placableFieldType {
			// An absent list gives a new empty list. Otherwise each reference is resolved to its
			// FieldTypeDef on every access.
			get { return m_placableFieldType == null
						? Enumerable.Empty<FieldTypeDef>().ToList()
						: m_placableFieldType.Select (x => x.Value).ToList (); }
		}
		
		public bool isFlag {
			get { return type.isFlag; }
		}
		
		public bool shared {
			get { return type.isShared; }
		}

		public List<BuildingDeleteItemDef> needItems {
			get { return BuildingDeleteItemDef.GetBuilding (this).ToList (); }
		}

		public bool isMining {
			get {
				return MiningDef.Get (this) != null;
			}
		}

		/// <summary>
		/// 採掘できるアイテム一覧を取得
		/// </summary>
		/// <value>The mining items.</value>
		public List<ItemDef> miningItems {
			get {
				// Non-mining buildings get a new empty list instead of null.
				if (!isMining) { return Enumerable.Empty<ItemDef>().ToList(); }
				return MiningDef.Get (this).miningItems;
			}
		}

		/// <summary>
		/// 移動できる建物かどうか
		/// </summary>
		public bool isMoveable {
			get {
				// A head building cannot be moved during a multi session, whatever its type says.
				// Session.current is read without a null check here.
				if (type.isHead && Session.current.isMulti) return false;
				return type.isMoveable;
			}
		}

		/// <summary>
		/// 価格情報。コイン固定
		/// </summary>
		public PriceModel price {
			get {
				// Always priced in coins, using the coin value of a temporary bound building. The
				// other two price components are zero.
				return new PriceModel (this.GetTemporary ().GetCoin(), 0, 0);
			}
		}

		/// <summary> 
		/// 装飾タイプの場合は一時配置しかできない 
		/// 魔人生誕タイプは連続建設できない
		/// </summary> 
		public bool canPlaceContinuously {
			get {
				return type.continuable;
			}
		}

		public bool isRoad {
			// A type flagged as road and also as bridge or waterway is not treated as a road. This
			// keeps the road branch apart from the bridge and waterway branches in the asset
			// selection below.
			get { return type.isRoad && !isBridge && !isWaterway; }
		}

		public bool isKindOfRoad { //道、橋、水路、全部含んだ状態
			get { return isRoad || isBridge || isWaterway; }
		}

		/// <summary>
		/// レール判定
		/// 対象は国定義を参照する。hardcordeだが許して。
		/// </summary>
		public bool isRail {
			get {
				const int railId = 162;
				return id == railId;
			}
		}

		/// <summary>
		/// 橋判定
		/// </summary>
		public bool isBridge {
			get { return type.isBridge; }
		}

		/// <summary>
		/// 水路判定
		/// </summary>
		public bool isWaterway {
			get { return type.isWater; }
		}

		/// <summary>
		/// オブジェクト設置
		/// </summary>
		public bool isObject {
			get { return type.isObject; }
		}

		/// <summary>
		/// 買収予定地判定
		/// </summary>
		public bool isBuyoutSupplier {
			get { return type.isBranch || type.isHead; }
		}

		public bool isStorable {
			get { return type.storable; }
		}

		public bool isReleasable {
			get { return this.NeedItem (); }
		}

		public bool isTrainingBuilding {
			get {
				// Counts as a training building when any product item of the default parameter has
				// isAttacker set.
				var items = this.GetDefaultParam ().GetProductItems ();
				return items.Any (p => p.item.isAttacker);
			}
		}

		public bool isDefenseBuilding {
			get {
				return passiveSkills.Any (x => x is AttackDefenseBuildingPassiveSkill);
			}
		}

		public string GetGenerateBuildingSpriteName (string type, bool rotation, bool isLower) {
			var ret = image.GetName (rotation, isLower);
			// Groups split the sprite name into: two characters, an underscore, two characters, an
			// underscore, a greedy middle, one dropped character and the last four characters.
			// With "ab_pd_house1.png" and type "3", the groups are "ab", "pd", "house" and ".png",
			// and the result is "ab_pd_house3.png".
			var re = new Regex("^(.{2})_(.{2})_(.*).{1}(.{4})$");
			var m = re.Match (ret);

			// Names whose second group does not start with "pd" are returned unchanged. That
			// includes names the pattern fails to match, since the group is then empty.
			if (!m.Groups [2].ToString().StartsWith ("pd")) {
				return ret;
			}
                        
			return m.Groups[1] + "_" + m.Groups[2] + "_" + m.Groups[3] + type + m.Groups[4];
		}

		private string GetNormalAssetName (bool rotation, int level, bool isLower) {
			if (defaultParam.HasGenerateItem ()) {
				// Levels are zero-based, but the sprite suffix is one-based, so level 0 gives
				// suffix "1".
				return GetGenerateBuildingSpriteName ((level + 1).ToString (), rotation, isLower);
			} else {
				return (image.GetName (rotation, isLower));
			}
		}


		/// <summary>
		/// Cache of material locations, keyed by the packed integer built in GetMaterialAsset.
		/// </summary>
		private Dictionary<int, AssetLocation> m_materialAssets = new Dictionary<int, AssetLocation>();
		public AssetLocation GetMaterialAsset (bool completed, bool rotation, int level, bool isLower) {
			// Bit 0 is completed, bit 1 is rotation and the level starts at bit 2. For example,
			// completed, not rotated, level 3 gives 1 + 0 + 12 = 13. isLower is not part of the
			// key.
			var key = (completed ? 1 : 0) + (rotation ? 2 : 0) + (level << 2);
			AssetLocation asset;
			if (!m_materialAssets.TryGetValue (key, out asset)) {
				m_materialAssets [key] = asset = _GetMaterialAsset (completed, rotation, level, isLower);
			}
			return asset;
		}
		private AssetLocation _GetMaterialAsset (bool completed, bool rotation, int level, bool isLower) {
			// Roads and bridges take their material from the image's road material name. Waterways
			// share one fixed material, unfinished buildings use a still image chosen by
			// footprint, and finished ones use the normal sprite name.
			if (isRoad || isBridge) {
				return AssetLocation.MaterialBundle ("BuildingMaterial", this.image.GetRoadMaterialName (isLower));
			} else if (isWaterway) {
				return AssetLocation.MaterialBundle ("BuildingMaterial", "CB_rv_AllSet_B_01_001");
			} else if (!completed) {
				var shape = this.GetTemporary().GetRawShape();
				// The still image is picked by footprint encoded as x * 10 + y, so a 2×3 building
				// looks up 23.
				return AssetLocation.MaterialBundle ("BuildingMaterial", Singleton<ConstantBuildingImages>.Instance.GetStill ((int)(shape.x * 10 + shape.y)).GetName (rotation, isLower));
			} else {
				return AssetLocation.MaterialBundle ("BuildingMaterial", this.GetNormalAssetName (rotation, level, isLower));
			}
		}

		private string RoadAssetName (int connectivity, bool isLower) {
			return (image.GetRoadName (connectivity, isLower));
		}
		private string WaterwayAssetName (int connectivity, bool isLower) {
			return (Singleton<ConstantBuildingImages>.Instance.GetWaterway (connectivity).GetName (false, isLower));
		}
		private string BrokenAssetName (UnityEngine.Vector2 shape, bool rotate, bool isLower) {
			return (Singleton<ConstantBuildingImages>.Instance.GetBroken (new int[]{(int)shape.x, (int)shape.y}).GetName (rotate, isLower));
		}

		public SpriteRepresentation GetBrokenIcon() {
			Vector2 size = this.GetTemporary ().GetRawShape();
			return SpriteRepresentation.Building (Singleton<ConstantBuildingImages>.Instance.GetBroken(new int[]{(int)size.x, (int)size.y}).lowerLeftName);
		}

		private Dictionary<int, AssetLocation> m_baseAssets = new Dictionary<int, AssetLocation>();
		public AssetLocation GetBaseAsset (bool completed, bool rotation, int level, bool isLower, int roadConnectivity = 0, int waterwayConnectivity = 0) {
			// Bit layout: completed at bit 0, rotation at bit 1, road connectivity in bits 2–5,
			// waterway connectivity from bit 6 and level from bit 10. For example, completed,
			// rotated, road 5, waterway 0, level 1 gives 1 + 2 + 20 + 0 + 1024 = 1047.
			var key = (completed ? 1 : 0) + (rotation ? 2 : 0) + (roadConnectivity << 2) + (waterwayConnectivity << 6) + (level << 10);
			AssetLocation asset;
			if (!m_baseAssets.TryGetValue (key, out asset)) {
				m_baseAssets [key] = asset = _GetBaseAsset (completed, rotation, level, isLower, roadConnectivity, waterwayConnectivity);
			}
			return asset;
		}
		/// <summary>
		/// 基礎となるアセット
		/// </summary>
		/// <param name="completed">完成してるかどうか</param>
		/// <param name="rotation">回転させたかどうか</param>
		/// <param name="level">レベル</param>
		private AssetLocation _GetBaseAsset (bool completed, bool rotation, int level, bool isLower, int roadConnectivity = 0, int waterwayConnectivity = 0) {
			// Same branch order as the material lookup. Road and bridge prefabs vary by road
			// connectivity, and waterway prefabs by waterway connectivity taken from the shared
			// waterway images.
			if (isRoad || isBridge) {
                return AssetLocation.PrefabBundle ("BuildingBase", RoadAssetName(roadConnectivity, isLower), LoadingPriority.HIGH);
			} else if (isWaterway) {
                return AssetLocation.PrefabBundle ("BuildingBase", WaterwayAssetName(waterwayConnectivity, isLower), LoadingPriority.HIGH);
			} else if (!completed) {
				var shape = this.GetTemporary().GetRawShape();
				return AssetLocation.PrefabBundle ("BuildingBase", Singleton<ConstantBuildingImages>.Instance.GetStill ((int)(shape.x * 10 + shape.y)).GetName (rotation, isLower), LoadingPriority.HIGH);
			} else {
                return AssetLocation.PrefabBundle ("BuildingBase", this.GetNormalAssetName (rotation, level, isLower), LoadingPriority.HIGH);
			}
		}

		/// <summary>
		/// 破損した建物のmaterial
		/// </summary>
		/// <param name="rotation">回転させたかどうか</param>
		public AssetLocation GetBrokenMaterialAsset (bool rotation, bool isLower) {
			return AssetLocation.MaterialBundle ("BuildingMaterial", BrokenAssetName(GetTemporary().GetRawShape(), rotation, isLower));
		}

		/// <summary>
		/// 破損した建物の基礎部分
		/// </summary>
		/// <param name="rotation">回転させたかどうか</param>
		public AssetLocation GetBrokenBaseAsset (bool rotation, bool isLower) {
			return AssetLocation.PrefabBundle ("BuildingBase", BrokenAssetName(GetTemporary().GetRawShape(), rotation, isLower), LoadingPriority.HIGH);
		}

		/// <summary>
		/// 建物が完成している前提で必要なアセットが何か
		/// </summary>
		/// <param name="rotation">回転させたのかどうか 道路や橋なら必要なアセットが増える</param>
		public IEnumerable<STuple<AssetLocation, AssetLocation>> GetRequiredAssets (bool rotation, bool isLower) {
            // Buildings with generated items need one base/material pair for each of levels 0 to
            // 4, which gives five pairs.
            if (defaultParam.HasGenerateItem ()) {
				for (var i = 0; i < 5; i++) {
					yield return STuple.Create (
						GetBaseAsset (true, rotation, i, isLower),
						GetMaterialAsset (true, rotation, i, isLower)
					);
				}
			} else {
				// Other buildings stay at level 0 and cover all 16 connectivity values. The same
				// value is passed as both road and waterway connectivity, and each pair shares one
				// material.
				for (var i = 0; i < (1 << 4); i++) {
					yield return STuple.Create (
						GetBaseAsset (true, rotation, 0, isLower, i, i),
						GetMaterialAsset (true, rotation, 0, isLower));
				}
			} 
		}


		/// <summary>
		/// 建物すべてのアセットを要求してくる
		/// </summary>
		public IEnumerable<STuple<AssetLocation, AssetLocation>> allAssets {
			get {
				// The first pass uses rotation true and the second uses false, so every rotation
				// of the required assets is listed. That is 10 pairs for generated buildings and
				// 32 for the rest.
				for (var j = 0; j < 2;j++) {
					foreach (var a in GetRequiredAssets(j == 0, BuildingModel.isLower)) {
						yield return a;
					}
				}
			}
		}

		public BuildingParameterDef defaultParam {
			get { return BuildingParameterDef.GetDefault (this); }
		}

		public BuildingParameterDef lastParam {
			get { return BuildingParameterDef.GetLast (this); }
		}

		public bool hasBuyableLimit {
			get { return Session.current.user.HasBuyableLimit (this, Session.current, null); }
		}

		public int buyableLimit {
			get { return LevelBuildingGroupDef.GetBuyableNum ((IHasBuildingDef)this, Session.current.user.level); }
		}

		public int buyableCount {
			get {
				// Without a buyable limit the count is 1.
				if (hasBuyableLimit) {
					return Session.current.user.GetBuyableNum (this, Session.current, null);
				}
				return 1;
			}
		}

		public bool IsRescuableHappening (HappeningType type) {
			// Only a HappeningBuildingActiveSkill can rescue, and only for the happening types
			// listed in its parameters. Any other skill, or none, gives false.
			if (activeSkill is HappeningBuildingActiveSkill) {
				var skill = activeSkill as HappeningBuildingActiveSkill;
				return skill.skillParam.happeningTypes.Contains (type);
			}
			return false;
		}

		public bool HasAttackerRelatedSkill () {
			if (activeSkill is GenerateAttackerActiveSkill) {
				return true;
			}
			// A GenerateAttackerActiveSkill is enough on its own. Otherwise any
			// AttackDefensePassiveSkill among the passive skills counts.
			return passiveSkills.Any (x => x is AttackDefensePassiveSkill);
		}
		
		public IEnumerable<IValidatable> validatables {
			get { 
			// Each passive skill is validated as an IValidatable.
			return m_passiveSkills.Cast<IValidatable>(); }
		}

		/// <summary>
		/// icon用のSpriteRepresentation
		/// </summary>
		private SpriteRepresentation m_icon;
		public SpriteRepresentation icon {
			// Created on first access from the image's lower-left name, then cached for later
			// calls.
			get { return m_icon ?? (m_icon = SpriteRepresentation.Building(image.lowerLeftName)); }
		}

		/// <summary>
		/// 検査
		/// </summary>
		public override void Validate () {
			var max = lastParam;
			// Walks each level from the default parameter's level up to the last parameter's
			// level, selecting the parameter definitions for that level.
			for (var i = defaultParam.level; i <= max.level; i++) {
				var parameters = Def<BuildingParameterDef>.GetAll ().Where (x => x.building == this && x.level == i);
			}

			// 攻撃関連スキルの画像検証
			var androidPath = Path.Combine(Application.dataPath, "../../ExternalResources/a/BuildingIcon/");
			// Collects the defense types of every AttackReportDefenseBuildingPassiveSkill among
			// the passive skills. Skills of other types become null and are dropped by NotNull.
			var assetNames = passiveSkills.Select (x => x as AttackReportDefenseBuildingPassiveSkill).NotNull ()
				.SelectMany (x => x.GetCustomSkillParam<AttackReportDefenseBuildingPassiveSkill.AttackReportDefenseBuildingSkillParam> ().defenseTypes);
		}
	}
}
