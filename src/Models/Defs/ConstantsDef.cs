/*
 * ConstantsDef holds game-wide tuning values that the serializer fills from definition data, each
 * field bound to a data key by its SerializableField attribute. Field initializers are the values
 * a freshly constructed instance holds before the serializer touches it. Instance fetches
 * definition 1 and, when none exists, falls back to a new unconfigured object. After the fields
 * are filled, OnDeserialize builds ignoreBadgeCategoryGroupIdSet from its list, so that set exists
 * only on deserialized instances. Each accessor either returns a stored value, unwraps an
 * Xor-wrapped number through its conversion to int or float, or resolves a Def reference into its
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using President.Models.Defs;
using President.Models.Future;


namespace President.Models.Defs {
	/// <summary>
	/// Deriving from Def&lt;ConstantsDef&gt; supplies SafeGet, which Instance uses.
	/// IDeserializationHandler is implemented explicitly, so OnDeserialize can be reached only
	/// through that interface.
	/// </summary>
	[StaticSerializable]
	public class ConstantsDef : Def<ConstantsDef>, IStaticSerializable, IDeserializationHandler {
		/// <summary>
		/// m_landCategory and m_landBase, together with m_landIncreaseRate below, feed the landDef,
		/// limitedLandDef, landBase and landIncreaseRate accessors near the end of the class.
		/// </summary>
		[SerializableField("landCategory", "土地拡張のストアでのカテゴリ")]
		[TemporaryOptional]
		protected Def<StoreCategoryDef>.Ref m_landCategory = new Def<StoreCategoryDef>.Ref(103);
		[SerializableField("landBase", "上昇ベース")]
		[TemporaryOptional]
		protected XorInt m_landBase = 110;
		/// <summary>
		/// The data key is "landPriceArg1" even though the field and its accessor are named
		/// landIncreaseRate, so any data edit must use the key as written here.
		/// </summary>
		[SerializableField("landPriceArg1", "土地拡張の上昇係数")]
		[TemporaryOptional]
		protected XorFloat m_landIncreaseRate = 0f;

		[SerializableField("pickupCategorySpriteName", "ショップのピックアプカテゴリで使用するスプライト名")]
		TranslateModel m_pickupCategorySpriteName;

		/// <summary>
		/// The four peopleSpeed values come in min/max pairs, one pair for people and one for time,
		/// and are exposed unchanged as floats. The class itself never relates or checks the pairs.
		/// </summary>
		[SerializableField("peopleSpeedMinPeople")]
		XorFloat m_peopleSpeedMinPeople;

		[SerializableField("peopleSpeedMaxPeople")]
		XorFloat m_peopleSpeedMaxPeople;

		[SerializableField("peopleSpeedMinTime")]
		XorFloat m_peopleSpeedMinTime;

		[SerializableField("peopleSpeedMaxTime")]
		XorFloat m_peopleSpeedMaxTime;

		[SerializableField("supportBias", "支持率の計算に用いる下駄")]
		XorFloat m_supportBias;

		[SerializableField("troubleInterval", "ハプニングの起こるインターバル")]
		XorFloat m_troubleInterval;

		/// <summary>
		/// Unlike most numeric constants here, this value is a plain double with no Xor wrapper,
		/// and coinToGoldRate returns it directly.
		/// </summary>
		[SerializableField("coinToGoldRate", "ゴールドでコインを買うレート(課金実装したらそちらのテーブル参照する)")]
		double m_coinToGoldRate;

		[SerializableField("diseaseMaxCount", "病気感染拡大の建物数上限")]
		XorInt m_diseaseMaxCount;
		
        /// <summary>
        /// The data key "riverRate" fills this float field, and the riverMultiplier accessor reads
        /// it. The key "riverMultiplier" fills the separate obsolete int field below, so the key
        /// names and field names are crossed.
        /// </summary>
        [SerializableField("riverRate", "河による水力の上昇係数")]
        [Optional]
        XorFloat m_riverMultiplier = 1.2f;

#pragma warning disable 0612,0618
        [Optional][Obsolete][SerializableField("riverMultiplier", "(ACV2以前)河による水力の上昇係数")]
        XorInt _m_riverMultiplier = 2;
#pragma warning restore

		[SerializableField("waterwayDecorator", "水路と河のつなぎ目を隠す建物のid")]
		Def<BuildingDef>.Ref m_waterwayDecorator;

		[SerializableField("friendAssistBoostCoinRate", "フレンドのお手伝いで増加するコインの％")]
		XorInt m_friendAssistBoostCoinRate;

		[SerializableField("maxItemCount", "アイテム1種類につき所持できる上限数")]
		protected XorInt m_maxItemCount;

		[SerializableField("happeningTriggerLevelId", "ハプニングが起こり始めるLevelId")]
		protected Def<LevelDef>.Ref m_happeningTriggerLevel;

		[SerializableField("resourceDistanceCoefficient", "リソース供給距離係数")]
		protected XorFloat m_resourceDistanceCoefficient;

		[SerializableField("priorityStoreLand")]
		protected XorInt m_priorityStoreLand;

		[SerializableField("priorityStoreBuilding")]
		protected XorInt m_priorityStoreBuilding;

		[SerializableField("buyoutEffectRate", "エネルギー不足建物に大しての買収成功上昇率")]
		protected XorFloat m_buyoutEffectRate;


		/// <summary>
		/// This field has no SerializableField attribute, so data cannot fill it, and every new
		/// instance starts with an empty list. atomicItems resolves the refs into a new list on
		/// each call.
		/// </summary>
		protected List<Def<ItemDef>.Ref> m_atomicItems = new List<Def<ItemDef>.Ref>();

		[SerializableField("buyoutBrokenCoinRate", "アタッカーに破壊された建物の基本買収価格に掛ける倍率")]
		[Optional]
		protected XorFloat m_buyoutBrokenCoinRate = 0.25f;

		[SerializableField("buyoutLeftRate", "放置建物にたいしての買収成功上昇率")]
		protected XorFloat m_buyoutLeftRate;

		[SerializableField("buyoutInsufficientCoinRate", "エネルギー不足の建物の基本買収価格に掛ける倍率")]
		protected XorFloat m_buyoutInsufficientCoinRate;

		[SerializableField("defaultColor", "ユーザーのデフォルトカラー")]
		protected ColorModel m_defaultColor;

		[SerializableField("singleOnlyCategoryGroupIds", "シングルでしか表示しないカテゴリ")]
		protected List<int> m_singleOnlyCategoryGroupIds;

		[SerializableField("newlistCategoryGroupId", "新着紹介のカテゴリ")]
		protected XorInt m_newlistCategoryGroupId;

		[SerializableField("gachaCategoryGroupId", "ガチャのカテゴリ")]
		protected XorInt m_gachaCategoryGroupId;

		[TemporaryOptional]
		[Obsolete]
		[SerializableField("eventCategoryGroupId", "イベントのカテゴリ")]
		protected XorInt m_eventCategoryGroupId;

		/// <summary>
		/// This list is the source for ignoreBadgeCategoryGroupIdSet, which OnDeserialize builds
		/// from it.
		/// </summary>
		[SerializableField("ignoreBadgeCategoryGroupId", "バッチに表示にする数に加算しないカテゴリ")]
		protected List<int> m_ignoreBadgeCategoryGroupId;

		[SerializableField("balanceBusinessTimeBase", "商業施設のバランス値計算用の時間単位")]
		protected XorFloat m_balanceBusinessTimeBase;

		[SerializableField("happeningDuration", "ハプニングの発生抽選間隔")]
		protected ScalableTimeSpan m_happeningDuration;

		[SerializableField("updatePeopleUnit", "人口更新の単位")]
		protected XorInt m_updatePeopleUnit;

		[SerializableField("wsPingFrequency", "websocketのping感覚")]
		protected XorInt m_wsPingFrequency;

		[SerializableField("rescueInterval", "レスキュー間隔")]
		protected TimeSpan m_rescueInterval;

		[SerializableField("friendSupportDamage", "ランブルパニック救援のダメージ量")]
		protected XorInt m_friendSupportDamage;

		[SerializableField("storeLandName", "土地拡張ショップ名")]
		protected TranslateModel m_storeLandName;


		[SerializableField("crimeCompleteTitle", "犯罪の解決タイトルアセットバンドル名")]
		protected TranslateModel m_crimeCompleteTitle;

		[SerializableField("fireCompleteTitle", "火災の解決タイトルアセットバンドル名")]
		protected TranslateModel m_fireCompleteTitle;

		[SerializableField("virusCompleteTitle", "病気の解決タイトルアセットバンドル名")]
		protected TranslateModel m_virusCompleteTitle;

		/// <summary>
		/// The data key "_crimeCompleteTitle" fills the graffiti title, and "__crimeCompleteTitle"
		/// below fills the disruption title. Keys must be matched character for character, leading
		/// underscores included.
		/// </summary>
		[Optional]
		[SerializableField("_crimeCompleteTitle", "落書きの解決タイトルアセットバンドル名")]
		protected TranslateModel m_graffitiCompleteTitle;

		[Optional]
		[SerializableField("__crimeCompleteTitle", "混乱の解決タイトルアセットバンドル名")]
		protected TranslateModel m_disruptionCompleteTitle;

		/// <summary>
		/// The obsolete increaseCoinMaxRate accessor still reads this field, while
		/// increaseCoinMaxPer reads the separate field below.
		/// </summary>
		[SerializableField("increaseCoinMaxRate", "スキル等でコイン量を増やせる最大倍率")]
		[TemporaryOptional]
		[Obsolete]
		protected XorInt m_increaseCoinMaxRate;

		[SerializableField("increaseCoinMaxPer", "スキル等でコイン量を増やせる最大倍率%指定")]
		[TemporaryOptional]
		protected XorInt m_increaseCoinMaxPer = 1099;

		/// <summary>
		/// This field is not serializable, so every instance reports the same centre, (25, 25),
		/// through centerPos.
		/// </summary>
		protected Vector2 m_centerPos = new Vector2(25f, 25f);

		[Optional]
		[SerializableField("openExtendAreaLevel", "土地拡張の解放レベル")]
		protected Def<LevelDef>.Ref m_openExtendAreaLevel = new Def<LevelDef>.Ref(6);

		[SerializableField("commingSoonBuildingIds", "カミングスーンの建物")]
		[TemporaryOptional]
		protected List<int> m_commingSoonBuildingIds;

		[SerializableField("eventPanelCancelSeconds", "イベントパネルがキャンセルされるまでの時間")]
		[TemporaryOptional]
		protected XorFloat m_eventPanelCancelSeconds = 10f;

		[SerializableField("happeningFailedLock", "火災燃え尽き失敗をロックする")]
		protected Def<SceneDef>.Ref m_happeningFailedLock;

		/// <summary>
		/// Both inconsistency durations are Optional. The defaults give 2 seconds for the action
		/// duration and 30 seconds for the error duration.
		/// </summary>
		[Optional]
		[SerializableField("inconsistentActionDuration", "シーケンスID違いのアクションを受信してから再読み込みを実行するまでの猶予")]
		protected TimeSpan m_inconsistentActionDuration = TimeSpan.FromSeconds(2.0);

		[Optional]
		[SerializableField("inconsistentErrorDuration", "シーケンスID違いのアクションを受信してからエラー扱いするまでの猶予")]
		protected TimeSpan m_inconsistentErrorDuration = TimeSpan.FromSeconds(30.0);

		/// <summary>
		/// The two pause limits below are TimeSpans. Their defaults are 10 minutes for an elapsed
		/// pause and 5 seconds for a clock that has run backwards.
		/// </summary>
		[SerializableField("maximumPauseDuration", "リジューム時にこれ以上時間が経過していたら再起動")]
		[TemporaryOptional]
		protected TimeSpan m_maximumPauseDuration = TimeSpan.FromMinutes(10.0);

		[SerializableField("reversePauseDuration", "リジューム時にこれ以上時間が巻き戻っていたら再起動")]
		[TemporaryOptional]
		protected TimeSpan m_reversePauseDuration = TimeSpan.FromSeconds(5.0);

		[SerializableField("wwwTimeout", "HTTPリクエストのタイムアウト時間")]
		[TemporaryOptional]
		protected TimeSpan m_wwwTimeout = TimeSpan.FromSeconds(30);

		/// <summary>
		/// When data does not replace it, the default list holds two building-type references, ids
		/// 3 and 19. resourceAlertTypes returns this same list object.
		/// </summary>
		[SerializableField("resourceAlertTypes", "リソース供給で足りなかった場合、道路から外れていた場合に警告表示するタイプのリスト")]
		[TemporaryOptional]
		protected List<Def<BuildingTypeDef>.Ref> m_resourceAlertTypes = new List<Def<BuildingTypeDef>.Ref>
		{
			new Def<BuildingTypeDef>.Ref(3),
			new Def<BuildingTypeDef>.Ref(19),
		};


		[SerializableField("softSleepThreshold", "この時間以上入力がなければスリープに移行")]
		[Optional]
		protected TimeSpan m_softSleepThreshold = TimeSpan.FromMinutes(60);

		/// <summary>
		/// The default holds two entries: type 5 with rate 0.1 and type 4 with rate 2.0.
		/// deckTypeWeights hands out this list itself, so any change a caller makes to it is seen
		/// by every other reader.
		/// </summary>
		[SerializableField("deckTypeWeights", "おすすめデッキ生成時の係数")]
		[Optional]
		protected List<DeckTypeWeightEntry> m_deckTypeWeights = new List<DeckTypeWeightEntry>
		{
			new DeckTypeWeightEntry
			{
				type = new BuildingTypeDef.Ref(5),
				rate = 0.1f,
			},
			new DeckTypeWeightEntry
			{
				type= new BuildingTypeDef.Ref(4),
				rate = 2.0f,
			},
		};

		[SerializableField("huntHelpMob", "Hunt救援呼ぶMob")]
		[Optional]
		protected Def<MobDef>.Ref m_huntHelpMob;

		[Optional]
		[SerializableField("fbLoginDisabled", "タイトル画面でのFacebookアカウントでのログイン")]
		protected bool m_fbLoginDisabled;

        [SerializableField("fbRankingShowCount", "FBランキングに表示するフレンドの人数")]
        [Optional]
        protected int m_fbRankingShowCount;

		/// <summary>
		/// colorSettings is a public field rather than a property. Callers reach and can reassign
		/// it directly, and its contents default to the initializers in ColorSettings.
		/// </summary>
		[SerializableField("colorSettings")]
		[Optional]
		public ColorSettings colorSettings = new ColorSettings();

		/// <summary>
		/// Rank pairs a threshold with an effect value, each stored Xor-wrapped and exposed as a
		/// float through an explicit cast.
		/// </summary>
		public class Rank {

			[SerializableField("threshold", "ランクが変動する支持率閾値")]
			protected XorFloat m_threshold;
			public float threshold { get { return (float)m_threshold; } }

			[SerializableField("effect", "効果係数")]
			protected XorFloat m_effect;
			public float effect { get { return (float)m_effect; } }

		}

		/// <summary>
		/// The default text contains a single {0} placeholder, so a caller formatting it must
		/// supply one argument.
		/// </summary>
		[SerializableField("teamMultiLeaveMessage", "チームマルチを抜ける時のメッセージ")]
		[Optional]
		protected string m_teamMultiLeaveMessage = "{0} has left the room.";

		[SerializableField("initialZoomInAttack")]
		[TemporaryOptional]
		XorFloat m_initialZoomInAttack = 400;

		[Optional]
		[SerializableField("preDownloadLevel")]
		Def<LevelDef>.Ref m_preDownloadLevel = new Def<LevelDef>.Ref(11);

		[SerializableField("buildingRecoverySpeed")]
		[Optional]
		XorFloat m_buildingRecoverySpeed = 1.0f;
		[SerializableField("buildingRecoverySpeedAtLogin")]
		[Optional]
		XorFloat m_buildingRecoverySpeedAtLogin = 30.0f;

		/// <summary>
		/// By default the list holds four attackable types: RESIDENTIAL, COMMERCIAL, INDUSTRIAL and
		/// HEAD_OFFICE. destroyCountBuildingTypes returns the list without copying it.
		/// </summary>
		[Optional]
		[SerializableField("destroyCountBuildingTypes")]
		List<AttackerAttackableTypes> m_destroyCountBuildingTypes = new List<AttackerAttackableTypes>
		{
			AttackerAttackableTypes.RESIDENTIAL,
			AttackerAttackableTypes.COMMERCIAL,
			AttackerAttackableTypes.INDUSTRIAL,
			AttackerAttackableTypes.HEAD_OFFICE,
		};

		[SerializableField("additionalDamageForLowPowerBuilding")]
		[Optional]
		XorFloat m_additionalDamageForLowPowerBuilding = 0.2f;
		[Optional]
		[SerializableField("additionalDamageForLowWaterBuilding")]
		XorFloat m_additionalDamageForLowWaterBuilding = 0.2f;

		[SerializableField("finishPvPTutorialRewardCoin", "PvPチュートリアルを終えたら得られるコイン")]
		[Optional]
		protected XorInt m_finishPvPTutorialRewardCoin = 100;

		[Optional]
		[SerializableField("fbSharePictureUrl", "FBにシェアするときの画像URL")]
		protected string m_fbSharePictureUrl = "http://images.example/img/fb/icons/152.png";

		[SerializableField("fbShareLinkToApp", "FBにシェアするURLをFacebookアプリのURLにするか?")]
		[Optional]
		protected bool m_fbShareLinkToApp = true;

		[SerializableField("fbShareLinkUrl", "FBにシェアするURL")]
		[Optional]
		protected string m_fbShareLinkUrl = string.Empty;

		/// <summary>
		/// The default is a one-element list containing level 5. Data may supply several levels,
		/// since the field is a list.
		/// </summary>
		[SerializableField("requestReviewLevel", "レビューを促すレベル")]
		[Optional]
		protected List<int> m_requestReviewLevel = new List<int> { 5 };

		[Optional]
		[SerializableField("requestReviewPlayDays", "レビューを促す日数(0は初日)")]
		protected int m_requestReviewPlayDays = 1;

		[SerializableField("enableLowQualityAsset", "低画質モード機能を有効化")]
		[Optional]
		protected bool m_enableLowQualityAsset = true;

		[SerializableField("enablePvPNotificationSetting", "PvPの通知設定を有効化(タッグマッチのみの場合は無効化しておく)")]
		[Optional]
		protected bool m_enablePvPNotificationSetting;

		[SerializableField("collectableCoinRateFromResidence", "アタック時に住宅から回収できるコイン量の割合")]
		[Optional]
		protected XorFloat m_collectableCoinRateFromResidence = 1.0f;

		[Optional]
		[SerializableField("collectableCoinRateFromCommerce", "アタック時に商業から回収できるコイン量の割合")]
		protected XorFloat m_collectableCoinRateFromCommerce = 1.0f;

		/// <summary>
		/// The default NpcParameter is built separately for each instance at construction, from two
		/// numbers and NpcCalculator.defaultStrategies.
		/// </summary>
		[Optional]
		[SerializableField("defaultNpcParameter", "デフォルトのNPCパラメータ")]
		protected NpcParameter m_defaultNpcParameter = new NpcParameter(1.0f, 0.0f, NpcCalculator.defaultStrategies);

		[SerializableField("shield", "シールド使えるレベル")]
		protected StoreLevel m_shieldLevel;

		[SerializableField("buildingCreateAndSelectSpan", "建築した建物を選択するまでの時間")]
		[Optional]
		protected float m_buildingCreateAndSelectSpan = 0.3f;

		[Optional]
		[SerializableField("enableBoxGacha", "ボックスガチャを有効にする(リセットボタン表示)")]
		protected bool m_enableBoxGacha;

		#region TargetingVisitors

		/// <summary>
		/// The default array holds ten passport ids. passportIdsInWeeklyResult returns the array
		/// itself, so a caller writing into it changes the shared constants.
		/// </summary>
		[Optional]
		[SerializableField("passportIdsInWeeklyResult", "週間リザルトで表示されるVisitorのpassportId")]
		int[] m_passportIdsInWeeklyResult = new[] {
			  1
			, 2
			, 4
			, 5
			, 6
			, 7
			, 8
			, 9
			, 10
			, 11
		};

		#endregion

		/// <summary>
		/// This is a plain int with a default of 2. It is returned unchanged by
		/// transferAccountTimeLimit.
		/// </summary>
		[SerializableField("transferAccountTimeLimit")]
		[Optional]
		protected int m_transferAccountTimeLimit = 2;

		/// <summary>
		/// Only this method sets ignoreBadgeCategoryGroupIdSet, which remains null on any instance
		/// that was never deserialized.
		/// </summary>
		void IDeserializationHandler.OnDeserialize()
		{
			// HashSet's constructor rejects null, so the list must be present in the data at this
			// point. Duplicate ids in the list collapse into one entry, and membership checks on
			// the set are constant time.
			ignoreBadgeCategoryGroupIdSet = new HashSet<int>(ignoreBadgeCategoryGroupId);
		}

		// accessors -------------------------------------------

		public static ConstantsDef Instance
		{
			// Definition 1 is the single constants record.
			get
			{
				var d = SafeGet(1);
				// The fallback object is not cached, so every call that finds no definition builds
				// a new instance. Serialized fields without initializers are then zero or null,
				// and ignoreBadgeCategoryGroupIdSet stays null because OnDeserialize never runs on
				// it.
				if (d == null) {
					d = new ConstantsDef();
				}

				return d;
			}
		}

		public SpriteRepresentation pickupCategoryIcon
		{
			// Each read builds a new SpriteRepresentation from the sprite name cast to a string.
			get { return SpriteRepresentation.Building((string)m_pickupCategorySpriteName); }
		}

		/// <summary>
		/// The XorFloat fields convert implicitly to float on return, so callers never handle the
		/// wrapper type.
		/// </summary>
		public float peopleSpeedMinPeople { get { return m_peopleSpeedMinPeople; } }
		public float peopleSpeedMaxPeople { get { return m_peopleSpeedMaxPeople; } }
		public float peopleSpeedMinTime { get { return m_peopleSpeedMinTime; } }
		public float peopleSpeedMaxTime { get { return m_peopleSpeedMaxTime; } }
		public float supportBias { get { return m_supportBias; } }
		public float troubleInterval { get { return m_troubleInterval; } }
		/// <summary>
		/// coinToGoldRate stays a double rather than narrowing to float, matching its field.
		/// </summary>
		public double coinToGoldRate { get { return m_coinToGoldRate; } }

		public int diseaseMaxCount { get { return m_diseaseMaxCount; } }
		public float riverMultiplier { get { return m_riverMultiplier; } }

		/// <summary>
		/// Plain Def refs are resolved with .Value on every read. huntHelpMob below is the only
		/// accessor that checks for a null ref and uses SafeValue.
		/// </summary>
		public BuildingDef waterwayDecorator { get { return m_waterwayDecorator.Value; } }
		public int friendAssistBoostCoinRate { get { return m_friendAssistBoostCoinRate; } }

		public int maxItemCount { get { return m_maxItemCount; } }

		public LevelDef happeningTriggerLevel { get { return m_happeningTriggerLevel.Value; } }

		/// <summary>
		/// Every call resolves each ref and allocates a new list, so repeated reads return distinct
		/// list objects.
		/// </summary>
		public List<ItemDef> atomicItems { get { return m_atomicItems.Values().ToList(); } }

		public float resourceDistanceCoefficient { get { return m_resourceDistanceCoefficient; } }

		public int priorityStoreLand { get { return m_priorityStoreLand; } }
		public int priorityStoreBuilding { get { return m_priorityStoreBuilding; } }

		public float buyoutEffectRate { get { return m_buyoutEffectRate; } }
		public float buyoutLeftRate { get { return m_buyoutLeftRate; } }
		public float buyoutInsufficientCoinRate { get { return m_buyoutInsufficientCoinRate; } }
		public float buyoutBrokenCoinRate { get { return m_buyoutBrokenCoinRate; } }

		public ColorModel defaultColor
		{
			get { return m_defaultColor; }
		}

		/// <summary>
		/// List accessors like this one return the stored list rather than a copy.
		/// </summary>
		public List<int> singleOnlyCategoryGroupIds { get { return m_singleOnlyCategoryGroupIds; } }
		public int newlistCategoryGroupId { get { return m_newlistCategoryGroupId; } }
		public int gachaCategoryGroupId { get { return m_gachaCategoryGroupId; } }

		/// <summary>
		/// The obsolete marker on this accessor matches its obsolete backing field.
		/// </summary>
		[Obsolete]
		public int eventCategoryGroupId { get { return m_eventCategoryGroupId; } }
		public List<int> ignoreBadgeCategoryGroupId { get { return m_ignoreBadgeCategoryGroupId; } }

		/// <summary>
		/// The setter is private and is assigned only in OnDeserialize.
		/// </summary>
		public HashSet<int> ignoreBadgeCategoryGroupIdSet { get; private set; }

		public float balanceBusinessTimeBase { get { return m_balanceBusinessTimeBase; } }

		/// <summary>
		/// happeningDuration is a ScalableTimeSpan and is returned as-is, unlike the plain TimeSpan
		/// accessors.
		/// </summary>
		public ScalableTimeSpan happeningDuration { get { return m_happeningDuration; } }

		public int updatePeopleUnit { get { return m_updatePeopleUnit; } }

		public int wsPingFrequency { get { return m_wsPingFrequency; } }

		public TimeSpan rescueInterval { get { return m_rescueInterval; } }

		public int friendSupportDamage { get { return m_friendSupportDamage; } }

		/// <summary>
		/// Each TranslateModel field is turned into a string on return by that type's conversion.
		/// </summary>
		public string storeLandName { get { return m_storeLandName; } }

		public string crimeCompleteTitle { get { return m_crimeCompleteTitle; } }
		public string fireCompleteTitle { get { return m_fireCompleteTitle; } }
		public string virusCompleteTitle { get { return m_virusCompleteTitle; } }
		/// <summary>
		/// These two titles are Optional, and they read the fields filled from the
		/// underscore-prefixed keys.
		/// </summary>
		public string graffitiCompleteTitle { get { return m_graffitiCompleteTitle; } }
		public string disruptionCompleteTitle { get { return m_disruptionCompleteTitle; } }

		[Obsolete]
		public int increaseCoinMaxRate { get { return m_increaseCoinMaxRate; } }
		public int increaseCoinMaxPer { get { return m_increaseCoinMaxPer; } }

		public Vector2 centerPos { get { return m_centerPos; } }

		/// <summary>
		/// The default reference points to level 6 and is resolved on every read.
		/// </summary>
		public LevelDef openExtendAreaLevel { get { return m_openExtendAreaLevel.Value; } }

		/// <summary>
		/// landBase and landIncreaseRate are unwrapped from Xor types. Their fields default to 110
		/// and 0.
		/// </summary>
		public int landBase { get { return m_landBase; } }
		public float landIncreaseRate { get { return m_landIncreaseRate; } }

		public List<int> commingSoonBuildingIds { get { return m_commingSoonBuildingIds; } }

		public float eventPanelCancelSeconds { get { return m_eventPanelCancelSeconds; } }

		/// <summary>
		/// happeningFailedLock resolves to a SceneDef on every read.
		/// </summary>
		public SceneDef happeningFailedLock { get { return m_happeningFailedLock.Value; } }

		public TimeSpan inconsistentActionDuration { get { return m_inconsistentActionDuration; } }
		public TimeSpan inconsistentErrorDuration { get { return m_inconsistentErrorDuration; } }
		public TimeSpan maximumPauseDuration { get { return m_maximumPauseDuration; } }
		public TimeSpan reversePauseDuration { get { return m_reversePauseDuration; } }
		public TimeSpan wwwTimeout { get { return m_wwwTimeout; } }
		public List<Def<BuildingTypeDef>.Ref> resourceAlertTypes { get { return m_resourceAlertTypes; } }
		public TimeSpan softSleepThreshold { get { return m_softSleepThreshold; } }

		public MobDef huntHelpMob
		{
			// A null ref yields null here rather than an exception, and SafeValue is used for the
			// lookup.
			get { return m_huntHelpMob == null ? null : m_huntHelpMob.SafeValue; }
		}

		public string teamMultiLeaveMessage
		{
			get { return m_teamMultiLeaveMessage; }
		}

		public float initialZoomInAttack
		{
			get { return m_initialZoomInAttack; }
		}

		public List<DeckTypeWeightEntry> deckTypeWeights
		{
			get { return m_deckTypeWeights; }
		}

		public LevelDef preDownloadLevel {
			get {
				// The default reference points to level 11 and is resolved with .Value on each
				// read.
				return m_preDownloadLevel.Value;
			}
		}

		/// <summary>
		/// The two recovery speeds default to 1.0 and 30.0. They are separate values, and neither
		/// is derived from the other.
		/// </summary>
		public float buildingRecoverySpeed {
			get { return m_buildingRecoverySpeed; }
		}
		public float buildingRecoverySpeedAtLogin {
			get { return m_buildingRecoverySpeedAtLogin; }
		}

		public List<AttackerAttackableTypes> destroyCountBuildingTypes {
			get {
				return m_destroyCountBuildingTypes;
			}
		}

		/// <summary>
		/// Both additional-damage values default to 0.2 and are returned as floats.
		/// </summary>
		public float additionalDamageForLowPowerBuilding { get { return m_additionalDamageForLowPowerBuilding; } }
		public float additionalDamageForLowWaterBuilding { get { return m_additionalDamageForLowWaterBuilding; } }

		public int finishPvPTutorialRewardCoin { get { return m_finishPvPTutorialRewardCoin; } }

		public bool fbLoginDisabled
		{
			get { return m_fbLoginDisabled; }
		}

		/// <summary>
		/// This URL and fbShareLinkUrl below are plain strings with defaults and are returned
		/// unchanged. fbShareLinkUrl defaults to empty.
		/// </summary>
		public string fbSharePictureUrl
		{
			get { return m_fbSharePictureUrl; }
		}

		public bool fbShareLinkToApp
		{
			get { return m_fbShareLinkToApp; }
		}

		public string fbShareLinkUrl
		{
			get { return m_fbShareLinkUrl; }
		}
		
        public int fbRankingShowCount
        {
            get { return m_fbRankingShowCount; }
        }
		
        public List<int> requestReviewLevel {
			get { return m_requestReviewLevel; }
		}
		public int requestReviewPlayDays {
			get { return m_requestReviewPlayDays; }
		}
		public bool enableLowQualityAsset {
			get { return m_enableLowQualityAsset; }
		}
		public bool enablePvPNotificationSetting {
			get { return m_enablePvPNotificationSetting; }
		}

		/// <summary>
		/// Both coin collection rates default to 1.0.
		/// </summary>
		public float collectableCoinRateFromResidence{ get { return m_collectableCoinRateFromResidence; } }
		public float collectableCoinRateFromCommerce{ get { return m_collectableCoinRateFromCommerce; } }

		/// <summary>
		/// defaultNpcParameter returns the per-instance object built at construction unless data
		/// replaced it.
		/// </summary>
		public NpcParameter defaultNpcParameter {
			get { return m_defaultNpcParameter; }
		}

		public StoreLevel shieldLevel
		{
			get { return m_shieldLevel; }
		}

		public float buildingCreateAndSelectSpan {
			get {
				return m_buildingCreateAndSelectSpan;
			}
		}

		public bool enableBoxGacha { get { return m_enableBoxGacha; } }

		#region TargetingVisitors

		public int[] passportIdsInWeeklyResult
		{
			get { return m_passportIdsInWeeklyResult; }
		}

		#endregion

		/// <summary>
		/// Each read builds a new StoreLandDef from m_landCategory and a level 1 reference. landDef
		/// and limitedLandDef differ only in the final argument, false here and true in the next
		/// accessor.
		/// </summary>
		public StoreLandDef landDef { get { return new StoreLandDef(m_landCategory, new Def<LevelDef>.Ref(1), false); } }
		public StoreLandDef limitedLandDef { get { return new StoreLandDef(m_landCategory, new Def<LevelDef>.Ref(1), true); } }

		public int transferAccountTimeLimit {
			get { return m_transferAccountTimeLimit; }
		}

        /// <summary>
        /// The three mono floats default to 0. Each Color field defaults to a ColorModel of white,
        /// and each matching Add field to one of black.
        /// </summary>
        public class ColorSettings
        {
            [SerializableField("normalColorMono")]
            public float normalColorMono;
            [SerializableField("roadColorMono")]
            public float roadColorMono;
            [SerializableField("bgColorMono")]
            public float bgColorMono;

            [SerializableField("normalColor")]
            public ColorModel normalColor = new ColorModel(Color.white);
            [SerializableField("normalColorAdd")]
            public ColorModel normalColorAdd = new ColorModel(Color.black);
            [SerializableField("roadColor")]
            public ColorModel roadColor = new ColorModel(Color.white);
            [SerializableField("roadColorAdd")]
            public ColorModel roadColorAdd = new ColorModel(Color.black);
            [SerializableField("bgColor")]
            public ColorModel bgColor = new ColorModel(Color.white);
            [SerializableField("bgColorAdd")]
            public ColorModel bgColorAdd = new ColorModel(Color.black);
        }
}
}
