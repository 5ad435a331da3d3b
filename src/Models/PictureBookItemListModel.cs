/*
 * Describes one picture book page and its entries as deserialized data. Translated texts are kept
 * as TranslateModel and numeric ids as XorInt, and both are turned into plain strings and ints in
 * the getters. The list model carries the page id, optional neighbouring page ids, header images
 * and progress counters, plus its entry models. Each entry exposes a mob lookup, model placement,
 * goal texts in three tiers and a next reward, which is built from a raw type string.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class PictureBookItemListModel : ModelBase
	{
		#region Json

		[SerializableField("id")]
		protected XorInt m_id;

		/// <summary>
		/// When the key is absent, this keeps its initializer value of 0, and so does previousId
		/// below.
		/// </summary>
		[Optional]
		[SerializableField("nextId")]
		protected XorInt m_nextId = 0;

		[SerializableField("previousId")]
		[Optional]
		protected XorInt m_previousId = 0;

		[SerializableField("headImageName")]
		protected TranslateModel m_headImageName;

		[TemporaryOptional]
		[SerializableField("discoveryImageName")]
		protected TranslateModel m_discoveryImageName;

		[SerializableField("capturedTargetCount")]
		protected int m_capturedTargetCount = 0;

		[SerializableField("totalTargetCount")]
		protected int m_totalTargetCount = 0;

		[SerializableField("receivedRewardCount")]
		protected int m_receivedRewardCount = 0;

		[SerializableField("totalRewardCount")]
		protected int m_totalRewardCount = 0;

		/// <summary>
		/// Starts as an empty list, so items is non-null on a newly built instance.
		/// </summary>
		[SerializableField("targets")]
		List<PictureBookItemModel> m_items = new List<PictureBookItemModel>();
		
		#endregion

		/// <summary>
		/// These getters rely on the implicit conversions of XorInt to int and TranslateModel to
		/// string.
		/// </summary>
		public int id { get { return m_id; } }
		public string headImageName { get { return m_headImageName; } }
		public string discoveryImageName { get { return m_discoveryImageName; } }
		public int capturedTargetCount { get { return m_capturedTargetCount; } }
		public int totalTargetCount { get { return m_totalTargetCount; } }
		public int receivedRewardCount { get { return m_receivedRewardCount; } }
		public int totalRewardCount { get { return m_totalRewardCount; } }
		public List<PictureBookItemModel> items { get { return m_items; } }
		public int nextId { get { return m_nextId; } }
		public int previousId { get { return m_previousId; } }
	}

	public class PictureBookItemModel
	{
		#region Json

		[SerializableField("id")]
		private XorInt m_id;

		[SerializableField("number")]
		private int m_number;

		[SerializableField("mobId")]
		private int mobId;

		[SerializableField("name")]
		private TranslateModel m_name;

		[SerializableField("description")]
		private TranslateModel m_description;

		[SerializableField("extraNote")]
		[TemporaryOptional]
		private TranslateModel m_extraNote;

		[SerializableField("imageName")]
		private string m_imageName;

		[SerializableField("backgroundName")]
		private string m_backgroundName;

		[Optional]
		[SerializableField("modelName")]
		private string m_modelName;

		[SerializableField("modelOffsetX")]
		private int m_modelOffsetX;

		[SerializableField("modelOffsetY")]
		private int m_modelOffsetY;

		[SerializableField("modelScale")]
		private int m_modelScale;

		[SerializableField("amount")]
		private int m_amount;

		[SerializableField("nextGoalType")]
		private string m_nextGoalType;

		[SerializableField("nextGoalValue")]
		private int m_nextGoalValue;

		/// <summary>
		/// The keys goalText1, goalText2 and goalText3 map in order to the bronze, silver and gold
		/// goal texts.
		/// </summary>
		[SerializableField("goalText1")]
		private TranslateModel m_bronzeGoalText;

		[SerializableField("goalText2")]
		private TranslateModel m_silverGoalText;

		[SerializableField("goalText3")]
		private TranslateModel m_goldGoalText;

		[SerializableField("nextRewardType")]
		private string m_nextRewardType;

		[SerializableField("nextRewardValue")]
		private int m_nextRewardValue;

		[SerializableField("releasedRewardCount")]
		private int m_releasedRewardCount;

		[SerializableField("receivedRewardCount")]
		private int m_receivedRewardCount;

		[SerializableField("hasUnopenedReward")]
		private bool m_hasUnopenedReward;

		#endregion

		public int id { get { return m_id; } }
		public int number { get { return m_number; } }
		/// <summary>
		/// A mobId of 0 returns null without a lookup. Any other id is resolved through
		/// Def&lt;MobDef&gt;.Get on each access.
		/// </summary>
		public Models.Defs.MobDef mobDef
		{
			get
			{
				return ( mobId != 0 ) ? Def<Models.Defs.MobDef>.Get( mobId ) : null;
			}
		}
		public string name { get { return m_name; } }
		public string description { get { return m_description; } }
		public string extraNote { get { return m_extraNote; } }
		public string imageName { get { return m_imageName; } }
		public string backgroundName { get { return m_backgroundName; } }
		public string modelName { get { return m_modelName; } }
		public int modelOffsetX { get { return m_modelOffsetX; } }
		public int modelOffsetY { get { return m_modelOffsetY; } }
		/// <summary>
		/// The stored value is a whole-number percentage. A raw modelScale of 150 gives 1.5f, 100
		/// gives 1f and 0 gives 0f.
		/// </summary>
		public float modelScale { get { return m_modelScale / 100f; } }
		public int amount { get { return m_amount; } }
		public string nextGoalType { get { return m_nextGoalType; } }
		public int nextGoalValue { get { return m_nextGoalValue; } }
		public string bronzeGoalText { get { return m_bronzeGoalText; } }
		public string silverGoalText { get { return m_silverGoalText; } }
		public string goldGoalText { get { return m_goldGoalText; } }
		public string nextRewardType { get { return m_nextRewardType; } }
		/// <summary>
		/// Builds a new Reward on each access. "GOLD" gives a GoldReward and "COIN" gives a
		/// CoinReward. Any other string, including null, gives a BattlePointReward. The amount is
		/// not carried here and is read separately from nextRewardValue.
		/// </summary>
		public Reward nextReward
		{
			get
			{
				if ( m_nextRewardType == "GOLD" ) return new GoldReward();
				if ( m_nextRewardType == "COIN" ) return new CoinReward();
				else return new BattlePointReward();
			}
		}
		public int nextRewardValue { get { return m_nextRewardValue; } }
		public int releasedRewardCount { get { return m_releasedRewardCount; } }
		public int receivedRewardCount { get { return m_receivedRewardCount; } }
		public bool hasUnopenedReward { get { return m_hasUnopenedReward; } }
	}
}
