/*
 * Obsolete mini-mission definition filled from serialized fields, exposing a read-only id, name,
 * description, image, rewards, and start and complete conditions. The optional before, success and
 * failure values arrive as strings, and each has a presence check and an int accessor.
 */
using System;
using System.Collections.Generic;

namespace President.Models.Apis.MultiPlay
{
	[Obsolete]
	public class MiniMissionModel : ModelBase
	{
		public MiniMissionModel() { }

		[SerializableField("id")]
		private XorInt m_id;
		public int id { get { return m_id; } }
		[SerializableField("name")]
		private string m_name;
		public string name { get { return m_name; } }
		[SerializableField("description")]
		private string m_description;
		public string description { get { return m_description; } }
		[SerializableField("fileName")]
		private string m_image;
		public string image { get { return m_image; } }
		[SerializableField("rewards")]
		private List<Reward> m_rewards;
		public List<Reward> rewards { get { return m_rewards; } }
		[SerializableField("triggerStarts")]
		private List<TargetUserCondtion> m_startConditions;
		public List<TargetUserCondtion> startConditions { get { return m_startConditions; } }
		[SerializableField("triggerCompletes")]
		private List<TargetUserCondtion> m_completeConditions;
		public List<TargetUserCondtion> completeConditions { get { return m_completeConditions; } }

		[SerializableField("before")]
		[Optional]
		public string Before;
		/// <summary>
		/// Check the has-property before reading the int: Int32.Parse turns "12" into 12, but it
		/// throws on null, empty or non-numeric text. The same holds for success and failure.
		/// </summary>
		public bool hasBefore { get { return !String.IsNullOrEmpty(Before); } }
		public int before { get { return Int32.Parse(Before); } }

		[SerializableField("success")]
		[Optional]
		public string Success;
		public bool hasSuccess { get { return !String.IsNullOrEmpty(Success); } }
		public int success { get { return Int32.Parse(Success); } }

		[SerializableField("failure")]
		[Optional]
		public string Failure;
		public bool hasFailure { get { return !String.IsNullOrEmpty(Failure); } }
		public int failure { get { return Int32.Parse(Failure); } }

		public SpriteRepresentation GetIcon()
		{
			// image holds the serialized fileName value and is loaded as a UI sprite.
			return SpriteRepresentation.UI(image);
		}
	}
}
