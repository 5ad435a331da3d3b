/*
 * Defines a selectable company: its translated name and description, asset names for the
 * president, secretary and logo, an optional reward for choosing it, and its chance in automatic
 * selection. Deserialize reads these from a keyed dictionary. Two static Refs, Zach with id 1 and
 * Bill with id 2, identify the companies that GetOpposite switches between.
 */
using UnityEngine;
using System.Collections.Generic;

namespace President.Models.Defs
{
	[StaticSerializable]
	public class CompanyDef : Def<CompanyDef>, IStaticSerializable
	{
		// 会社名
		[SerializableField("name", "会社名")]
		TranslateModel m_name;
		// 説明
		[SerializableField("description", "説明"), Optional]
		TranslateModel m_description;
		// チュートリアルLangPackのSuffix
		[SerializableField("tutorialLangPackSuffix", "チュートリアルLangPackのSuffix")]
		string m_tutorialLangPackSuffix;
		// 社長アイコンファイル名
		[SerializableField("presidentIconName", "社長アイコンファイル名")]
		string m_presidentIconName;
		// 秘書モデル名
		[SerializableField("secretaryModelName", "秘書モデル名")]
		string m_secretaryModelName;
		// 秘書アイコンファイル名
		[SerializableField("secretaryIconName", "秘書アイコンファイル名")]
		string m_secretaryIconName;
		//会社ロゴアイコン
		[SerializableField("logoIcon", "会社ロゴアイコン")]
		string m_logoIcon;
		// 秘書モブモデル名
		[SerializableField("secretaryMobModelName", "秘書モブモデル名")]
		string m_secretaryMobModelName;
		// この会社を選択した場合のリワード
		[SerializableField("recommendation", "この会社を選択した場合のリワード"), Optional]
		SelectCompanyRewardModel m_recommendation;
		// 会社自動選択の場合に選ばれる確率[%]
		[SerializableField("rate", "会社自動選択の場合に選ばれる確率[%]"), Optional]
		XorInt m_chooseRate;

		/// <summary>
		/// Keys match the SerializableField names; m_chooseRate is read from rate.
		/// </summary>
		static DicKey __m_name = new DicKey("name");
		static DicKey __m_description = new DicKey("description");
		static DicKey __m_tutorialLangPackSuffix = new DicKey("tutorialLangPackSuffix");
		static DicKey __m_presidentIconName = new DicKey("presidentIconName");
		static DicKey __m_secretaryModelName = new DicKey("secretaryModelName");
		static DicKey __m_secretaryIconName = new DicKey("secretaryIconName");
		static DicKey __m_logoIcon = new DicKey("logoIcon");
		static DicKey __m_secretaryMobModelName = new DicKey("secretaryMobModelName");
		static DicKey __m_recommendation = new DicKey("recommendation");
		static DicKey __m_chooseRate = new DicKey("rate");
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_compatibleVersion = new DicKey("v");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic) {
			IDeserializationRoot __obj__;
			__obj__ = dic.Push(__m_name);
			m_name = (TranslateModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), __obj__));
			dic.Pop();
			// description, recommendation and rate are optional and keep their defaults when their
			// key is absent; all other keys are required.
			if (dic.TryPush(__m_description)) {
				__obj__ = dic;
				m_description = (TranslateModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), __obj__));
				dic.Pop();
			}
			__obj__ = dic.Push(__m_tutorialLangPackSuffix);
			// A string entry is taken as is; any other form goes through
			// ObjSerializer.DeserializeImpl and is cast to string.
			m_tutorialLangPackSuffix = !__obj__.isString ? (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), __obj__)) : __obj__.stringValue;
			dic.Pop();
			__obj__ = dic.Push(__m_presidentIconName);
			m_presidentIconName = !__obj__.isString ? (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), __obj__)) : __obj__.stringValue;
			dic.Pop();
			__obj__ = dic.Push(__m_secretaryModelName);
			m_secretaryModelName = !__obj__.isString ? (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), __obj__)) : __obj__.stringValue;
			dic.Pop();
			__obj__ = dic.Push(__m_secretaryIconName);
			m_secretaryIconName = !__obj__.isString ? (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), __obj__)) : __obj__.stringValue;
			dic.Pop();
			__obj__ = dic.Push(__m_logoIcon);
			m_logoIcon = !__obj__.isString ? (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), __obj__)) : __obj__.stringValue;
			dic.Pop();
			__obj__ = dic.Push(__m_secretaryMobModelName);
			m_secretaryMobModelName = !__obj__.isString ? (string)(ObjSerializer.DeserializeImpl(ctx, typeof(string), __obj__)) : __obj__.stringValue;
			dic.Pop();
			if (dic.TryPush(__m_recommendation)) {
				__obj__ = dic;
				// The reward model is built by DeserializeImpl, not by the IObjSerializable path
				// used for name and description.
				m_recommendation = (SelectCompanyRewardModel)(ObjSerializer.DeserializeImpl(ctx, typeof(SelectCompanyRewardModel), __obj__));
				dic.Pop();
			}
			if (dic.TryPush(__m_chooseRate)) {
				__obj__ = dic;
				m_chooseRate = new XorInt(__obj__.intValue, ctx);
				dic.Pop();
			}
			__obj__ = dic.Push(__m_id);
			m_id = new XorInt(__obj__.intValue, ctx);
			dic.Pop();
			if (dic.TryPush(__m_compatibleVersion)) {
				__obj__ = dic;
				m_compatibleVersion = new XorInt(__obj__.intValue, ctx);
				dic.Pop();
			}
		}

		/// <summary>
		/// name and description convert the TranslateModel to a string on each read.
		/// </summary>
		public string name { get { return m_name; } }
		public string description { get { return m_description; } }
		public string tutorialLangPackSuffix { get { return m_tutorialLangPackSuffix; } }
		public string presidentIconName { get { return m_presidentIconName; } }
		public string secretaryModelName { get { return m_secretaryModelName; } }
		public string secretaryIconName { get { return m_secretaryIconName; } }
		public string logoIcon { get { return m_logoIcon; } }
		public string secretaryMobModelName { get { return m_secretaryMobModelName; } }
		public SelectCompanyRewardModel recommendation { get { return m_recommendation; } }
		/// <summary>
		/// Percentage chance of being picked by automatic company selection, per the field label.
		/// </summary>
		public int chooseRate { get { return m_chooseRate; } }
		/// <summary>
		/// Returns Zach for Bill and Bill for every other id, Zach included, so any further company
		/// would also get Bill.
		/// </summary>
		public CompanyDef GetOpposite() {
			if(id == Bill.id) {
				return Zach.Value;
			}
			else {
				return Bill.Value;
			}
		}
		/// <summary>
		/// Pairs an id with the list of rewards granted for choosing the company.
		/// </summary>
		public class SelectCompanyRewardModel
		{
			[SerializableField("id", "ID")]
			XorInt m_id;
			[SerializableField("rewards", "リワード")]
			List<Reward> m_rewards;
			public int id { get { return (int)m_id; } }
			public List<Reward> rewards { get { return m_rewards; } }

		}

		/// <summary>
		/// Fixed ids for the two companies; GetOpposite and the UserModel extensions compare
		/// against these.
		/// </summary>
		public static readonly Ref Zach = new Ref(1);
		public static readonly Ref Bill = new Ref(2);
	}
}
