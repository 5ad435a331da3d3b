using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A player visiting a city, as the city's visitors see them: who it is, how they look, the
	/// capsule they carry and how the two players follow each other.
	/// </summary>
	public class VisitorModel
	{
		[SerializableField("name")]
		protected string m_name;

		[SerializableField("id")]
		protected XorInt m_id;

		[SerializableField("passportId"), Optional]
		protected XorInt m_passportId = 1;

		[SerializableField("clothVariationNum"), Optional]
		protected XorInt m_variationNum;

		[SerializableField("skinVariationNum"), Optional]
		protected XorInt m_skinVariationNum;

		[SerializableField("rating"), Optional]
		protected RatingModel m_rating;

		[SerializableField("levelId"), Optional]
		protected Def<LevelDef>.Ref m_level = new Def<LevelDef>.Ref(1);

		[SerializableField("comment"), Optional]
		protected string m_comment;

		[SerializableField("hasCapsule"), Optional]
		protected bool m_hasCapsule;

		[SerializableField("capsuleId"), Optional]
		protected XorInt m_capsuleId;

		[SerializableField("isFollow"), Optional]
		protected bool m_isFollow;

		[SerializableField("isFollower"), Optional]
		protected bool m_isFollower;

		[SerializableField("sendThankYou"), Optional]
		protected bool m_sendThankYou;

		public VisitorModel()
		{
		}

		public VisitorModel(string name, int id, int passportId, int variationNum, int skinVariationNum, RatingModel rating, int levelId, bool hasCapsule, bool isFollow, bool isFollower)
		{
			m_name = name;
			m_id = id;
			m_passportId = passportId;
			m_variationNum = variationNum;
			m_skinVariationNum = skinVariationNum;
			m_rating = rating;
			m_level = new Def<LevelDef>.Ref(levelId);
			m_hasCapsule = hasCapsule;
			m_isFollow = isFollow;
			m_isFollower = isFollower;
		}

		public string name
		{
			get { return m_name; }
		}

		public int id
		{
			get { return m_id; }
		}

		public int passportId
		{
			get { return m_passportId; }
		}

		public int variationNum
		{
			get { return m_variationNum; }
		}

		/// <summary>
		/// How the visitor looks, for making the avatar.
		/// </summary>
		public PassportModel passport
		{
			get { return new PassportModel(m_passportId, m_variationNum, m_skinVariationNum); }
		}

		public RatingModel rating
		{
			get { return m_rating ?? new RatingModel().SetDummy(1); }
		}

		public LevelDef level
		{
			get { return m_level.Value; }
		}

		public string comment
		{
			get { return m_comment; }
		}

		public bool hasCapsule
		{
			get { return m_hasCapsule; }
			set { m_hasCapsule = value; }
		}

		public int capsuleId
		{
			get { return m_capsuleId; }
			set { m_capsuleId = value; }
		}

		/// <summary>
		/// The session user follows the visitor.
		/// </summary>
		public bool isFollow
		{
			get { return m_isFollow; }
		}

		/// <summary>
		/// The two follow each other.
		/// </summary>
		public bool isFollowExchange
		{
			get { return m_isFollow && m_isFollower; }
		}

		/// <summary>
		/// The follow status has been checked with the server.
		/// </summary>
		public bool isFollowCheck { get; private set; }

		/// <summary>
		/// The city owner already thanked this visitor.
		/// </summary>
		public bool sendThankYou
		{
			get { return m_sendThankYou; }
			set { m_sendThankYou = value; }
		}

		public void SetFollowerStatus(bool isFollow, bool isFollower)
		{
			m_isFollow = isFollow;
			m_isFollower = isFollower;
			isFollowCheck = true;
		}
	}
}
