/*
 * Holds one mob message read from keyed data. The id and feeling type must be present, while the
 * text, trigger conditions, rewards and sound name are optional. The getters are virtual, so a
 * subclass can replace any of them. The IsValid extension checks every trigger condition against a
 * user.
 */
namespace President.Models {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;
	using President;
	using President.Models;
	using President.Models.Defs;

	/// <summary>
	/// モブのメッセージについてのデータ
	/// </summary>
	[StaticSerializable]
	public class MobMessageModel : IStaticSerializable {
		/// <summary>
		/// Id
		/// </summary>
		[SerializableField("id")]
		protected XorInt m_id;
		/// <summary>
		/// タイプ
		/// </summary>
		[SerializableField("type")]
		protected FeelingType m_type;
		/// <summary>
		/// メッセージ
		/// </summary>
		[Optional]
		[SerializableField("message")]
		protected TranslateModel m_message;
		/// <summary>
		/// 発生条件
		/// </summary>
		[Optional]
		[SerializableField("triggers")]
		protected List<TargetUserCondtion> m_conditions = new List<TargetUserCondtion>();
		/// <summary>
		/// 報酬
		/// </summary>
		[Optional]
		[SerializableField("rewards", "直接付与するリワード")]
		protected List<Reward> m_rewards;
		/// <summary>
		/// サウンド名
		/// </summary>
		[Optional]
		[SerializableField("soundName")]
		protected string m_soundName;

		/// <summary>
		/// These keys are built once and shared by all instances. The "triggers" key fills
		/// m_conditions, so the key name and the field name differ.
		/// </summary>
		static DicKey __m_id = new DicKey("id");
		static DicKey __m_type = new DicKey("type");
		static DicKey __m_message = new DicKey("message");
		static DicKey __m_conditions = new DicKey("triggers");
		static DicKey __m_rewards = new DicKey("rewards");
		static DicKey __m_soundName = new DicKey("soundName");
		void IStaticSerializable.Deserialize(SerializationContext ctx, IDeserializationRoot dic)
		{
			IDeserializationRoot tmp = null;
			// id and type use Push rather than TryPush, so these two keys are required. Each Push
			// is paired with a Pop so that the next key is looked up on the same parent node.
			tmp = dic.Push(__m_id);
			m_id = new XorInt(tmp.intValue, ctx);
			dic.Pop();
			tmp = dic.Push(__m_type);
			m_type = (FeelingType)(int)ObjSerializer.DeserializeEnum(ctx, typeof(FeelingType), tmp);
			dic.Pop();
			// When TryPush fails, the field keeps its initial value. A missing "triggers" key
			// leaves the empty list from the initializer, but a missing "rewards" key leaves null.
			if(dic.TryPush(__m_message)){
				tmp = dic;
				m_message = (TranslateModel)ObjSerializer.DeserializeIObjSerializable(ctx, typeof(TranslateModel), tmp);
				dic.Pop();
			}
			if(dic.TryPush(__m_conditions)){
				tmp = dic;
				var tmp2 = (tmp);
				// An explicit null value sets the list to null, unlike a missing key. Otherwise
				// the list is sized to listCount and each element is read by pushing its index.
				if (((IDeserializationRoot)tmp2).isNull) {
					m_conditions = null;
				} else {
					var __count = ((IDeserializationRoot)tmp2).listCount;
					m_conditions = new List<TargetUserCondtion>(__count);
					for (int __i = 0; __i < __count; __i++) {
						((IDeserializationRoot)tmp2).Push(__i);
						TargetUserCondtion __elem = (TargetUserCondtion)ObjSerializer.DeserializeObject(ctx, typeof(TargetUserCondtion), tmp2);
						((IDeserializationRoot)tmp2).Pop();
						m_conditions.Add(__elem);
					}
				}
				dic.Pop();
			}
			if(dic.TryPush(__m_rewards)){
				tmp = dic;
				var tmp2 = (tmp);
				if (((IDeserializationRoot)tmp2).isNull) {
					m_rewards = null;
				} else {
					var __count = ((IDeserializationRoot)tmp2).listCount;
					m_rewards = new List<Reward>(__count);
					for (int __i = 0; __i < __count; __i++) {
						((IDeserializationRoot)tmp2).Push(__i);
						Reward __elem = (Reward)ObjSerializer.DeserializeObject(ctx, typeof(Reward), tmp2);
						((IDeserializationRoot)tmp2).Pop();
						m_rewards.Add(__elem);
					}
				}
				dic.Pop();
			}
			if(dic.TryPush(__m_soundName)){
				tmp = dic;
				// A string node is used directly; any other node goes through the general
				// deserializer.
				m_soundName = (tmp.isString) ? tmp.stringValue : (string)ObjSerializer.DeserializeImpl(ctx, typeof(string), tmp);
				dic.Pop();
			}
		}
		/// <summary>
		/// Id
		/// </summary>
		public virtual int id {
			get {
				return (int)m_id;
			}
		}

		/// <summary>
		/// タイプ
		/// </summary>
		public virtual FeelingType type {
			get {
				return m_type;
			}
		}

		/// <summary>
		/// メッセージ
		/// </summary>
		public virtual string message {
			get {
				return (string)m_message;
			}
		}

		/// <summary>
		/// 発生条件
		/// </summary>
		public virtual List<TargetUserCondtion> conditions {
			get {
				// A null field is replaced by a new empty list on each call. When the field is
				// null, adding to the returned list does not change the model.
				return m_conditions ?? Enumerable.Empty<TargetUserCondtion>().ToList();
			}
		}

		/// <summary>
		/// 報酬
		/// </summary>
		public virtual List<Reward> rewards {
			get {
				// Unlike conditions, this returns null when rewards was missing or null in the
				// data.
				return m_rewards;
			}
		}

		/// <summary>
		/// サウンド名
		/// </summary>
		public virtual string soundName {
			get {
				return m_soundName;
			}
		}
	}

	/// <summary>
	/// MobMessageModelの拡張
	/// </summary>
	public static class MobMessageModelExtensions {
		public static bool IsValid(this MobMessageModel model, UserModel user)
		{
			// Every condition must pass IsValidWithoutProgress, and the first failure returns
			// false. An empty list passes.
			if (model.conditions != null) {
				foreach (var condition in model.conditions) {
					if (!condition.IsValidWithoutProgress(user)) return false;
				}
			}
			return true;
		}
	}
}
