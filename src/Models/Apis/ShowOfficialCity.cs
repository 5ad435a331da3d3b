using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// An official city, for a visit.
	/// </summary>
	[EntryPoint("/users/show-official-city")]
	public class ShowOfficialCity : Api<OfficialCityLoginModel>
	{
		[PostParam("userId")]
		protected int m_userId;

		public int userId { get { return m_userId; } set { m_userId = value; } }
	}
}
