/*
 * Holds the screenshot-sharing reward state read from serialized fields: the rewards, whether they
 * can be received, the last switch date as raw text, and per-platform enable flags.
 */
using System.Collections.Generic;

namespace President.Models
{
	public class ShareScreenShotModel
	{
		[SerializableField("reward")]
		protected List<Reward> m_rewrd;

		[SerializableField("canReceive")]
		protected bool m_canReceive;

		[SerializableField("lastSwitchDate")]
		protected string m_lastSwitchDate;

		/// <summary>
		/// enable and enableTwitter are initialized to true, and enableFacebook to false.
		/// </summary>
		[SerializableField("enable")]
		[Optional]
		protected bool m_enable = true;

		[Optional]
		[SerializableField("enableFacebook")]
		protected bool m_enableFacebook;

		[Optional]
		[SerializableField("enableTwitter")]
		protected bool m_enableTwitter = true;

		public List<Reward> reward
		{
			get { return m_rewrd; }
		}

		public bool canReceive
		{
			get { return m_canReceive; }
		}

		public string lastSwitchDate
		{
			get { return m_lastSwitchDate; }
		}

		public bool enable
		{
			get { return m_enable; }
		}

		public bool enableFacebook
		{
			// Returns false whatever value m_enableFacebook was given.
			get { return false; }
		}

		public bool enableTwitter
		{
			get { return m_enableTwitter; }
		}
	}
}
