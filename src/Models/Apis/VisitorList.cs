using President.Networking;

namespace President.Models.Apis
{
	/// <summary>
	/// Users who visited the city.
	/// </summary>
	[EntryPoint("/user-friends/visitor-list")]
	public class VisitorList : Api<UserVisitorMinListModel>
	{
	}
}
