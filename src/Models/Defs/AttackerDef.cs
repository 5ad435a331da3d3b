/*
 * Static definition of one kind of attacker, read from data: name, the building types it may
 * attack, counterattack and defence matching, size, sounds, motion and targeting values. Asset and
 * sprite paths each come in a bill and a zack variant. The getters pick the zack variant when the
 * user passes IsZachCompany and that path is non-empty, and the bill variant otherwise.
 */
using System.Collections.Generic;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class AttackerDef : Def<AttackerDef>, IStaticSerializable
	{
		[SerializableField("name", "アタッカー名")]
		private TranslateModel m_name;

		/// <summary>
		/// Starts as residential, commercial and head office; the serializer fills this field from
		/// data.
		/// </summary>
		[SerializableField("attackableTypes", "攻撃できる建物の種類")]
		private List<AttackerAttackableTypes> m_attackableBuildingTypes = new List<AttackerAttackableTypes> () {
			AttackerAttackableTypes.RESIDENTIAL,
			AttackerAttackableTypes.COMMERCIAL,
			AttackerAttackableTypes.HEAD_OFFICE
			};



		[SerializableField("canCounterattack", "ディフェンダーに対して反撃するか")]
		[TemporaryOptional]
		private bool m_canCounterattack = true;

		[SerializableField("defenceType", "防衛タイプ(一致するものが防衛対象)")]
		[TemporaryOptional]
		private string m_defenseType;

		/// <summary>
		/// Stored as a whole-number percent; scale divides by 100, so 150 becomes 1.5.
		/// </summary>
		[SerializableField("scale", "アタッカーのサイズ")]
		private int m_scale;

		[SerializableField("description", "説明")]
		[Optional]
		private TranslateModel m_description;


		[Optional]
		[SerializableField("isHuman", "人型のアタッカーか(建物攻撃時のポジションに影響)")]
		protected bool m_isHuman = false;

		[SerializableField("filePath_bill", "アセットのパス")]
		protected TranslateModel m_filePathBill;

		[SerializableField("filePath_zack", "アセットのパス")]
		protected TranslateModel m_filePathZack;

		[TemporaryOptional]
		[SerializableField("imageFileName_bill")]
		protected TranslateModel m_spriteFilePathBill = new TranslateModel ("CB_UI_Full_Chara07_A_002");

		[SerializableField("imageFileName_zack")]
		[TemporaryOptional]
		protected TranslateModel m_spriteFilePathZack = new TranslateModel ("CB_UI_Full_Chara07_A_002");

		protected SpriteRepresentation m_sprite;

		[Optional]
		[SerializableField("attackSoundFile", "攻撃の音")]
		protected string m_attackSoundFile = "178_e_at_attack";

		[Optional]
		[SerializableField("criticalAttackSoundFile", "クリティカル攻撃の音")]
		protected string m_criticalAttackSoundFile;

		[SerializableField("attackMotionName", "攻撃モーション名")]
		[Optional]
		protected string m_attackMotionName = "attack_02_loop";

		/// <summary>
		/// Factor applied to the targeting count during route search; the default of 1 leaves the
		/// count unchanged.
		/// </summary>
		[Optional]
		[SerializableField("targetingMultiplier", "経路探索時にターゲッティング数にかける係数")]
		protected float m_targetingMultiplier = 1f;

		[SerializableField("attackDamageObjectName", "アタッカーが攻撃を受けた際のエフェクト")]
		[Optional]
		protected string m_attackDamageObjectName = "Particle";

		/// <summary>
		/// Distance within which this attacker becomes an attack target; defaults to 3.
		/// </summary>
		[SerializableField("searchRange", "アタッカーを攻撃対象とする距離")]
		[Optional]
		protected float m_searchRange = 3f;

		public string name { get { return m_name; } }

		public List<AttackerAttackableTypes> attackableBuildingTypes { get { return m_attackableBuildingTypes; } }

		public bool canCounterattack { get { return m_canCounterattack; } }

		public string defenseType { get { return m_defenseType; } }

		public float scale { get { return m_scale / 100.0f; } }

		public string description { get { return m_description; } }

		public bool isHuman { get { return m_isHuman; } }

		public string filePath {
			// Uses the bill path when there is no session user, the user fails IsZachCompany, or
			// the zack path is empty.
			get { return Session.userNotNull () && CompanyDefExtensions.IsZachCompany (Session.current.user) && !string.IsNullOrEmpty (m_filePathZack) ? m_filePathZack : m_filePathBill; }
		}

		public string oppositeFilePath {
			// Returns the path filePath did not pick: bill when zack was chosen, zack otherwise,
			// so when the zack path is empty the result is that empty path.
			get { return Session.userNotNull () && CompanyDefExtensions.IsZachCompany (Session.current.user) && !string.IsNullOrEmpty (m_filePathZack) ? m_filePathBill : m_filePathZack; }
		}

		public string GetFilePath (UserModel user)
		{
			// Same choice as filePath but for the given user; a null user gets the bill path.
			return user != null && CompanyDefExtensions.IsZachCompany (user) && !string.IsNullOrEmpty (m_filePathZack) ? m_filePathZack : m_filePathBill;
		}

		public SpriteRepresentation sprite {
			// The first read creates m_sprite from whichever path is chosen at that moment;
			// afterwards both branches return that cached sprite.
			get {
				if (Session.userNotNull () && CompanyDefExtensions.IsZachCompany (Session.current.user) && !string.IsNullOrEmpty (m_spriteFilePathZack)) {
					return m_sprite ?? (m_sprite = SpriteRepresentation.SpecialistFull (m_spriteFilePathZack));
				}
				return m_sprite ?? (m_sprite = SpriteRepresentation.SpecialistFull (m_spriteFilePathBill));
			}
		}

		public string attackSoundFile { get { return m_attackSoundFile; } }

		public string criticalAttackSoundFile { get { return m_criticalAttackSoundFile; } }

		public string attackMotionName { get { return m_attackMotionName; } }

		public float targetingMultiplier { get { return m_targetingMultiplier; } }

		public string attackDamageObjectName { get { return m_attackDamageObjectName; } }

		public float searchRange { get { return m_searchRange; } }
	}
}
