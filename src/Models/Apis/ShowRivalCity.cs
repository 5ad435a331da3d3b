using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// A rival's city, for an attack.
	/// </summary>
	[EntryPoint("/users/show-rival-city")]
	public class ShowRivalCity : Api<RivalCityLoginModel>
	{
		[PostParam("userId")]
		protected int m_userId;

		public int userId { get { return m_userId; } set { m_userId = value; } }
	}
}
