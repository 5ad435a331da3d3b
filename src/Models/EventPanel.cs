using System.Collections.Generic;
using System.Linq;

namespace President.Models
{
	/// <summary>
	/// A panel of the event roulette of a match: what happens to coins or to a building of a
	/// player when the roulette stops on it. The "type" field of the saved data picks the subclass;
	/// weight is its share of the draws.
	/// </summary>
	[SuperClass(typeof(EventPanelType), "type", SuperClassAttribute.Type.STRING)]
	public abstract class EventPanel
	{
		/// <summary>
		/// What the panel acts on.
		/// </summary>
		public enum TargetObjectType
		{
			Coin,
			Building,
		}

		[SerializableField("weight"), Optional]
		protected XorInt m_weight = 1;

		[SerializableField("description"), Optional]
		protected TranslateModel m_description;

		[SerializableField("seName"), Optional]
		protected string m_seName;

		[SerializableField("designType"), Optional]
		protected XorInt m_designType;

		public abstract EventPanelType type { get; }

		public abstract TargetObjectType targetObject { get; }

		public int weight
		{
			get { return m_weight; }
		}

		/// <summary>
		/// The sound played when the panel takes effect.
		/// </summary>
		public string seName
		{
			get { return m_seName; }
		}

		/// <summary>
		/// The effect shown when the panel takes effect.
		/// </summary>
		public int designType
		{
			get { return m_designType; }
		}

		/// <summary>
		/// The panel has something to act on for the user.
		/// </summary>
		public virtual bool IsInvocable(UserModel user)
		{
			return true;
		}

		/// <summary>
		/// The actions that bring the panel's effect on the user.
		/// </summary>
		public abstract IEnumerable<PresidentAction> CreateActions(UserModel user);

		/// <summary>
		/// The reel of the panel shows several strings (the names of buildings it may hit).
		/// </summary>
		public virtual bool HasManyStrings()
		{
			return false;
		}

		/// <summary>
		/// Where on its reel the string of what the panel hit is.
		/// </summary>
		public virtual int GetHitPosition(EventPanelEventParam param)
		{
			return 0;
		}

		/// <summary>
		/// The strings the reel runs through.
		/// </summary>
		public virtual IEnumerable<string> GetDummyReelStrings(EventPanelEventParam param = null)
		{
			yield return GetDescription(param);
		}

		public virtual string GetDescription(EventPanelEventParam param)
		{
			return m_description != null ? (string)m_description : string.Empty;
		}
	}
}
