using System.Collections.Generic;
using System.Text.RegularExpressions;
using President.Models.Defs;

namespace President.Models
{
	/// <summary>
	/// A mission a friend event brings (a visit or a challenge), shown by a mob; it is not one of
	/// the user's missions. The event key holds the numbers the event is about, in order: the user
	/// to visit or the match, then the challenge.
	/// </summary>
	public class DummyMissionModel : MissionModel
	{
		readonly string m_key;
		readonly int m_compatibleVersion;

		public DummyMissionModel(MissionDef def, string key, int compatibleVersion) : base(def)
		{
			m_key = key;
			m_compatibleVersion = compatibleVersion;
		}

		public string key
		{
			get { return m_key; }
		}

		/// <summary>
		/// The version the mission needs.
		/// </summary>
		public int missionCompatibleVersion
		{
			get { return m_compatibleVersion; }
		}

		List<int> numbers
		{
			get
			{
				var result = new List<int>();
				if (string.IsNullOrEmpty(m_key)) return result;
				foreach (Match match in Regex.Matches(m_key, "[0-9]+"))
				{
					int value;
					if (int.TryParse(match.Value, out value))
					{
						result.Add(value);
					}
				}
				return result;
			}
		}

		int GetNumber(int index)
		{
			var list = numbers;
			return index < list.Count ? list[index] : 0;
		}

		/// <summary>
		/// The friend the event invites to visit.
		/// </summary>
		public UserModel GetVisitUser()
		{
			return new UserModel(GetNumber(0));
		}

		public int GetMultiId()
		{
			return GetNumber(0);
		}

		public int GetChallengeId()
		{
			return GetNumber(1);
		}
	}
}
