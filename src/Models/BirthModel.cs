using System;

namespace President.Models
{
	/// <summary>
	/// The birthday the player gave (year and month), and what the server allows for the player's
	/// age: buying gold, and free chat or only template messages.
	/// </summary>
	public class BirthModel
	{
		/// <summary>
		/// The birthday the input starts from.
		/// </summary>
		public static readonly DateTime defaultBirthday = new DateTime(2000, 1, 1);

		[SerializableField("birthday"), Optional]
		protected DateTime m_birthday = DateTime.MinValue;

		[SerializableField("canPurchase"), Optional]
		protected bool m_canPurchase = true;

		[SerializableField("isOnlyTemplate"), Optional]
		protected bool m_isOnlyTemplate;

		public DateTime birthday
		{
			get { return m_birthday; }
			set { m_birthday = value; }
		}

		public bool isSetBirthday
		{
			get { return m_birthday != DateTime.MinValue; }
		}

		public bool canPurchase
		{
			get { return m_canPurchase; }
		}

		public bool isOnlyTemplate
		{
			get { return m_isOnlyTemplate; }
		}
	}
}
