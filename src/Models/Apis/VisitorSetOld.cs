using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Marks visitor avatars as seen: passport ids joined by commas ("3,7").
	/// </summary>
	[EntryPoint("/users/visitor-set-old")]
	public class VisitorSetOld : Api<None>
	{
		[PostParam("passportIds")]
		protected string m_passportIds;

		public VisitorSetOld(string passportIds)
		{
			m_passportIds = passportIds;
		}
	}
}
