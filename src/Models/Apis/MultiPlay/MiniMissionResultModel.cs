/*
 * Obsolete record of a completed mini-mission, holding the achieving user's id and name and the
 * mission name.
 */
using System;

namespace President.Models.Apis.MultiPlay
{
	[Obsolete]
	public class MiniMissionResultModel
	{
		public MiniMissionResultModel() { }

		[SerializableField("userId", "達成したユーザのid")]
		public XorInt userId;
		[SerializableField("userName", "達成したユーザの名前")]
		public string userName;
		[SerializableField("name", "ミニミッションの名前")]
		public string name;
	}
}
